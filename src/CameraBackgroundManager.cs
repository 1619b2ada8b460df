/*
 * Hands one camera controller to a list of background planes. Initialize stores the camera and
 * initializes each plane once, then Update passes the camera to each plane every frame.
 */
using System.Collections.Generic;
using UnityEngine;

using LSTools;

public class CameraBackgroundManager : CachedMonoBehaviour
{
	[SerializeField] private List<CameraBackgroundPlane> m_Planes;

	private CameraController m_Camera;

	public void Initialize(CameraController cam)
	{
		m_Camera = cam;

		// Null entries in the serialized list are skipped here and in Update.
		for(int i = 0; i < m_Planes.Count; ++i)
		{
			var plane = m_Planes[i];

			if(plane != null)
			{
				plane.Initialize();
			}
		}
	}

	private void Update()
	{
		// Nothing is updated until Initialize has stored a camera.
		if(m_Camera != null)
		{
			for (int i = 0; i < m_Planes.Count; ++i)
			{
				var plane = m_Planes[i];

				if (plane != null)
				{
					plane.UpdatePosition(m_Camera);
				}
			}
		}
	}
}
