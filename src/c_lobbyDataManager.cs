using UnityEngine;

/// <summary>
/// This is to mange the Lobby Data's.
/// </summary>
public class c_lobbyDataManager : MonoBehaviour {
	
	GameObject[] g_tableCollider;
	/// <summary>
	/// The lobby shows eight tables; index 7 is the last one and is colored green.
	/// </summary>
	int g_arraySize = 8;
	public static bool IsInsuffBalance=false;

	GameObject g_lobbyProgressBarPrefab;
	GameObject g_colliderPrefab;
	GameObject g_scrollPrefab;
	GameObject g_scrollBar;
	roomDetails[] g_rooms;
	GameObject g_textGameObject;
	TextMesh g_textMeshPrefab;

	Texture2D g_imgScrollBar;

	TextMesh[] g_names;

	TextMesh[] g_minBuyIn;

	TextMesh[] g_enrolled;

	TextMesh[] g_playersActive;

	Vector3 g_scrollBarPos;

	/// <summary>
	/// Each entry pairs with the same index in g_buyOutArray to give a table's buy-in range, such
	/// as 20 to 100 for table 0; only the first eight entries are used by the lobby.
	/// </summary>
	int[] g_buyInArray = new int[]{20,40,80,100,150,200,250,300,400,800,1000,2000,4000,8000,10000,20000,1000};//min buy in
	int[] g_buyOutArray = new int[]{100,150,200,400,800,1000,1500,2000,4000,8000,10000,15000,20000,40000,80000,100000,2000};//max buyin

	public Camera g_dataCamera;
	
	GameObject g_InsuffWarnObj;
	
	//raise on plugin init
	public void initLobbyDataManager(){
		// The warning object must be found by name while it is still active, so it is looked up
		// before being hidden.
		g_InsuffWarnObj = GameObject.Find("InsufficientBalanceWarning");
		g_InsuffWarnObj.SetActive(false);

		// Order matters: values must exist before the text meshes are filled, and the text mesh
		// template before any copies are made.
		g_rooms = new roomDetails[g_arraySize];	
		//textmesh array..cause their is no method for reference
		g_names = new TextMesh[g_arraySize];
		g_minBuyIn = new TextMesh[g_arraySize];
		g_enrolled = new TextMesh[g_arraySize];
		g_playersActive = new TextMesh[g_arraySize];
		//call functions
		loadResources();
		initLobbyValues();
		loadTextMesh();
		initData();
		initColliders();
		hideLobby();//initially hide
	}	

	//raise on Update
	public void manageLobbyDataManager(){
		//warning uncheck
		if(!IsInsuffBalance){
			g_InsuffWarnObj.SetActive(false);
		}
		//call functions
		manageDataCamera();
		checkIfUserSelectsTable();
		updateActivePlayers();
	}
	//show lobby datas
	public void displayLobby(){
		for(int i = 0;i<g_rooms.Length;i++){
			g_names[i].renderer.enabled = true;		
			g_minBuyIn[i].renderer.enabled = true;	
			g_playersActive[i].renderer.enabled  = true;
			g_enrolled[i].renderer.enabled  = true;
		}
		for(int j=0;j<g_tableCollider.Length;j++){
			g_tableCollider[j].collider.enabled = true;
		}
		g_scrollBar.renderer.enabled = true;
		g_scrollBar.collider.enabled = true;
		g_dataCamera.enabled = true;
	}

	//hide lobby datas
	public void hideLobby(){
		for(int i = 0;i<g_rooms.Length;i++){
			g_names[i].renderer.enabled = false;		
			g_minBuyIn[i].renderer.enabled = false;	
			g_playersActive[i].renderer.enabled  = false;
			g_enrolled[i].renderer.enabled  = false;
		}
		for(int j=0;j<g_tableCollider.Length;j++){
			g_tableCollider[j].collider.enabled = false;		
		}
		g_scrollBar.renderer.enabled = false;
		g_scrollBar.collider.enabled = false;
		g_dataCamera.enabled = false;
	}

	/// <summary>
	/// Selects the field.
	/// </summary>
	/// <param name="l_selectedFieldNumber">L_selected field number.</param>
	public void selectField(int l_selectedFieldNumber){//select a field
		resetSelectedFields();//make all the values white
		IsInsuffBalance = false;
		// An index past the table count clears the selection, so a scrolled click beyond the list
		// selects nothing.
		if(l_selectedFieldNumber < g_rooms.Length){//prevent errors by passing a range a value in the parameter
			c_globals.minAmount = g_buyInArray[l_selectedFieldNumber];
			c_globals.maxAmount = g_buyOutArray[l_selectedFieldNumber];
			// The player must hold at least the table's maximum buy-in; with 100 points, even
			// table 0, whose maximum is 100, is allowed, but table 1 with 150 is not.
			if(c_globals.points < c_globals.maxAmount){
				IsInsuffBalance = true;
				c_globals.isGameSelected = false;
				g_InsuffWarnObj.SetActive(true);
				c_globals.minAmount = 0;
				c_globals.maxAmount = 0;
			}else{
				//make the selected field red
				g_names[l_selectedFieldNumber].renderer.material.color = Color.red;
				g_minBuyIn[l_selectedFieldNumber].renderer.material.color = Color.red;
				g_playersActive[l_selectedFieldNumber].renderer.material.color = Color.red;
				g_enrolled[l_selectedFieldNumber].renderer.material.color = Color.red;
				c_globals.isGameSelected = true;
				// Table 7 also marks the contest flag; the flag is not cleared when a different
				// table is picked later.
				if(l_selectedFieldNumber==7){
					c_globals.isSundayContestSelected = true;
					c_globals.selectedGame = l_selectedFieldNumber;
				}else{
					
					c_globals.selectedGame = l_selectedFieldNumber;
				}
			}
		}else{
			c_globals.isSundayContestSelected = false;
			c_globals.isGameSelected = false;
		}
	}

	//update active players
	public void updateActivePlayers(){
		if(c_client.isUpdatePlayerFlag){
			for(int m=0;m<g_rooms.Length;m++){
				g_playersActive[m].text = c_client.totalNoOfPlayers[m].ToString();
			}
			c_client.isUpdatePlayerFlag = false;
		}
	}

	//mange the data camera
	void manageDataCamera(){
		// Integer division maps the scroll bar height to a row step; a y of 62 gives 3, so the
		// offset is 0 at the start position.
		int l_offset = (int)g_scrollBar.transform.position.y/16;
		l_offset -= 3;
		c_globals.FieldOffset = Mathf.Abs(l_offset);
		// 68.5 matches the row spacing used when the text meshes are placed in initData.
		g_dataCamera.transform.position = new Vector3(0,l_offset*68.5f, - 10);
	}

	//check whether user select table
	void checkIfUserSelectsTable(){
		//if user selects a field call the fuction
		if(c_globals.selectedField != -1){
			selectField(c_globals.selectedField+c_globals.FieldOffset);
			c_globals.selectedField=-1;
		}
	}

	//init lobby values
	void initLobbyValues(){
		//initing of rooms with details
		for(int i=0;i<g_rooms.Length-1;i++){
			g_rooms[i] = new roomDetails("Holdem Poker",7,g_buyInArray[i],g_buyOutArray[i],c_client.totalNoOfPlayers[i]);
		}
		g_rooms[g_rooms.Length-1] = new roomDetails("Sunday Contest",7,g_buyInArray[7],g_buyOutArray[7],c_client.totalNoOfPlayers[7]);
	}

	//init colliders
	void initColliders(){
		// One collider per visible row; each is named by its row index, which the click handling
		// reads.
		g_tableCollider = new GameObject[g_arraySize];
		Vector3 l_initPos = new Vector3(-167,53,-3);
		Vector3 l_changePos = new Vector3(0,-29,0);
		//looping for instantiating the collider
		for(int i = 0;i<g_tableCollider.Length;i++){
			g_tableCollider[i] = Instantiate(g_colliderPrefab,l_initPos,Quaternion.identity) as GameObject;
			g_tableCollider[i].name = i.ToString();
			g_tableCollider[i].renderer.enabled = false;
			l_initPos += l_changePos;
		}		
	}

	//reset selected fields.make all them white
	void resetSelectedFields(){
		for(int i = 0;i<g_rooms.Length;i++){//looping
			g_names[i].renderer.material.color = Color.white;		
			g_minBuyIn[i].renderer.material.color = Color.white;	
			g_playersActive[i].renderer.material.color  = Color.white;
			g_enrolled[i].renderer.material.color  = Color.white;
		}
		//sunday as green
		g_names[7].renderer.material.color = Color.green;		
		g_minBuyIn[7].renderer.material.color = Color.green;	
		g_playersActive[7].renderer.material.color  = Color.green;
		g_enrolled[7].renderer.material.color  = Color.green;
	}

	//load textures
	void loadResources(){
		g_lobbyProgressBarPrefab = Resources.Load("Lobby/Prefabs/CurrentPlayingProgressBar") as GameObject;
		g_colliderPrefab = Resources.Load("Lobby/Prefabs/tableCollider") as GameObject;
		g_scrollPrefab = Resources.Load ("lobby/Prefabs/scrollPrefab") as GameObject;
		g_imgScrollBar = Resources.Load("Lobby/Textures/scrollBar")as Texture2D;
	}

	//init data's
	void initData(){
		//assign intial values
		Vector3 l_pos = new Vector3(-550,263,-1);
		Vector3 l_enrolledOffset = new Vector3(475,0,0);
		Vector3 l_buyInOffset = new Vector3(750,0,0);
		Vector3 l_playersOffset = new Vector3(1100,0,0);
		//instantiate the textmesh 
		for(int i = 0;i<g_rooms.Length;i++){
			g_names[i] = Instantiate (g_textMeshPrefab, l_pos, Quaternion.identity) as TextMesh;
			g_names[i].text = g_rooms[i].name;//Game Name			
			g_names[i].renderer.enabled = false;				
			
			g_minBuyIn[i] = Instantiate (g_textMeshPrefab, l_pos +l_buyInOffset, Quaternion.identity) as TextMesh;
			// The range is shown shortened, e.g. 20000 becomes "20K".
			g_minBuyIn[i].text = convertNumbers(g_rooms[i].minBuyIn)+" - "+convertNumbers(g_rooms[i].maxBuyIn);//MinBuy In
			g_minBuyIn[i].renderer.enabled = false;
			
			g_playersActive[i] = Instantiate (g_textMeshPrefab, l_pos + l_playersOffset, Quaternion.identity) as TextMesh;
			g_playersActive[i].text = g_rooms[i].playersActive.ToString ();//Playing Players
			g_playersActive[i].renderer.enabled = false;
			
			g_enrolled[i] = Instantiate (g_textMeshPrefab, l_pos + l_enrolledOffset, Quaternion.identity) as TextMesh;
			g_enrolled[i].text = g_rooms[i].enrolled.ToString();//enrolled players
			g_enrolled[i].renderer.enabled = false;
			//change y
			l_pos.y -=68.5f;
		}
		//instantiate the scroolbar
		g_scrollBarPos = new Vector3(145,62,-2);
		g_scrollBar  = instantiatePrefab(g_scrollPrefab,g_scrollBarPos,g_imgScrollBar);
		//sunday as green
		g_names[7].renderer.material.color = Color.green;		
		g_minBuyIn[7].renderer.material.color = Color.green;	
		g_playersActive[7].renderer.material.color  = Color.green;
		g_enrolled[7].renderer.material.color  = Color.green;
	}

	//load the textmesh prefab
	void loadTextMesh(){
		g_textGameObject = new GameObject("TextObject");
		g_textMeshPrefab = g_textGameObject.AddComponent<TextMesh>();
		Font l_getFont = Resources.Load ("Lobby/Fonts/apple") as Font;
		g_textMeshPrefab.font = l_getFont;
		g_textMeshPrefab.fontSize = 25;
		g_textMeshPrefab.characterSize = 20;
		g_textMeshPrefab.alignment = TextAlignment.Center;
		g_textMeshPrefab.anchor = TextAnchor.MiddleCenter;
		g_textMeshPrefab.renderer.material = l_getFont.material;
		g_textMeshPrefab.gameObject.layer = LayerMask.NameToLayer("dataText");
	}

	//Convert 20000 to 20K
	string convertNumbers(int l_number){
		if(l_number < 1000){
			return l_number.ToString();// return the number if lessthan 1k
		}else{
			// Integer division drops the remainder, so 1500 shows as "1K".
			return (l_number/1000).ToString() +"K";
		}
	}
	/// <summary>
	/// //instantiates the prefab
	/// </summary>
	/// <returns>The prefab.</returns>
	/// <param name="l_prefab">L_prefab.</param>
	/// <param name="l_pos">L_position.</param>
	/// <param name="l_texture">L_texture.</param>
	GameObject instantiatePrefab(GameObject l_prefab,Vector3 l_pos,Texture2D l_texture){
		GameObject l_background = Instantiate(l_prefab,l_pos,Quaternion.identity) as GameObject;
		//assigning the scale value
		l_background.transform.localScale = new Vector3 (l_texture.width, l_texture.height,1);
		l_background.renderer.material.mainTexture = l_texture;
		return l_background;
	}
}

//class for adding a room details
public class roomDetails{	
	public string name;
	public int minBuyIn;
	public int maxBuyIn;
	public int enrolled;
	public int playersActive;

	//room details
	public roomDetails(string l_name,int l_players,int l_minBuyIn,int l_maxBuyIn,int l_activePlayers){
		name = l_name;
		minBuyIn = l_minBuyIn;
		maxBuyIn = l_maxBuyIn;
		enrolled = l_players;
		playersActive = l_activePlayers;
	}

}
