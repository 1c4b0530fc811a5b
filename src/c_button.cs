/*
 * Wraps one textured quad with a text label. initButton clones both prefabs, scales the quad to
 * its normal texture's pixel width and height, and keeps both textures so later calls can swap
 * them.
 */
using UnityEngine;

public class c_button : MonoBehaviour {

	private GameObject prefab;
	
	private Texture2D imgActive;
	private Texture2D imgNormal;
	
	private TextMesh textMesh;
	
	public void initButton (GameObject l_prefab, TextMesh l_textMesh, 
			Vector3 l_pos, Texture2D l_activeTexture, Texture2D l_normalTexture, string l_name, string l_buttonName) {
		prefab = Instantiate (l_prefab, l_pos, Quaternion.identity) as GameObject;		
		prefab.renderer.material.mainTexture = l_normalTexture;
		prefab.name = l_name;
		prefab.transform.localScale = new Vector3 (l_normalTexture.width, l_normalTexture.height, 1);
		
		
		imgActive = l_activeTexture;
		imgNormal = l_normalTexture;
		
		// The label is cloned at (0,0,-1) and then moved by the button position plus (0,-5,0). It
		// ends at l_pos + (0,-5,-1): one unit lower in z and 5 units below the quad's centre.
		textMesh = Instantiate (l_textMesh, new Vector3 (0, 0, -1), Quaternion.identity) as TextMesh;
		textMesh.text = l_buttonName;
		textMesh.transform.position += (l_pos + new Vector3 (0, -5, 0));
	}
	
	public void hideButton () {
		prefab.renderer.enabled = false;
		prefab.collider.enabled = false;
		textMesh.renderer.enabled = false;
	}
	
	public void displayButton () {
		prefab.renderer.enabled = true;
		prefab.collider.enabled = true;
		textMesh.renderer.enabled = true;
	}
	
	/// <summary>
	/// selectButton and buttonHover set the same active texture, and resetButton restores the
	/// normal one.
	/// </summary>
	public void selectButton () {
		prefab.renderer.material.mainTexture = imgActive;
	}
	
	public void buttonHover () {
		prefab.renderer.material.mainTexture = imgActive;		
	}
	
	public void resetButton () {
		prefab.renderer.material.mainTexture = imgNormal;		
	}
}
