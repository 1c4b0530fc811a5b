//--------------------------------------------------
// include references
//--------------------------------------------------
using UnityEngine;
using System.Xml;
using System.Collections;

/// <summary>
/// Runs the buy-cash handoff and the points refresh, talking to the button triggers through
/// c_globals flags rather than direct calls.
/// </summary>
public class c_transferManager : MonoBehaviour
{
	private bool g_isTransferWindowOn = false;
	private bool g_isShowTransfer = false;

	private bool g_isConfirmWindowOn = false;
	private bool g_istransferSuccess = false;
	private bool g_istransferFailure = false;
	
    public string g_name;
    public string g_amount;
	
	private string g_recepientUserName;
	private string g_recepientName;
	private string g_recepientEmail;
	private int g_recepientId;

	private int g_amountToTransfer;
	/// <summary>
	/// The refresh button is shown and clickable only between the buy-cash confirmation and the
	/// refresh press, while the purchase happens in the browser.
	/// </summary>
	public GameObject g_refreshButton;
	public GameObject g_redeemPointsButton;

    public void manageTransfer()
    {
        // Opening the site locks input so the other triggers ignore clicks; refreshButtonTrigger
        // reacts only while input is locked, so the refresh button becomes the way back.
        if (c_globals.isConfirmBuyCash)
        {
                Application.OpenURL("http://cardroom.example/index.php/login/do_login");
               

            g_refreshButton.renderer.enabled = true;
            g_refreshButton.collider.enabled = true;
            // Clearing the flag keeps the page from opening again on the next call.
            c_globals.isConfirmBuyCash = false;
            c_globals.isInputLocked = true;
        }

        if (c_globals.isRefreshButtonPressed)
        {
            // This only starts the points request before input is unlocked; the balance arrives
            // later through the coroutine.
            postRefresh();
            c_globals.isInputLocked = false;
            c_globals.isRefreshButtonPressed = false;
            g_refreshButton.renderer.enabled = false;
            g_refreshButton.collider.enabled = false;
        }
    }

    public void displayTransfer()
    {
        g_isTransferWindowOn = true;
        g_isShowTransfer = true;
        g_redeemPointsButton.renderer.enabled=true;
        g_redeemPointsButton.collider.enabled=true;
    }

    /// <summary>
    /// Hides both buttons, including the refresh button that manageTransfer may have shown.
    /// </summary>
    public void hideTransfer()
    {
        g_isTransferWindowOn = false;
        g_isShowTransfer = false;
        g_redeemPointsButton.renderer.enabled = false;
        g_redeemPointsButton.collider.enabled = false;
        g_refreshButton.renderer.enabled=false;
        g_refreshButton.collider.enabled=false;
    }

    private void resetTransferWindowFlags()
    {
        g_istransferFailure = false;
        g_istransferSuccess = false;
        g_isConfirmWindowOn = false;
        g_isTransferWindowOn = false;
    }
    private void postRefresh()
    {
        // Post Request for User's points 
        string url = "http://cardroom.example/index.php/balanceupdation/point_balance?";

        WWWForm form = new WWWForm();

        // The server identifies the player only by loginId, sent as the player_id field.
        form.AddField("player_id", c_globals.loginId.ToString());

        // Because form data is passed, WWW sends the request as a POST.
        WWW www = new WWW(url, form.data);

        StartCoroutine(WaitForPointTransferRequest(www));
    }



    /// <summary>
    /// Waits for point transfer request.
    /// </summary>
    /// <returns>The for point transfer request.</returns>
    /// <param name="pointsWWW">Www point transfer.</param>
    private IEnumerator WaitForPointTransferRequest(WWW pointsWWW)
    {
        // Resumes once the request has finished, whether it succeeded or failed.
        yield return pointsWWW;

        if (pointsWWW.error == null && pointsWWW.text != string.Empty)
        {
            XmlDocument l_doc = new XmlDocument();
            // With no resolver set, LoadXml does not fetch any external DTDs or entities named in
            // the response.
            l_doc.XmlResolver = null;
            l_doc.LoadXml(pointsWWW.text);

          
            // Expects a data root with a balance child; for example,
            // <data><balance>250</balance></data> sets points to 250.
            XmlNode l_balance = l_doc.SelectSingleNode("data/balance");
           
            print("l_balance.InnerText =" + l_balance.InnerText + "     c_globals.loginId = " + c_globals.loginId);

            // Empty or single-space balance text leaves points unchanged; other non-numeric text
            // makes int.Parse throw, which ends the coroutine before the avatar step.
            if (l_balance.InnerText != string.Empty && l_balance.InnerText != null && l_balance.InnerText != " ")
            {
                c_globals.points = int.Parse(l_balance.InnerText);
            }

            // avatar Image Url
            XmlNode l_avatarUrl = l_doc.SelectSingleNode("data/avathar");
            // The avatar element is optional; when present, its text is both stored as the image
            // URL and downloaded.
            if (l_avatarUrl != null && l_avatarUrl.InnerText != string.Empty)
            {
                string imgUrl = l_avatarUrl.InnerText;
                c_globals.playerImageURL = imgUrl;
                WWW wwwImg = new WWW(imgUrl);

                print("Image URL = " + imgUrl);

                StartCoroutine(WaitForAvatarDownLoad(wwwImg));
            }
        }
    }

    /// <summary>
    /// Waits for avatar down load.
    /// </summary>
    /// <returns>The for avatar down load.</returns>
    /// <param name="www">The avatar request.</param>
    private IEnumerator WaitForAvatarDownLoad(WWW www)
    {
        // On success the texture and both avatar flags are set; on an error, the earlier texture
        // and flags stay as they were.
        yield return www;

        if (www.error == null)
        {
            c_globals.playerAvatarImage = www.texture;
            c_globals.isUserAvatarDisplayOnce = true;
            c_globals.isUserAvatarGetOnce = true;
        }
        else
        {
            print("Error");
        }
    }
}
