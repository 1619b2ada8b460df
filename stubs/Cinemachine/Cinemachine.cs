// Stand-in for the Cinemachine camera package (namespace Cinemachine): virtual cameras that hold their lens settings.
// Written for this project from the calls its scripts make; no camera is driven.
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };
    }
}
