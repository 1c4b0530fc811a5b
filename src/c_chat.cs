using UnityEngine;

public class c_chat : MonoBehaviour
{
	private GameObject prefab;
	private TextMesh name;
	private TextMesh message;
	public void initChat (GameObject l_prefab, TextMesh l_textPrefab, Vector3 l_pos, Texture2D l_avatar, string l_name, string l_message)
	{	
		// Name sits 20 units above and message 2 below the slot origin, both shifted 25 units
		// left.
		Vector3 l_namePos = l_pos + new Vector3 (-25, 20, 0);
		Vector3 l_messagePos = l_pos + new Vector3 (-25, -2, 0);
		
		name = (TextMesh)Instantiate (l_textPrefab, l_namePos, Quaternion.identity);
		message = (TextMesh)Instantiate (l_textPrefab, l_messagePos, Quaternion.identity);
		
		name.text = l_name;
		name.name = "avatarName";
		name.fontSize = 22;
		
		message.color = Color.white;
		message.text = l_message;
		message.fontSize = 17;
		message.name = "message";
	}
	
	public void hideChat ()
	{
		name.renderer.enabled = false;
		message.renderer.enabled = false;
	}
	
	public void displayChat ()
	{
		name.renderer.enabled = true;
		message.renderer.enabled = true;
	}
	
	/// <summary>
	/// Shrinks the font by the measured width: text wider than 230 units drops a size per band,
	/// down to 10 above 420; e.g. width 300 gives size 13.
	/// </summary>
	public void updateMessage (string l_message)
	{
		// Reset to 17 first so the bounds measure the full-size text before the band is chosen.
		message.fontSize = 17;
		message.text = l_message;
		
		Bounds l_bounds = message.renderer.bounds;
		print (" bounds = " + l_bounds.max.x + " Size = " + l_bounds.size.x + "Font size = " + message.fontSize);
		if (l_bounds.size.x > 420)
		{
			message.fontSize = 10;
		}
		else if(l_bounds.size.x > 361)
		{
			message.fontSize = 11;
		}
		else if(l_bounds.size.x > 301)
		{
			message.fontSize = 12;
		}
		else if (l_bounds.size.x > 290)
		{
			message.fontSize = 13;
		}
		else if (l_bounds.size.x > 270)
		{
			message.fontSize = 14;
		}
		else if (l_bounds.size.x > 251)
		{
			message.fontSize = 15;
		}
		else if(l_bounds.size.x > 230)
		{
			message.fontSize = 16;
		}
		else
		{
			message.fontSize = 17;
		}
	}
	
	public void updateName (string l_name)
	{
		name.text = l_name;
	}
	
	public string readName ()
	{
		return name.text;
	}
	
	public string readMessage ()
	{
		return message.text;
	}
	
}
