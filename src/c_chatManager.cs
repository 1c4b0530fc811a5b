/*
 * Shows a four-line chat log and a text entry box. initChat builds a TextMesh template and adds
 * four c_chat components stacked 50 units apart upward from g_chatPos. OnGUI draws the entry box
 * over an invisible reference quad, converting its world position and width to GUI coordinates
 * each frame. manageChat, polled from outside, reads c_globals flags to toggle the send button,
 * show incoming messages and hand typed text to c_globals for sending.
 */
using UnityEngine;

public class c_chatManager : MonoBehaviour
{
	private bool g_isChatOn;
	private c_chat[]g_chat = new c_chat[4];
	private Vector3 g_chatPos = new Vector3 (225f, -90f, -1f);
	private string g_message = string.Empty;
	
	private GameObject g_textGameObject;
	private GameObject chatSendButton;
	private TextMesh g_textMeshPrefab;
	private TextMesh g_chatContent_Text;
	private GameObject g_reference;
	private GameObject g_prefab;
	private Texture2D g_avatarImage;
	private Vector3 g_textPos;
	private float g_width;
	
	public GameObject g_sendButton;
	
	public void initChat ()
	{
		loadTextMesh ();	
		initPrefab ();
		
		Vector3 l_chatPos = g_chatPos;
		for (int l_arrayCount = 0; l_arrayCount < g_chat.Length; l_arrayCount++) 
		{
			// All four c_chat components sit on this one GameObject, so they are told apart only
			// by array index.
			g_chat [l_arrayCount] = gameObject.AddComponent<c_chat> ();
			g_chat [l_arrayCount].initChat (g_prefab, g_textMeshPrefab, l_chatPos, g_avatarImage, string.Empty, string.Empty);
			l_chatPos += new Vector3 (0, 50, 0);
		}
		calculateRectPositions ();
	}
	
	void OnGUI ()
	{
		if (g_isChatOn) {
			calculateRectPositions ();
			// The box is centred on the reference quad, is 25 pixels tall and accepts at most 25
			// characters. The y value relies on the top-left flip done in calculateRectPositions.
			g_message = GUI.TextArea (new Rect (g_textPos.x - g_width / 2, g_textPos.y - 18, g_width, 25), g_message, 25, "Label");
		}
	}

	public void manageChat ()
	{
			// The send button is shown only while some text is typed.
			if(g_message != string.Empty){
				chatSendButton.SetActive(true);
			}else{
				chatSendButton.SetActive(false);
			}
		if (c_globals.isMessageReceived) {
			updateChat (c_globals.chatName, c_globals.chatMessage);
			c_globals.isMessageReceived = false;
		}
		if (c_globals.isSendClicked) {
			// An empty send only clears the flag; otherwise the text goes to
			// c_globals.clientMessage with isChaton raised. The box is cleared in both cases.
			if (g_message != string.Empty) {
				c_globals.isChaton = true;
				c_globals.clientMessage = g_message;
				
			}
			g_message = string.Empty;
			c_globals.isSendClicked = false;
		}
	}
	
	public void hideChat ()
	{
		for (int l_arrayCount = 0; l_arrayCount < g_chat.Length; l_arrayCount++) {
			g_chat [l_arrayCount].hideChat ();
		}
		g_isChatOn = false;
		g_sendButton.renderer.enabled = false;
		g_sendButton.collider.enabled = false;
	}
	
	public void displayChat ()
	{
		for (int l_arrayCount = 0; l_arrayCount < g_chat.Length; l_arrayCount++) {
			g_chat [l_arrayCount].displayChat ();
		}
		g_isChatOn = true;
		g_sendButton.renderer.enabled = true;
		g_sendButton.collider.enabled = true;
	}
	
	public void updateChat (string l_name, string l_message)
	{
		// Walks from the top slot down so each line copies its lower neighbour before that
		// neighbour is overwritten. With four slots, the oldest line in slot 3 is dropped and the
		// new line lands in slot 0.
		for (int l_arrayCount = g_chat.Length - 1; l_arrayCount > 0; l_arrayCount--) {
			g_chat [l_arrayCount].updateName (g_chat [l_arrayCount - 1].readName ());
			g_chat [l_arrayCount].updateMessage (g_chat [l_arrayCount - 1].readMessage ());
		}
		g_chat [0].updateName (l_name);
		g_chat [0].updateMessage (l_message);
	}
	
	private void calculateRectPositions ()
	{
		// Projects the quad's left and right edges through Camera.main to get its width in screen
		// pixels. With the position x 311 and scale 200 set in initPrefab, the edges lie at world
		// x 211 and 411.
		Vector3 l_posRefLeft = new Vector3 (g_reference.transform.position.x - g_reference.transform.localScale.x / 2, 0, 0);
		Vector3 l_posRefRight = new Vector3 (g_reference.transform.position.x + g_reference.transform.localScale.x / 2, 0, 0);
		Vector3 l_convertedLength = Camera.main.WorldToScreenPoint (l_posRefRight) - Camera.main.WorldToScreenPoint (l_posRefLeft);
		g_width = l_convertedLength.x;
		g_textPos = Camera.main.WorldToScreenPoint (g_reference.transform.position);
		// Screen points have their origin at the bottom-left and GUI rects at the top-left, so y
		// is flipped against the screen height.
		g_textPos.y = Screen.height - g_textPos.y;
		
	}
	
	private void initPrefab ()
	{
		chatSendButton = GameObject.Find("_chatSendButton");
		g_prefab = Resources.Load("Lobby/Prefabs/quadPrefab") as GameObject;
		g_reference = Resources.Load("Lobby/Prefabs/quadPrefab") as GameObject;
		g_avatarImage = Resources.Load("Lobby/Textures/imgAvatar") as Texture2D;
		g_reference.transform.position = new Vector3 (311, -160, -1);
		g_reference.transform.localScale =new Vector3(200, 20, 1);
		g_reference.renderer.enabled = false;
		g_prefab.renderer.enabled = true;
	}
	
	private void loadTextMesh ()
	{
		g_textGameObject = new GameObject ("TextObject");
		g_textMeshPrefab = g_textGameObject.AddComponent<TextMesh> ();
		Font l_font = Resources.Load ("Lobby/Fonts/AUBREY") as Font;
		g_textMeshPrefab.font = l_font;
		g_textMeshPrefab.renderer.material = l_font.material;
		g_textMeshPrefab.characterSize = 1;
		g_textMeshPrefab.lineSpacing = 0;
		g_textMeshPrefab.fontSize = 20;
		g_textMeshPrefab.alignment = TextAlignment.Left;
		g_textMeshPrefab.anchor = TextAnchor.UpperLeft;
		g_textMeshPrefab.color = Color.green;
		g_textMeshPrefab.transform.localScale = new Vector3 (10, 10, 10);
		// The template is destroyed here, but initChat clones it right after this returns, in the
		// same call and before Unity's deferred Destroy takes effect.
		Destroy(g_textGameObject);
	}
}
