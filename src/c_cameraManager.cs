using UnityEngine;

/// <summary>
/// Sets up two orthographic cameras: the main one clears to a solid colour, the data one draws on
/// top of it inside a sub-rectangle.
/// </summary>
public class c_cameraManager : MonoBehaviour
{
	public Camera g_mainCamera;
	public Camera g_dataCamera;
	
	public void Awake ()
	{
		((Component)g_mainCamera).camera.clearFlags = CameraClearFlags.SolidColor;
		((Component)g_mainCamera).camera.isOrthoGraphic = true;
		((Component)g_mainCamera).camera.orthographicSize = 300;
		((Component)g_mainCamera).camera.rect = new Rect (0, 0, 1, 1);
		((Component)g_mainCamera).camera.depth = -1;
		
		((Component)g_dataCamera).camera.clearFlags = CameraClearFlags.Nothing;
		((Component)g_dataCamera).camera.isOrthoGraphic = true;
		((Component)g_dataCamera).camera.orthographicSize = 300;
		((Component)g_dataCamera).camera.rect = new Rect (0.029f, 0.19f, .61f, .43f);
		((Component)g_dataCamera).camera.depth = 0;
	}
	
	public void manageCameraManager ()
	{
	}	
}
