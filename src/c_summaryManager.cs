//--------------------------------------------------
// include references
//--------------------------------------------------
using UnityEngine;

//--------------------------------------------------
// Class Summary
// 
// for display the info for account
//--------------------------------------------------

public class c_summaryManager : MonoBehaviour
{
    // variables
    // text from the Account
    private	TextMesh g_textMeshPrefab;
    /// <summary>
    /// The five display meshes are clones of g_textMeshPrefab and stay null until initSummary runs,
    /// so displaySummary and hideSummary must not be called before it.
    /// </summary>
    private TextMesh g_userNameText;
    private TextMesh g_userIdText;
	private TextMesh g_prevText;
	private TextMesh g_pointsText;
    private TextMesh g_cashText;
	private	GameObject g_textGameObject;
	
	// initialze the summary 
    public void initSummary()
    {
        // The template has to exist first, because initTextMeshes clones it.
        loadTextMesh();
        initTextMeshes();
        
        assignData();
       
        // The texts are filled in but stay hidden until displaySummary is called.
        hideSummary();

    }

    public void manageSummary()
    {
    }

	// Show the Summary Info
	public void displaySummary()
	{
        // Rebuilds every line from c_globals, so values that changed since initSummary, such as
        // points after a refresh, show when the summary is displayed.
        assignData();

        g_userIdText.renderer.enabled = true;
        g_userNameText.renderer.enabled = true;
        g_prevText.renderer.enabled = true;
        g_pointsText.renderer.enabled = true;
        g_cashText.renderer.enabled = true;
	}
	
	// Unshow the Summary Info
	public void hideSummary()
	{
        g_userIdText.renderer.enabled = false;
        g_userNameText.renderer.enabled = false;
        g_prevText.renderer.enabled = false;
        g_pointsText.renderer.enabled = false;
        g_cashText.renderer.enabled = false;
	}

    private void assignData()
    {
        // Each line is a label, tabs, a colon, a tab and the value; with tabSize 20 on the
        // template, the tabs push the colons toward a shared column.
        g_userIdText.text = "User Id\t\t\t\t:\t" + c_globals.loginId.ToString();
      g_userNameText.text = "User Name\t\t\t\t\t:\t" + c_globals.userName;

		g_pointsText.text = "Points\t\t\t\t\t\t\t:\t" + c_globals.points.ToString();
        g_prevText.text = "Previous Transaction\t\t\t\t:\t" + c_globals.email ;
        g_cashText.text = "Cash\t\t\t\t\t:\t"+ c_globals.cash.ToString();
		

    }

    private void initTextMeshes()
    {
        // All rows share x -450 and z -3 and step down by 40 units: the user id sits at y 40, then
        // 0, -40 and -80, and cash at -120.
        Vector3 v1 = new Vector3(-450, 40, -3);
        Vector3 v2 = new Vector3(-450, 0, -3);
        Vector3 v3 = new Vector3(-450, -40, -3);
        Vector3 v4 = new Vector3(-450, -80, -3);
        Vector3 v5 = new Vector3(-450, -120, -3);

        // Instantiate copies the template's font, size, tab size and anchor, so every row inherits
        // the settings made in loadTextMesh.
        g_userIdText = Instantiate(g_textMeshPrefab, v1, Quaternion.identity) as TextMesh;
        g_userNameText = Instantiate(g_textMeshPrefab, v2, Quaternion.identity) as TextMesh;
		g_prevText = Instantiate(g_textMeshPrefab, v3, Quaternion.identity) as TextMesh;
		g_pointsText = Instantiate(g_textMeshPrefab, v4, Quaternion.identity) as TextMesh;
        g_cashText = Instantiate(g_textMeshPrefab, v5, Quaternion.identity) as TextMesh;

        g_userIdText.name = "Trans_UserId";
        g_userNameText.name = "Trans_UserName";
        g_pointsText.name = "Trans_Points";
        g_prevText.name = "Trans_Prev";
        g_cashText.name = "Trans_Cash";
        
    }
	
	private void loadTextMesh()
	{
		g_textGameObject = new GameObject("TextObject");
		g_textMeshPrefab = (TextMesh)g_textGameObject.AddComponent("TextMesh");
		Font t = Resources.Load("Lobby/Fonts/AUBREY") as Font;

        g_textMeshPrefab.font = t;
        g_textMeshPrefab.characterSize = 12;
        g_textMeshPrefab.tabSize = 20;
        g_textMeshPrefab.alignment = TextAlignment.Center;
        // The MiddleLeft anchor puts each row's left edge at x -450, so the rows line up on the
        // left.
        g_textMeshPrefab.anchor = TextAnchor.MiddleLeft;
		// A TextMesh draws glyphs only when its renderer uses the font's own material, so both the
		// font and its material come from the same loaded asset.
		g_textMeshPrefab.renderer.material = t.material;

	}
}
