using UnityEngine;

/// <summary>
/// Keeps the object turned to the camera, so flat sprites such as decals always face the view.
/// </summary>
public class Billboard : MonoBehaviour
{
    private void LateUpdate()
    {
        Camera camera = Camera.main;
        if (camera != null)
        {
            transform.rotation = camera.transform.rotation;
        }
    }
}
