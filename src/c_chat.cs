/*
 * Holds one chat line as two TextMesh clones, a name and a message, and shrinks the message font
 * as its rendered width grows so that long text fits the line.
 */
using UnityEngine;

public class c_chat : MonoBehaviour
{
	private GameObject prefab;
	private TextMesh nameText;
	private TextMesh messageText;
	public void initChat (GameObject l_prefab, TextMesh l_textPrefab, Vector3 l_pos, Texture2D l_avatar, string l_name, string l_message)
	{	
		// The name sits 22 units above the message, and both are offset 25 units left of the given
		// position.
		Vector3 l_namePos = l_pos + new Vector3 (-25, 20, 0);
		Vector3 l_messagePos = l_pos + new Vector3 (-25, -2, 0);
		
		nameText = (TextMesh)Instantiate (l_textPrefab, l_namePos, Quaternion.identity);
		messageText = (TextMesh)Instantiate (l_textPrefab, l_messagePos, Quaternion.identity);
		
		nameText.text = l_name;
		nameText.name = "avatarName";
		nameText.fontSize = 22;
		
		messageText.color = Color.white;
		messageText.text = l_message;
		messageText.fontSize = 17;
		messageText.name = "message";
	}
	
	public void hideChat ()
	{
		nameText.renderer.enabled = false;
		messageText.renderer.enabled = false;
	}
	
	public void displayChat ()
	{
		nameText.renderer.enabled = true;
		messageText.renderer.enabled = true;
	}
	
	public void updateMessage (string l_message)
	{
		messageText.fontSize = 17;
		messageText.text = l_message;
		
		// The bounds are measured at size 17 right after the text is set, and that width picks a
		// smaller size. A 300-unit-wide line is over 290 but not over 301, so it gets size 13. The
		// text is not measured again after resizing.
		Bounds l_bounds = messageText.renderer.bounds;
		print (" bounds = " + l_bounds.max.x + " Size = " + l_bounds.size.x + "Font size = " + messageText.fontSize);
		if (l_bounds.size.x > 420)
		{
			messageText.fontSize = 10;
		}
		else if(l_bounds.size.x > 361)
		{
			messageText.fontSize = 11;
		}
		else if(l_bounds.size.x > 301)
		{
			messageText.fontSize = 12;
		}
		else if (l_bounds.size.x > 290)
		{
			messageText.fontSize = 13;
		}
		else if (l_bounds.size.x > 270)
		{
			messageText.fontSize = 14;
		}
		else if (l_bounds.size.x > 251)
		{
			messageText.fontSize = 15;
		}
		else if(l_bounds.size.x > 230)
		{
			messageText.fontSize = 16;
		}
		else
		{
			messageText.fontSize = 17;
		}
	}
	
	public void updateName (string l_name)
	{
		nameText.text = l_name;
	}
	
	public string readName ()
	{
		return nameText.text;
	}
	
	public string readMessage ()
	{
		return messageText.text;
	}
	
}
