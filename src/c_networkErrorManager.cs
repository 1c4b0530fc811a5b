/*
 * Switches between the normal view and an error view. showError turns off the main and data
 * cameras and shows the error camera and background, and hideError restores them; initErrorManager
 * leaves the normal view showing.
 */
using UnityEngine;

public class c_networkErrorManager : MonoBehaviour {

    public void initErrorManager()
    {
        hideError();
        g_mainCamera.enabled = true;
        g_dataCamera.enabled = true;
        g_errorCamera.enabled = false;
    }

    public void showError()
    {
        g_mainCamera.enabled = false;
        g_dataCamera.enabled = false;
        g_errorCamera.enabled = true;
        g_errorBg.renderer.enabled = true;
    }

    public void hideError()
    {
        g_mainCamera.enabled = true;
        g_dataCamera.enabled = true;
        g_errorCamera.enabled = false;

        g_errorBg.renderer.enabled = false;
    }

    public GameObject g_errorBg;
    public Camera g_mainCamera;
    public Camera g_dataCamera;
    public Camera g_errorCamera;
}
