/*
 * Builds a reward popup on its own camera from a background quad, an OK button, an image
 * downloaded from the server and a reward amount text. initNotifications must run first because it
 * creates every object and starts the download; if the reward is zero or less it hides the popup
 * at once. displayNotification shows the popup only after the download coroutine has applied the
 * image. When the global notification-pressed flag is set, Update and manageNotifications hide the
 * popup and clear the flag.
 */
using UnityEngine;
using System.Collections;

public class c_notificationsManager : MonoBehaviour {

    /// <summary>
    /// Only getImage sets this, after a successful download; until then displayNotification does
    /// nothing.
    /// </summary>
    bool g_isimageDownloaded = false;

    public TextMesh g_rewardAmount;

	Vector3 g_notificationPos = new Vector3 (0, 25, -3);
    Vector3 g_notificationButtonPos = new Vector3(0, -100, -4);

	GameObject g_notification;
    GameObject g_notificationButton;

    GameObject g_quadPrefab;  
    GameObject g_buttonPrefab;
    GameObject g_notificationCamera;
    GameObject g_bg;

    Texture2D g_imgBg;
    Texture2D g_imgNotification; 
    Texture2D g_imgNotifyButton;

    public void initNotifications()
    {
        g_notificationCamera = GameObject.Find("NotificationCamera");

        g_quadPrefab = Resources.Load("Lobby/Prefabs/quadPrefab") as GameObject;
        g_buttonPrefab = Resources.Load("Lobby/Prefabs/menuButtonPrefab") as GameObject;

        g_imgBg = Resources.Load("Lobby/Textures/imgBgCashier") as Texture2D;
        g_imgNotifyButton = Resources.Load("Lobby/Textures/imgOKButton") as Texture2D;

        g_bg = initPrefab(g_quadPrefab, Vector3.zero, g_imgBg, "NotificationBg");
        g_notificationButton = initPrefab(g_buttonPrefab, g_notificationButtonPos, g_imgNotifyButton, "buttonNotification");

        downloadNotification();
        g_notification = (GameObject)Instantiate(g_quadPrefab, g_notificationPos, Quaternion.identity);

        // Layer 12 goes to the notification quad, the button and the reward text; the background
        // quad keeps the prefab's layer.
        g_notification.layer = 12;
        g_notificationButton.layer = 12;

        g_notification.name = "notification";
        g_rewardAmount.text = c_globals.rewardAmount.ToString();

        g_rewardAmount.gameObject.layer = 12;

        // A reward of 0 or below hides the popup straight away, so the notification camera object
        // starts inactive.
        if (c_globals.rewardAmount <= 0)
        {
            hideNotification();
        }
    }

    void Update()
    {

        if (c_globals.isNotificationPressed) 
		{
			hideNotification();
			c_globals.isNotificationPressed = false;
		}
    }
	
	public void manageNotifications()
    {
        if (c_globals.isNotificationPressed)
        {
            hideNotification();
            c_globals.isNotificationPressed = false;
        }
    }

    public void displayNotification()
    {
        if (g_isimageDownloaded)
        {
            g_rewardAmount.text = c_globals.rewardAmount.ToString();
            g_notificationCamera.SetActive(true);
            g_notification.renderer.enabled = true;
            g_notificationButton.renderer.enabled = true;
            g_bg.renderer.enabled = true;
            g_notificationButton.collider.enabled = true;

            g_rewardAmount.renderer.enabled = true;
        }
    }

    public void hideNotification()
    {
        g_notificationCamera.SetActive(false);
        g_notification.renderer.enabled = false;
        g_notificationButton.renderer.enabled = false;
        g_bg.renderer.enabled = false;
        g_notificationButton.collider.enabled = false;

        g_rewardAmount.renderer.enabled = false;
    }

    void downloadNotification()
    {
        string l_url = "http://lobby-server.example/uploads/imgNotification.png";
        WWW www = new WWW(l_url);
        StartCoroutine(getImage(www));
    }

    /// <summary>
    /// Resumes when the request ends; on error nothing is assigned and the flag stays false.
    /// </summary>
    IEnumerator getImage(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            g_imgNotification = www.texture;
            g_notification.renderer.material.mainTexture = g_imgNotification;
            // The quad takes the image's pixel size, so a 400 by 200 image gives a 400 by 200
            // quad.
            g_notification.transform.localScale = new Vector3(g_imgNotification.width, g_imgNotification.height, 1f);
            g_isimageDownloaded = true;
        }
    }

    /// <summary>
    /// Instantiates with no rotation, applies the texture and sizes the object to the texture's
    /// pixel width and height; the texture must be loaded or reading its width throws.
    /// </summary>
    GameObject initPrefab(GameObject l_prefab, Vector3 l_pos, Texture2D l_texture, string l_name)
    {
        GameObject l_bgObject = (GameObject)Instantiate(l_prefab, l_pos, Quaternion.identity);

        l_bgObject.renderer.material.mainTexture = l_texture;
        l_bgObject.transform.localScale = new Vector3(l_texture.width, l_texture.height, 1f);
        l_bgObject.name = l_name;

        return l_bgObject;
    }
}
