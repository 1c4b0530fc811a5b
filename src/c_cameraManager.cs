/*
 * Sets up two orthographic cameras at startup: the main camera fills the screen and clears to a
 * solid colour, and the data camera draws over it afterwards inside a sub-rectangle without
 * clearing.
 */
using UnityEngine;

public class c_cameraManager : MonoBehaviour
{
	public Camera g_mainCamera;
	public Camera g_dataCamera;
	
	public void Awake ()
	{
		g_mainCamera.clearFlags = CameraClearFlags.SolidColor;
		g_mainCamera.isOrthoGraphic = true;
		g_mainCamera.orthographicSize = 300;
		g_mainCamera.rect = new Rect (0, 0, 1, 1);
		g_mainCamera.depth = -1;
		
		g_dataCamera.clearFlags = CameraClearFlags.Nothing;
		g_dataCamera.isOrthoGraphic = true;
		g_dataCamera.orthographicSize = 300;
		g_dataCamera.rect = new Rect (0.029f, 0.19f, .61f, .43f);
		g_dataCamera.depth = 0;
	}
	
	public void manageCameraManager ()
	{
	}	
}
