using UnityEngine;

/// <summary>
/// Holds the UI cameras: the 3D UI camera (whose culling mask carries the UI layers) and the
/// popup camera.
/// </summary>
public class cUICameraManager : MonoBehaviour
{
	public Camera m_3DUICamera;
	public Camera m_PopupCamera;

	private static cUICameraManager m_Instance = null;

	private void Awake()
	{
		m_Instance = this;
		if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
	}

	public static cUICameraManager GetInstance()
	{
		return m_Instance;
	}

	public Camera Get3DUICamera()
	{
		return m_3DUICamera;
	}

	public Camera GetPopupCamera()
	{
		return m_PopupCamera;
	}

	public void Setup3DCamera(Rect pixelRect)
	{
		if (m_3DUICamera != null)
		{
			m_3DUICamera.pixelRect = pixelRect;
		}
	}
}
