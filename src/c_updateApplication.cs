/*
 * Checks a server for newer app versions and offers the update download. postVersionData sends a
 * GET, and WaitForRequest parses every data/version element; any value above c_globals.version
 * sets isNewVersionAvailable, which nothing here clears. showUpdateWindow reveals the prompt and,
 * once updateTrigger has set isUpdateButtonPressed, opens the package download in the browser and
 * clears the flag, so a press is acted on at the next showUpdateWindow call.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class c_updateApplication : MonoBehaviour
{

    public GameObject newVersionBg;
    public GameObject updateButton;
    public void UpdateApplication()
    {

        string url = "http://cardroom.example/downloads/Texas HoldemPoker.apk";
		Application.OpenURL(url);
    }

    public void showUpdateWindow()
    {
        newVersionBg.renderer.enabled = true;
        updateButton.renderer.enabled = true;
        updateButton.collider.enabled = true;
        if (c_globals.isUpdateButtonPressed)
        {
            UpdateApplication();
            c_globals.isUpdateButtonPressed = false;
        }

    }

    public void postVersionData(float l_version)
    {
        string url = "http://cardroom.example/index.php/version/select_version";

        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null && www.text != string.Empty)
        {
            XmlDocument l_doc = new XmlDocument();
            l_doc.XmlResolver = null;
            l_doc.LoadXml(www.text);


            XmlNodeList l_versions = l_doc.SelectNodes("data/version");

            foreach (XmlNode l_version in l_versions)
            {
                // InvariantCulture makes "1.2" parse with a dot on any device locale; with a local
                // version of 1.1, a server value of 1.2 sets the flag.
                float l_serverVersion = float.Parse(l_version.InnerText, System.Globalization.CultureInfo.InvariantCulture);


                if (l_serverVersion > c_globals.version)
                {
                    c_globals.isNewVersionAvailable = true;
                }
            }
        }
    }
}
