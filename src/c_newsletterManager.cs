using UnityEngine;
using System.Collections;

public class c_newsletterManager : MonoBehaviour 
{
    Vector3 g_newsletterPos = new Vector3(-140f, -246f, -3f);

	bool g_isNewsletterDownloaded;

    GameObject g_newsletterObject;
    GameObject g_quadPrefab;

    /// <summary>
    /// The download is only started here, so g_imgNewsletter is usually still unset when it is
    /// assigned below; displayNewsletter assigns it again once the download has succeeded.
    /// </summary>
    public void initNewsletter()
    {
        downloadNewsletter();
        g_quadPrefab = Resources.Load("Lobby/Prefabs/quadPrefab") as GameObject;
        
        g_newsletterObject = (GameObject)Instantiate(g_quadPrefab, g_newsletterPos, Quaternion.identity);
        g_newsletterObject.name = "newsletter";
		
		g_newsletterObject.renderer.material.mainTexture = g_imgNewsletter;
    }

    /// <summary>
    /// Does nothing until getImage has the image. Width is fixed at 650 world units and height
    /// follows the image, so a 300-pixel-tall image gives a 650 by 300 quad.
    /// </summary>
    public void displayNewsletter()
    {
		if (g_isNewsletterDownloaded) {
			g_newsletterObject.renderer.enabled = true;
		
			g_newsletterObject.renderer.material.mainTexture = g_imgNewsletter;
			g_newsletterObject.transform.localScale = new Vector3 (650f, g_imgNewsletter.height, 1f);
		}
    }

    public void hideNewsletter()
    {
        g_newsletterObject.renderer.enabled = false;
    }

    void downloadNewsletter()
    {
        string l_url = "http://lobby-server.example/uploads/newsLetter.png";
        WWW www = new WWW(l_url);
        StartCoroutine(getImage(www));
    }

    IEnumerator getImage(WWW www)
    {
        yield return www;
		
        if (www.error == null)
        {
            g_imgNewsletter = www.texture;
            g_isNewsletterDownloaded = true;
        }
   }

    /// <summary>
    /// Static, so every instance of this class shares the last downloaded image.
    /// </summary>
    public static Texture2D g_imgNewsletter;
}
