using UnityEngine;

namespace LSTools
{
    /// <summary>
    /// Behaviour that looks its transform up once.
    /// </summary>
    public class CachedMonoBehaviour : MonoBehaviour
    {
        private Transform m_Transform;

        public Transform Transform
        {
            get
            {
                if (m_Transform == null)
                {
                    m_Transform = transform;
                }

                return m_Transform;
            }
        }
    }
}
