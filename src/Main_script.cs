/*
 * Runs the client side of a seven-seat card table with a dealer, blinds, betting rounds and five
 * shared cards, talking to one server over a TCP connection in JSON. Start connects and queues
 * getMessage on a thread-pool thread, which cuts the incoming text into whole JSON objects and
 * passes each to decide_action. decide_action only stores values and raises int flags in fields;
 * Update and OnGUI read those flags on the main thread each frame, change the scene and clear
 * them. OnGUI draws the bet controls while display_buttons is 1 and sends each choice through
 * Sendtoserver as a serialized Level. Server seat ids 0 to 6 map to slot id+1 in Players_list and
 * to the seat fields and scene objects numbered 1 to 7.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using JsonFx.Json;
using Boomlagoon.JSON;

public class Main_script : MonoBehaviour
{
	/// <summary>
	/// Stream of tcpClient, set in Start and fetched again in Sendtoserver before each write;
	/// getMessage reads from it on the worker thread while the main thread writes to it.
	/// </summary>
	private NetworkStream serverStream;

	/// <summary>
	/// The single server connection of this component, opened in Start and closed by
	/// disconnectServer, OnApplicationQuit or Update when it is found dropped.
	/// </summary>
	TcpClient tcpClient = new TcpClient();
	/// <summary>
	/// Static, so it outlives this scene; Start sets it when the connection attempt throws, and
	/// OnGUI then shows NetworkErrorObj in place of the other messages.
	/// </summary>
	public static bool isGameNetWorkError = false;
	/// <summary>
	/// Static flag read by Update every frame; while it is true Update calls disconnectServer,
	/// which clears it.
	/// </summary>
	public static bool isDisconnect;
    public static bool isSending;
    public GameObject NetworkErrorObj;
    public GameObject insufficientBalance;

	/// <summary>
	/// This client's seat as the server numbers it, 0 to 6; replaced from "your_id" in the Seated
	/// message and compared with the turn, blind and dealer ids.
	/// </summary>
	public int my_id = 6;
	/// <summary>
	/// Seat id from the last Disconnect message; values 0 to 6 clear Players_list slot id+1, other
	/// values clear nothing.
	/// </summary>
	public int disconnect_id = 10;

	public TextMesh g_data1;
	public TextMesh g_data2;
	public TextMesh g_data3;

	public ParticleSystem g_particles;
	public GameObject cards;

	public Texture[] texture_array;

	public GameObject[] all_cards_array;
	public int all_cards_array_numb;
	/// <summary>
	/// Filled by deck with the numbers 1 to 52; slot 0 stays 0.
	/// </summary>
	public int[] card_no_arr;
	public int Players_count;
	/// <summary>
	/// Seat flags, allocated with eight slots in Start; slots 1 to 7 hold 1 for an occupied seat
	/// and 0 for an empty one, slot 0 is not used.
	/// </summary>
	public int[] Players_list;
	/// <summary>
	/// Set to 1 by Seated and Disconnect messages; the next Update shows or clears every seat and
	/// sets it back to 0.
	/// </summary>
	public int seated_value;

	public Font font;

	/// <summary>
	/// Becomes 1 once a Seated message arrives; only then does Update treat a not-connected
	/// tcpClient as a lost connection.
	/// </summary>
	public int connected_to_room;
	
	public int connecting = 1;
	/// <summary>
	/// Seat ids 0 to 6 from the start_game message; Update passes them to dealer_function to place
	/// the three markers.
	/// </summary>
	public int dealer;
	public int small_blind;
	public int big_blind;
	/// <summary>
	/// Set to 1 by a reset message, by a lost connection, or when this client's balance after a
	/// hand falls below min_bet; OnGUI then shows insufficientBalance.
	/// </summary>
	public int reset;
	public int turn_id = 10;

    void Awake()
    {
        // Runs before Start and sets a 1024 by 600 window, not full screen.
        Screen.SetResolution(1024, 600, false);
    }
	/// <summary>
	/// Hides every seat, coin stack, timer and winner marker and clears the texts, so nothing shows
	/// until server messages fill them. Players_list is allocated before the connection opens
	/// because the reader thread's Seated and Players_list handlers write into it as soon as
	/// messages arrive.
	/// </summary>
	void Start()
	{
		// The chips brought to this table, later sent as Total_value in the Join_request.
		balance= c_globals.gameAmount;
		GameObject.Find("Players1").renderer.enabled=false;
		GameObject.Find("Players2").renderer.enabled=false;
		GameObject.Find("Players3").renderer.enabled=false;
		GameObject.Find("Players4").renderer.enabled=false;
		GameObject.Find("Players5").renderer.enabled=false;
		GameObject.Find("Players6").renderer.enabled=false;
		GameObject.Find("Players7").renderer.enabled=false;
        NetworkErrorObj = GameObject.Find("NetworkErrorWarningObj");


		// The timer and winner marker stay hidden until a turn or a showdown message asks for
		// them.
		timer_slider.renderer.enabled=false;
        timer_plane.renderer.enabled=false;
		winner_plane.renderer.enabled=false;

		game_status.text="Connecting";

		textMesh_name1.text=string.Empty;
		textMesh_name2.text=string.Empty;
		textMesh_name3.text=string.Empty;
		textMesh_name4.text=string.Empty;
		textMesh_name5.text=string.Empty;
		textMesh_name6.text=string.Empty;
		textMesh_name7.text=string.Empty;

		textMesh_status1.text=string.Empty;
		textMesh_status2.text=string.Empty;
		textMesh_status3.text=string.Empty;
		textMesh_status4.text=string.Empty;
		textMesh_status5.text=string.Empty;
		textMesh_status6.text=string.Empty;
		textMesh_status7.text=string.Empty;

		won_player_textMesh.text=string.Empty;
		won_amount_textMesh.text=string.Empty;

        GameObject.Find("Coins1").renderer.enabled=false;
        GameObject.Find("Coins2").renderer.enabled=false;
        GameObject.Find("Coins3").renderer.enabled=false;
        GameObject.Find("Coins4").renderer.enabled=false;
        GameObject.Find("Coins5").renderer.enabled=false;
        GameObject.Find("Coins6").renderer.enabled=false;
        GameObject.Find("Coins7").renderer.enabled=false;

		// Holds every card object recorded by store_card; it starts with 100 slots and store_card
		// grows it when full.
		player1_cardarray=new GameObject[100];
		player1_cardno_array=new int[20];
		Players_list=new int[8];
		Players_list[0]=0;
		Players_list[1]=0;
		Players_list[2]=0;
		Players_list[3]=0;
		Players_list[4]=0;
		Players_list[5]=0;
		Players_list[6]=0;
		Players_list[7]=0;
		try
        {
			
			
			print("Port No :" + c_globals.ports[c_globals.selectedGame]);
            // The port comes from the selected game's entry in c_globals.ports. A network error
            // from an earlier table is cleared; the catch below sets it again.
            isGameNetWorkError = false;
            tcpClient.Connect("poker-server.example", c_globals.ports[c_globals.selectedGame]);
			serverStream = tcpClient.GetStream();
			// Setting connected to 1 makes the next Update send the Join_request. The reader is
			// queued only after serverStream is set, since getMessage reads from it at once.
			connected = 1;
			ThreadPool.QueueUserWorkItem(new WaitCallback(getMessage));
            
        }
		catch(Exception)
		{
			// On failure no reader thread is started and connected stays 0, so no Join_request is
			// sent.
			isGameNetWorkError = true;
			disconnecting = 1;
			connecting = 0;
			
		}
		// deck builds texture_array, which the card display needs; it runs whether or not the
		// connection succeeded.
		deck();
	}
	/// <summary>
	/// Closes the connection when the application quits; an exception from closing, for example
	/// when Start never connected, is only printed.
	/// </summary>
	void OnApplicationQuit()
	{
		try
        {
			
			
			tcpClient.GetStream().Close();
			tcpClient.Close();
        }
		catch(Exception ex)
		{
			print(ex);
		}

	}

	/// <summary>
	/// Called from Update each frame while isDisconnect is true; it marks c_globals for a reset and
	/// a return from the game, then flushes and closes the connection. An exception while closing,
	/// such as on a connection already closed, is printed and the scene change below still happens.
	/// </summary>
	void disconnectServer()
	{
		try
		{
			
			
			c_globals.isResetting = true;
			c_globals.isbackFromGame = true;
			serverStream.Flush();
			tcpClient.GetStream().Close();
			tcpClient.Close();
		}
		catch(Exception ex)
		{
			print(ex);
		}
		if(isDisconnect)
		{
			isDisconnect = false;
			// Goes back to scene 0 after the reset flags are set for the lobby, and after the socket
			// is closed when there was one.
			Application.LoadLevel(0);
		}
	}


	/// <summary>
	/// Applies on the main thread what decide_action left in fields: each block tests one flag,
	/// changes the scene and clears the flag, so each message is applied once. A flag raised by the
	/// reader thread after its block has run in this frame is handled in the next frame.
	/// </summary>
	void Update()
	{
        if (isDisconnect)
        {
            disconnectServer();
        }
		// resetNames is raised by turn_change messages; the names are written back from the stored
		// strings and the flag is cleared.
		if(c_globals.resetNames)
		{
			textMesh_name1.text=player1_name;
			textMesh_name2.text=player2_name;
			textMesh_name3.text=player3_name;
			textMesh_name4.text=player4_name;
			textMesh_name5.text=player5_name;
			textMesh_name6.text=player6_name;
			textMesh_name7.text=player7_name;
			c_globals.resetNames = false;
				
		}
        // TcpClient.Connected reports the state seen at the last socket operation. After a room
        // was joined, a false value closes the client and raises reset, so OnGUI shows the
        // insufficientBalance object; otherwise connecting is cleared each frame.
        if (!tcpClient.Connected && connected_to_room == 1)
        {
            tcpClient.Close();
			reset = 1;
			disconnecting = 1;
        }
		else
		{
			connecting = 0;
		}

		
		// Sends the Join_request once: connected is 1 only after Start connected, and it is
		// cleared right after sending. Room_id is my_roomid as it stands before any Seated reply,
		// and Player_id is sent as 0.
		if (connected==1)
		{
			Level Item = new Level();
			Item.Action="Join_request";
			Item.Player_card=0;
			Item.Card_number=0;
			Item.Player_id=0;
			Item.Room_id=my_roomid;
			Item.Player_name=c_globals.userName;
			Item.Total_value=balance;
			Item.Backup_balance = c_globals.points;
			Item.uid = c_globals.loginId;
			Item.Player_Img_URL = c_globals.playerImageURL;
 	        string jsonString = JsonWriter.Serialize(Item);
			Sendtoserver(jsonString);
			connected=0;
		}
		// played_once stays 0 until the first start_game block runs; until then game_status is set
		// back to "Please Wait" every frame.
		if(played_once==0)
		{
			game_status.text="Please Wait";
		}



		// Full seat refresh after a Seated or Disconnect message. An occupied seat's avatar is
		// turned on and its image download started only when the avatar was off, so each seat
		// loads its image once per appearance. An empty seat has its avatar and coins hidden and
		// its name, balance, last bet and chip text cleared.
		if(seated_value==1)
		{
				if(Players_list[1]==1)
			{
				if(GameObject.Find("Players1").renderer.enabled==false)
				{
					GameObject.Find("Players1").renderer.enabled = true;
					ImageDisplayFunction(player1_image,"Players1");
					
					print("URL="+player1_image);
				}
			}
			else
			{
				GameObject.Find("Players1").renderer.enabled=false;
				GameObject.Find("Coins1").renderer.enabled=false;
				player1_name=string.Empty;
				textMesh_name1.text=player1_name;
				player1_balance=string.Empty;
				player1_lastbet=0;
				chips_value1.text=string.Empty;
				textMesh_status1.text=player1_balance;
				
				
			}
			
				if(Players_list[2]==1)
			{
				if(GameObject.Find("Players2").renderer.enabled==false)
				{
				   GameObject.Find("Players2").renderer.enabled = true;
				   ImageDisplayFunction(player2_image,"Players2");
				}
			}
			else
			{
				GameObject.Find("Players2").renderer.enabled=false;
				GameObject.Find("Coins2").renderer.enabled=false;
				player2_name=string.Empty;
				textMesh_name2.text=player2_name;
				player2_balance=string.Empty;
				player2_lastbet=0;
				chips_value2.text=string.Empty;
				textMesh_status2.text=player2_balance;
      
				
				
			}
			if(Players_list[3]==1)
			{
				if(GameObject.Find("Players3").renderer.enabled==false)
				{
				   GameObject.Find("Players3").renderer.enabled = true;
				   ImageDisplayFunction(player3_image,"Players3");
				}
			}
			else
			{
				GameObject.Find("Players3").renderer.enabled=false;
				GameObject.Find("Coins3").renderer.enabled=false;
				player3_name=string.Empty;
				textMesh_name3.text=player3_name;
				player3_balance=string.Empty;
				player3_lastbet=0;
				chips_value3.text=string.Empty;
				textMesh_status3.text=player3_balance;
				
			}
			
				if(Players_list[4]==1)
			{
				if(GameObject.Find("Players4").renderer.enabled==false)
				{
				   GameObject.Find("Players4").renderer.enabled = true;
				   ImageDisplayFunction(player4_image,"Players4");
				}
			}
			else
			{
				GameObject.Find("Players4").renderer.enabled=false;
				GameObject.Find("Coins4").renderer.enabled=false;
				player4_name=string.Empty;
				textMesh_name4.text=player4_name;
				player4_balance=string.Empty;
				player4_lastbet=0;
				chips_value4.text=string.Empty;
				textMesh_status4.text=player4_balance;
				
			}
			
				if(Players_list[5]==1)
			{
				if(GameObject.Find("Players5").renderer.enabled==false)
				{
				   GameObject.Find("Players5").renderer.enabled = true;
				   ImageDisplayFunction(player5_image,"Players5");
				}
			}
			else
			{
				GameObject.Find("Players5").renderer.enabled=false;
				GameObject.Find("Coins5").renderer.enabled=false;
				player5_name=string.Empty;
				textMesh_name5.text=player5_name;
				player5_balance=string.Empty;
				player5_lastbet=0;
				chips_value5.text=string.Empty;
				textMesh_status5.text=player5_balance;
				
			}
			
				if(Players_list[6]==1)
			{
				if(GameObject.Find("Players6").renderer.enabled==false)
				{
				   GameObject.Find("Players6").renderer.enabled = true;
				   ImageDisplayFunction(player6_image,"Players6");
				}
			}
			else
			{
				GameObject.Find("Players6").renderer.enabled=false;
				GameObject.Find("Coins6").renderer.enabled=false;
				player6_name=string.Empty;
				textMesh_name6.text=player6_name;
				player6_balance=string.Empty;
				player6_lastbet=0;
				chips_value6.text=string.Empty;
				textMesh_status6.text=player6_balance;
				
			}
			
				if(Players_list[7]==1)
			{
				if(GameObject.Find("Players7").renderer.enabled==false)
				{
				   GameObject.Find("Players7").renderer.enabled = true;
				   ImageDisplayFunction(player7_image,"Players7");
				}
			}
			else
			{
				GameObject.Find("Players7").renderer.enabled=false;
				GameObject.Find("Coins7").renderer.enabled=false;
				player7_name=string.Empty;
				textMesh_name7.text=player7_name;
				player7_balance=string.Empty;
				player7_lastbet=0;
				chips_value7.text=string.Empty;
				textMesh_status7.text=player7_balance;
				
			}
			seated_value=0;

		}
		// Values 1 to 7 come from turn_change and name the seat that just acted: only that seat
		// gets its last action and chip text. 9 and 10 fall to the default case, which leaves
		// every last-action text blank. Example: last_player 2 sets 3, so lastaction_status3 shows
		// player3_status and chips_value3 shows player3_lastbet. Names, balances and game_status
		// are rewritten in every case.
		if(change_in_status!=0)
		{
			textMesh_name1.text=player1_name;
			textMesh_name2.text=player2_name;
			textMesh_name3.text=player3_name;
			textMesh_name4.text=player4_name;
			textMesh_name5.text=player5_name;
			textMesh_name6.text=player6_name;
			textMesh_name7.text=player7_name;

			lastaction_status1.text=string.Empty;
			lastaction_status2.text=string.Empty;
			lastaction_status3.text=string.Empty;
			lastaction_status4.text=string.Empty;
			lastaction_status5.text=string.Empty;
			lastaction_status6.text=string.Empty;
			lastaction_status7.text=string.Empty;

			switch(change_in_status)
			{
			case 1:
				lastaction_status1.text=player1_status;
				// A last bet of 0, as after a fold or check, leaves the chip text empty instead of
				// showing 0.
				if(player1_lastbet == 0)
				{
					chips_value1.text=string.Empty;
				}
				else
				{
					chips_value1.text=string.Empty+player1_lastbet;
				}
			break;
			case 2:
				lastaction_status2.text=player2_status;
				if(player2_lastbet == 0)
				{
					chips_value2.text=string.Empty;
				}
				else
				{
					chips_value2.text=string.Empty+player2_lastbet;
				}
			break;
			case 3:
				lastaction_status3.text=player3_status;
				if(player3_lastbet == 0)
				{
					chips_value3.text=string.Empty;
				}
				else
				{
					chips_value3.text=string.Empty+player3_lastbet;
				}
			break;
			case 4:
				lastaction_status4.text=player4_status;
				if(player4_lastbet == 0)
				{
					chips_value4.text=string.Empty;
				}
				else
				{
					chips_value4.text=string.Empty+player4_lastbet;
				}
			break;
			case 5:
				lastaction_status5.text=player5_status;
				if(player5_lastbet == 0)
				{
					chips_value5.text=string.Empty;
				}
				else
				{
					chips_value5.text=string.Empty+player5_lastbet;
				}
			break;
			case 6:
				lastaction_status6.text=player6_status;
				if(player6_lastbet == 0)
				{
					chips_value6.text=string.Empty;
				}
				else
				{
					chips_value6.text=string.Empty+player6_lastbet;
				}
			break;
			case 7:
				lastaction_status7.text=player7_status;
				if(player7_lastbet == 0)
				{
					chips_value7.text=string.Empty;
				}
				else
				{
					chips_value7.text=string.Empty+player7_lastbet;
				}
			break;
			default:
			break;

			}
			textMesh_status1.text=player1_balance;
			textMesh_status2.text=player2_balance;
			textMesh_status3.text=player3_balance;
			textMesh_status4.text=player4_balance;
			textMesh_status5.text=player5_balance;
			textMesh_status6.text=player6_balance;
			textMesh_status7.text=player7_balance;

			game_status.text=game_info;

			change_in_status=0;

		}
		// display_coin1 to 7 are raised by turn_change for a seat whose status is anything but
		// fold or check. Each plays the chip sound, shows that seat's coin stack at its fixed spot
		// and moves the one shared particle system there, so when several are raised in one frame
		// the particles play at the last of them.
		if(display_coin1==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
		    GameObject.Find("Coins1").renderer.enabled=true;
			GameObject.Find("Coins1").transform.position=new Vector3((-245),(-125),-2.5f);
			g_particles.transform.position = new Vector3((-245),(-125),-3);
			g_particles.Play();

			display_coin1=0;
		}
		if(display_coin2==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
		    GameObject.Find("Coins2").renderer.enabled=true;
			GameObject.Find("Coins2").transform.position=new Vector3((-330),30,-2.5f);
			g_particles.transform.position = new Vector3((-330),30,-3);
			g_particles.Play();
			display_coin2=0;

		}
		if(display_coin3==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
			GameObject.Find("Coins3").renderer.enabled=true;
			GameObject.Find("Coins3").transform.position=new Vector3((-290),120,-2.5f);
			g_particles.transform.position = new Vector3((-290),120,-3);
			g_particles.Play();
			display_coin3=0;

		}
		if(display_coin4==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
		    GameObject.Find("Coins4").renderer.enabled=true;
			GameObject.Find("Coins4").transform.position=new Vector3((-40),120,-2.5f);
			g_particles.transform.position = new Vector3((-40),120,-3);
			g_particles.Play();
			display_coin4=0;

		}
		if(display_coin5==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
		    GameObject.Find("Coins5").renderer.enabled=true;
			GameObject.Find("Coins5").transform.position=new Vector3(280,120,-2.5f);
			g_particles.transform.position = new Vector3((280),120,-3);
			g_particles.Play();
			display_coin5=0;

		}
		if(display_coin6==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
		    GameObject.Find("Coins6").renderer.enabled=true;
			GameObject.Find("Coins6").transform.position=new Vector3(330,30,-2.5f);
			g_particles.transform.position = new Vector3((330),30,-3);
			g_particles.Play();
			display_coin6=0;

		}
		if(display_coin7==1)
		{
			audio.PlayOneShot(audio_manager.chips_sound);
		    GameObject.Find("Coins7").renderer.enabled=true;
			GameObject.Find("Coins7").transform.position=new Vector3(245,-125,-2.5f);
			g_particles.transform.position = new Vector3((245),(-125),-3);
			g_particles.Play();
			display_coin7=0;

		}

		// Each hide_coin flag hides that seat's coin stack once and is cleared.
		if(hide_coin1==1)
		{
			
		    GameObject.Find("Coins1").renderer.enabled=false;
			hide_coin1=0;
		}
		if(hide_coin2==1)
		{
			
		    GameObject.Find("Coins2").renderer.enabled=false;
			hide_coin2=0;
		}
		if(hide_coin3==1)
		{
		    GameObject.Find("Coins3").renderer.enabled=false;
			hide_coin3=0;
		}
		if(hide_coin4==1)
		{
		    GameObject.Find("Coins4").renderer.enabled=false;
			hide_coin4=0;
		}
		if(hide_coin5==1)
		{
		    GameObject.Find("Coins5").renderer.enabled=false;
			hide_coin5=0;
		}
		if(hide_coin6==1)
		{
		    GameObject.Find("Coins6").renderer.enabled=false;
			hide_coin6=0;
		}
		if(hide_coin7==1)
		{
		    GameObject.Find("Coins7").renderer.enabled=false;
			hide_coin7=0;
		}
			
		

		// Players_count is raised by a Players_list message. Unlike the seated_value block this
		// only shows or hides avatars and starts image loads; names, balances and chip texts are
		// left as they are.
		if(Players_count==1)
		{


			
			if(Players_list[1]==1)
			{

				if(GameObject.Find("Players1").renderer.enabled==false)
				{
					GameObject.Find("Players1").renderer.enabled = true;
					ImageDisplayFunction(player1_image,"Players1");
				}
			}
			else
			{
				GameObject.Find("Players1").renderer.enabled=false;
				
			}
			
			if(Players_list[2]==1)
			{
				if(GameObject.Find("Players2").renderer.enabled==false)
				{
				   GameObject.Find("Players2").renderer.enabled = true;
				   ImageDisplayFunction(player2_image,"Players2");
				}
			}
			else
			{
				GameObject.Find("Players2").renderer.enabled=false;
				
			}
			if(Players_list[3]==1)
			{
				if(GameObject.Find("Players3").renderer.enabled==false)
				{
				   GameObject.Find("Players3").renderer.enabled = true;
				   ImageDisplayFunction(player3_image,"Players3");
				}
			}
			else
			{
				GameObject.Find("Players3").renderer.enabled=false;
				
			}
			
			if(Players_list[4]==1)
			{
				if(GameObject.Find("Players4").renderer.enabled==false)
				{
				   GameObject.Find("Players4").renderer.enabled = true;
				   ImageDisplayFunction(player4_image,"Players4");
				}
			}
			else
			{
				GameObject.Find("Players4").renderer.enabled=false;
				
			}
			
			if(Players_list[5]==1)
			{
				if(GameObject.Find("Players5").renderer.enabled==false)
				{
				   GameObject.Find("Players5").renderer.enabled = true;
				   ImageDisplayFunction(player5_image,"Players5");
				}
			}
			else
			{
				GameObject.Find("Players5").renderer.enabled=false;
				
			}
			
			if(Players_list[6]==1)
			{
				if(GameObject.Find("Players6").renderer.enabled==false)
				{
				   GameObject.Find("Players6").renderer.enabled = true;
				   ImageDisplayFunction(player6_image,"Players6");
				}
			}
			else
			{
				GameObject.Find("Players6").renderer.enabled=false;
				
			}
			
			if(Players_list[7]==1)
			{
				if(GameObject.Find("Players7").renderer.enabled==false)
				{
				   GameObject.Find("Players7").renderer.enabled = true;
				   ImageDisplayFunction(player7_image,"Players7");
				}
			}
			else
			{
				GameObject.Find("Players7").renderer.enabled=false;
				
			}
			Players_count=0;
		}
		// Starts the display of a new hand from the values stored by the start_game message. deck
		// rebuilds texture_array, and every card object from the last hand is destroyed before the
		// new ones are made.
		if(start_game==1)
		{
			
			deck();
			
			played_once=1;
			won_player_textMesh.text=string.Empty;
			won_amount_textMesh.text=string.Empty;
			game_fold=1;
		

			// The loop runs from 0 to player1_cardarray_numb inclusive because store_card fills
			// from slot 1 upward; slot 0 is never filled.
			for(int yy=0;yy<=player1_cardarray_numb;yy++)
		{
			Destroy(player1_cardarray[yy]);
		}
			player1_cardarray_numb=0;
			winner_plane.renderer.enabled=false;
			// A first card of 0 means the seat was dealt nothing. The second argument 1 or 3 picks
			// the shifted or unshifted position and the depth in findingcardposition, so the two
			// cards sit side by side.
			if(card1!=0)
			{
				addcard1(card1,1);
				addcard1(card2,3);
			}
			if(card21!=0)
			{
				addcard2(card21,1);
				addcard2(card22,3);
			}
			if(card31!=0)
			{
				addcard3(card31,1);
				addcard3(card32,3);
			}
			if(card41!=0)
			{
				addcard4(card41,1);
				addcard4(card42,3);
			}
			if(card51!=0)
			{
				addcard5(card51,1);
				addcard5(card52,3);
			}
			if(card61!=0)
			{
				addcard6(card61,1);
				addcard6(card62,3);
			}
			if(card71!=0)
			{
				addcard7(card71,1);
				addcard7(card72,3);
			}
			
			
			GameObject.Find("Coins1").renderer.enabled=false;
			GameObject.Find("Coins2").renderer.enabled=false;
			GameObject.Find("Coins3").renderer.enabled=false;
			GameObject.Find("Coins4").renderer.enabled=false;
			GameObject.Find("Coins5").renderer.enabled=false;
			GameObject.Find("Coins6").renderer.enabled=false;
			GameObject.Find("Coins7").renderer.enabled=false;

			player1_lastbet=0;
			player2_lastbet=0;
			player3_lastbet=0;
			player4_lastbet=0;
			player5_lastbet=0;
			player6_lastbet=0;
			player7_lastbet=0;
			chips_value1.text=string.Empty;
			chips_value2.text=string.Empty;
			chips_value3.text=string.Empty;
			chips_value4.text=string.Empty;
			chips_value5.text=string.Empty;
			chips_value6.text=string.Empty;
			chips_value7.text=string.Empty;

			// Role codes 1, 2 and 3 place the dealer, small blind and big blind markers; the blind
			// seats also show their blind as chips. Example: with min_bet 20 the small blind seat
			// shows 10 and the big blind seat 20.
			dealer_function(dealer,1);
			dealer_function(small_blind,2);
			dealer_function(big_blind,3);
			// Writes this client's locally tracked balance, after any blind taken in
			// decide_action, into its own seat's status text.
			display_balance(balance,my_id);
			game_status.text=game_info;
			start_game=0;
			
				

		}
		// Draws the first three shared cards at x -140, -70 and 0 and depth -7, then clears last
		// bets and chip texts and tweens every seat's coin stack to the point (-8, -40) over two
		// seconds. Setting change_in_status to 10 again makes the next frame rewrite names and
		// balances and blank the last-action texts.
		if(community_cards1 == 1)
		{
			GameObject newInstance1 = Instantiate(cards, new Vector3(-140,30, -7),Quaternion.Euler(0,0,180)) as GameObject;
			store_card(newInstance1);
			set_card_texture(newInstance1,community_card1);
			GameObject newInstance2 = Instantiate(cards, new Vector3(-70,30, -7),Quaternion.Euler(0,0,180)) as GameObject;
			store_card(newInstance2);
			set_card_texture(newInstance2,community_card2);
			GameObject newInstance3 = Instantiate(cards, new Vector3(0,30, -7),Quaternion.Euler(0,0,180)) as GameObject;
			store_card(newInstance3);
			set_card_texture(newInstance3,community_card3);

			player1_lastbet=0;
			player2_lastbet=0;
			player3_lastbet=0;
			player4_lastbet=0;
			player5_lastbet=0;
			player6_lastbet=0;
			player7_lastbet=0;
			chips_value1.text=string.Empty;
			chips_value2.text=string.Empty;
			chips_value3.text=string.Empty;
			chips_value4.text=string.Empty;
			chips_value5.text=string.Empty;
			chips_value6.text=string.Empty;
			chips_value7.text=string.Empty;

			iTween.MoveTo(GameObject.Find("Coins1"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins2"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins3"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins4"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins5"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins6"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins7"),new Vector3(-8,-40,-2.5f),2f);

			game_status.text=game_info;
			community_cards1=0;
			change_in_status=10;
		
		}
		// Same as the block above for the fourth shared card, drawn at x 70.
		if(community_cards2 == 1)
		{
			GameObject newInstance = Instantiate(cards,new Vector3(70,30, -7),Quaternion.Euler(0,0,180)) as GameObject;
			store_card(newInstance);
			set_card_texture(newInstance,community_card4);
			player1_lastbet=0;
			player2_lastbet=0;
			player3_lastbet=0;
			player4_lastbet=0;
			player5_lastbet=0;
			player6_lastbet=0;
			player7_lastbet=0;
			chips_value1.text=string.Empty;
			chips_value2.text=string.Empty;
			chips_value3.text=string.Empty;
			chips_value4.text=string.Empty;
			chips_value5.text=string.Empty;
			chips_value6.text=string.Empty;
			chips_value7.text=string.Empty;

			iTween.MoveTo(GameObject.Find("Coins1"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins2"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins3"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins4"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins5"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins6"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins7"),new Vector3(-8,-40,-2.5f),2f);

			game_status.text=game_info;
			community_cards2=0;
			change_in_status=10;
		
		}
		// Same again for the fifth shared card, drawn at x 140.
		if(community_cards3 == 1)
		{
			GameObject newInstance4 = Instantiate(cards, new Vector3(140,30, -7),Quaternion.Euler(0,0,180)) as GameObject;
			store_card(newInstance4);
			set_card_texture(newInstance4,community_card5);
			player1_lastbet=0;
			player2_lastbet=0;
			player3_lastbet=0;
			player4_lastbet=0;
			player5_lastbet=0;
			player6_lastbet=0;
			player7_lastbet=0;
			chips_value1.text=string.Empty;
			chips_value2.text=string.Empty;
			chips_value3.text=string.Empty;
			chips_value4.text=string.Empty;
			chips_value5.text=string.Empty;
			chips_value6.text=string.Empty;
			chips_value7.text=string.Empty;
			
			iTween.MoveTo(GameObject.Find("Coins1"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins2"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins3"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins4"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins5"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins6"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins7"),new Vector3(-8,-40,-2.5f),2f);

			game_status.text=game_info;
			community_cards3=0;
			change_in_status=10;
		
		}

		// Showdown with one winner: pot tween and bet clearing as for a new shared card, then the
		// winner marker moves to the seat given by winner_card, the winner's name and amount are
		// shown and the two cards from the message are drawn with their faces at that seat.
		if(show_card==1)
		{
			iTween.MoveTo(GameObject.Find("Coins1"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins2"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins3"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins4"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins5"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins6"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins7"),new Vector3(-8,-40,-2.5f),2f);
			player1_lastbet=0;
			player2_lastbet=0;
			player3_lastbet=0;
			player4_lastbet=0;
			player5_lastbet=0;
			player6_lastbet=0;
			player7_lastbet=0;
			chips_value1.text=string.Empty;
			chips_value2.text=string.Empty;
			chips_value3.text=string.Empty;
			chips_value4.text=string.Empty;
			chips_value5.text=string.Empty;
			chips_value6.text=string.Empty;
			chips_value7.text=string.Empty;

			winner_plane.renderer.enabled=true;
			winner_plane.position=(winnerposition(winner_card));
			won_player_textMesh.text=won_player_name;
			won_amount_textMesh.text=won_amount;
			display_winnig_card(show_card1,show_card2,winner_card);
			show_card=0;
			change_in_status=10;
			game_status.text=game_info;
			audio.PlayOneShot(winsound.win_sound);
		}
		// Split pot: each seat whose first card is non-zero gets its two cards drawn at its seat,
		// where show_split11 belongs to seat index 0 and show_split71 to seat index 6. Only the
		// first card of each pair is cleared, since the test reads only the first.
		if(show_split==1)
		{
			if(show_split11!=0)
			{
				display_winnig_card(show_split11,show_split12,0);
				show_split11=0;
			}
			if(show_split21!=0)
			{
				display_winnig_card(show_split21,show_split22,1);
				show_split21=0;
			}
			if(show_split31!=0)
			{
				display_winnig_card(show_split31,show_split32,2);
				show_split31=0;
			}
			if(show_split41!=0)
			{
				display_winnig_card(show_split41,show_split42,3);
				show_split41=0;
			}
			if(show_split51!=0)
			{
				display_winnig_card(show_split51,show_split52,4);
				show_split51=0;
			}
			if(show_split61!=0)
			{
				display_winnig_card(show_split61,show_split62,5);
				show_split61=0;
			}
			if(show_split71!=0)
			{
				display_winnig_card(show_split71,show_split72,6);
				show_split71=0;
			}
			iTween.MoveTo(GameObject.Find("Coins1"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins2"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins3"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins4"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins5"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins6"),new Vector3(-8,-40,-2.5f),2f);
			iTween.MoveTo(GameObject.Find("Coins7"),new Vector3(-8,-40,-2.5f),2f);
			player1_lastbet=0;
			player2_lastbet=0;
			player3_lastbet=0;
			player4_lastbet=0;
			player5_lastbet=0;
			player6_lastbet=0;
			player7_lastbet=0;
			chips_value1.text=string.Empty;
			chips_value2.text=string.Empty;
			chips_value3.text=string.Empty;
			chips_value4.text=string.Empty;
			chips_value5.text=string.Empty;
			chips_value6.text=string.Empty;
			chips_value7.text=string.Empty;
			game_status.text=game_info;

			show_split=0;
		}
		// 9 means nothing new; decide_action sets the seat whose turn it is, or 10 to hide the
		// timer, and it goes back to 9 once handled. Both timer objects move to the seat's spot,
		// the plane at depth -1.5. For a seat, any running countdown is cancelled, the bar reset
		// to width 100 and LaunchProjectile1 started after one second, repeating every half
		// second.
		if(show_timer != 9)
		{
			 
				timer_slider.position=findingtimerposition(show_timer); 
				timer_plane.position=findingtimerposition(show_timer);    
				timer_plane.position=new Vector3(timer_plane.position.x,timer_plane.position.y,-1.5f);
				if(show_timer==10)
				{
					CancelInvoke("LaunchProjectile1") ;
					timer_slider.renderer.enabled=false; 
					timer_plane.renderer.enabled=false;

				}
				else
				{
				    CancelInvoke("LaunchProjectile1") ;
				   timer_slider.localScale=new Vector3(100f,18f,0.18f);
				    timer_slider.renderer.enabled=true;  
				    timer_plane.renderer.enabled=true;

                    InvokeRepeating("LaunchProjectile1", 1, 0.5f);
				}
				
		    
			show_timer=9;

		}
		
	}

	/// <summary>
	/// 1 while it is this client's turn; OnGUI then draws the bet controls. Set from the turn in
	/// each message and cleared once an action is sent, on timeout and at the end of a hand.
	/// </summary>
	public int display_buttons;
	
	public int display_status;
	
	/// <summary>
	/// Chips this client has put in during the current betting round; 0 at the start of each hand
	/// and each new shared card, set to the blind when this seat posts one.
	/// </summary>
	public int my_bet;
	
	/// <summary>
	/// Highest total for the round, from the message's "table_top"; OnGUI's call_amount is this
	/// minus my_bet.
	/// </summary>
	public int table_top_bet;
	
	/// <summary>
	/// This client's chips not yet bet, starting from c_globals.gameAmount. OnGUI and the blinds
	/// lower it locally, and the addbalance value in show_card, show_split and all_balance messages
	/// replaces it.
	/// </summary>
	public int balance;
	
	/// <summary>
	/// 1 while this client is still in the hand: set by start_game, cleared by fold, all-in or the
	/// timer running out. The pre-select toggles are offered only while it is 1.
	/// </summary>
	public int game_fold;

	/// <summary>
	/// Room id from the Seated message, sent with every Bet.
	/// </summary>
	public int my_roomid;

	/// <summary>
	/// Flags raised by the three community card messages for Update to draw the first three, the
	/// fourth and the fifth shared card; community_card1 to 5 hold the card numbers.
	/// </summary>
	public int community_cards1;
	public int community_card1;
	public int community_card2;
	public int community_card3;

    public int community_cards2;
	public int community_card4;

	public int community_cards3;
	public int community_card5;

    /// <summary>
    /// Raised by show_card; show_card1 and show_card2 are the winner's cards and winner_card the
    /// winner's seat index 0 to 6.
    /// </summary>
    public int show_card;
	
	public int show_card1;

    public int show_card2;
	
	public int winner_card;

	/// <summary>
	/// Raised by show_split; show_splitNM is card M of seat N, where seat 1 is seat index 0.
	/// </summary>
	public int show_split;
	public int show_split11;
	public int show_split12;
	public int show_split21;
	public int show_split22;
	public int show_split31;
	public int show_split32;
	public int show_split41;
	public int show_split42;
	public int show_split51;
	public int show_split52;
	public int show_split61;
	public int show_split62;
	public int show_split71;
	public int show_split72;

	/// <summary>
	/// Every card object recorded by store_card for this hand, for all seats and the shared cards,
	/// so start_game can destroy them; player1_cardarray_numb is the last filled index.
	/// </summary>
	public GameObject[] player1_cardarray;
	public int[] player1_cardno_array;
	public int player1_cardarray_numb;
	public Texture button;

	/// <summary>
	/// Card faces copied by deck into texture_array, where the index is the card number the server
	/// sends.
	/// </summary>
	public Texture texture0;
	public Texture texture1;
	public Texture texture2;
	public Texture texture3;
	public Texture texture4;
	public Texture texture5;
	public Texture texture6;
	public Texture texture7;
	public Texture texture8;
	public Texture texture9;
	public Texture texture10;
	public Texture texture11;
	public Texture texture12;
	public Texture texture13;
	public Texture texture14;
	public Texture texture15;
	public Texture texture16;
	public Texture texture17;
	public Texture texture18;
	public Texture texture19;
	public Texture texture20;
	public Texture texture21;
	public Texture texture22;
	public Texture texture23;
	public Texture texture24;
	public Texture texture25;
	public Texture texture26;
	public Texture texture27;
	public Texture texture28;
	public Texture texture29;
	public Texture texture30;
	public Texture texture31;
	public Texture texture32;
	public Texture texture33;
	public Texture texture34;
	public Texture texture35;
	public Texture texture36;
	public Texture texture37;
	public Texture texture38;
	public Texture texture39;
	public Texture texture40;
	public Texture texture41;
	public Texture texture42;
	public Texture texture43;
	public Texture texture44;
	public Texture texture45;
	public Texture texture46;
	public Texture texture47;
	public Texture texture48;
	public Texture texture49;
	public Texture texture50;
	public Texture texture51;
	public Texture texture52;

    public int joined_game;
	
	public int played_once;

	public int roll_no;
	/// <summary>
	/// 1 from a successful connect until Update has sent the Join_request.
	/// </summary>
	public int connected;

	/// <summary>
	/// Raised by the start_game message for Update. card1 and card2 are the cards of seat index 0,
	/// card21 and card22 of index 1, up to card71 and card72 of index 6; a first card of 0 means no
	/// cards for that seat.
	/// </summary>
	public int start_game;
	public int card1;
	public int card2;

	public int card21;
	public int card22;

	public int card31;
	public int card32;

	public int card41;
	public int card42;

	public int card51;
	public int card52;

	public int card61;
	public int card62;

	public int card71;
	public int card72;

	public Vector3 value1;
	public Vector3 value2;
	public Vector3 value3;
	public Vector3 value4;
	public Vector3 value5;

	/// <summary>
	/// Per-seat texts for seats 1 to 7: the name here, then the balance, the chips bet in this
	/// round and the last action.
	/// </summary>
	public TextMesh textMesh_name1;
	public TextMesh textMesh_name2;
	public TextMesh textMesh_name3;
	public TextMesh textMesh_name4;
	public TextMesh textMesh_name5;
	public TextMesh textMesh_name6;
	public TextMesh textMesh_name7;

	public TextMesh textMesh_status1;
	public TextMesh textMesh_status2;
	public TextMesh textMesh_status3;
	public TextMesh textMesh_status4;
	public TextMesh textMesh_status5;
	public TextMesh textMesh_status6;
	public TextMesh textMesh_status7;

	public TextMesh chips_value1;
	public TextMesh chips_value2;
	public TextMesh chips_value3;
	public TextMesh chips_value4;
	public TextMesh chips_value5;
	public TextMesh chips_value6;
	public TextMesh chips_value7;

	public TextMesh lastaction_status1;
	public TextMesh lastaction_status2;
	public TextMesh lastaction_status3;
	public TextMesh lastaction_status4;
	public TextMesh lastaction_status5;
	public TextMesh lastaction_status6;
	public TextMesh lastaction_status7;

	/// <summary>
	/// Last bet of each seat from turn_change; cleared together with the chip texts at each new
	/// hand, shared card and showdown.
	/// </summary>
	public int player1_lastbet;
	public int player2_lastbet;
	public int player3_lastbet;
	public int player4_lastbet;
	public int player5_lastbet;
	public int player6_lastbet;
	public int player7_lastbet;



	public TextMesh game_status;
	public TextMesh won_player_textMesh;
	public TextMesh won_amount_textMesh;

	/// <summary>
	/// Set by decide_action and cleared by Update after the texts are rewritten; 0 means no rewrite
	/// is pending.
	/// </summary>
	public int change_in_status;

	public int winner_decider_numb;

	public Texture HitTexture;
	public Texture StandTexture;
	public Texture DoubleTexture;

	public int x;

	/// <summary>
	/// The countdown bar and its backing plane, moved to the acting seat by Update and shrunk by
	/// LaunchProjectile1.
	/// </summary>
	public Transform timer_slider;
    public Transform timer_plane;
	

	public Transform winner_plane;

	public int disconnecting;

    /// <summary>
    /// Per-seat flags raised by turn_change and cleared by Update after the chip stack is shown.
    /// </summary>
    public int display_coin1;
    public int display_coin2;
    public int display_coin3;
    public int display_coin4;
    public int display_coin5;
    public int display_coin6;
    public int display_coin7;

	public int hide_coin1;
    public int hide_coin2;
    public int hide_coin3;
    public int hide_coin4;
    public int hide_coin5;
    public int hide_coin6;
    public int hide_coin7;

    /// <summary>
    /// Markers moved to a seat by dealer_function.
    /// </summary>
    public Transform dealer_icon;
    public Transform smallblind_icon;
    public Transform bigblind_icon;

	/// <summary>
	/// Text shown in game_status: the "total_bet" value during a hand, the win combination after a
	/// showdown, or "Game Over".
	/// </summary>
	public string game_info = string.Empty;

    /// <summary>
    /// Names, server-sent balances and image URLs for seats 1 to 7, that is seat index 0 to 6.
    /// </summary>
    public string player1_name = string.Empty;
    public string player2_name = string.Empty;
    public string player3_name = string.Empty;
    public string player4_name = string.Empty;
    public string player5_name = string.Empty;
    public string player6_name = string.Empty;
    public string player7_name = string.Empty;

    /// <summary>
    /// Last action of each seat, copied from last_status in turn_change.
    /// </summary>
    public string player1_status = string.Empty;
    public string player2_status = string.Empty;
    public string player3_status = string.Empty;
    public string player4_status = string.Empty;
    public string player5_status = string.Empty;
    public string player6_status = string.Empty;
    public string player7_status = string.Empty;

    public string player1_balance = string.Empty;
    public string player2_balance = string.Empty;
    public string player3_balance = string.Empty;
    public string player4_balance = string.Empty;
    public string player5_balance = string.Empty;
    public string player6_balance = string.Empty;
    public string player7_balance = string.Empty;

    public string player1_image = string.Empty;
    public string player2_image = string.Empty;
    public string player3_image = string.Empty;
    public string player4_image = string.Empty;
    public string player5_image = string.Empty;
    public string player6_image = string.Empty;
    public string player7_image = string.Empty;


	/// <summary>
	/// Winner name and the text "Wins: " plus the amount, shown by the show_card block.
	/// </summary>
	public string won_player_name = string.Empty;
	public string won_amount = string.Empty;


	/// <summary>
	/// Blind size and bet floor: the small blind is min_bet/2 (10 with 20), the big blind min_bet,
	/// the Bet button needs a balance above min_bet, and a balance below min_bet after a hand
	/// raises reset.
	/// </summary>
	public int min_bet=20;
	
	public int seconds=15;
	/// <summary>
	/// The slider value, the total bet chosen for Raise and Bet; OnGUI cuts it to a whole number on
	/// each pass.
	/// </summary>
	public float repairOmeter;
	/// <summary>
	/// Lowest slider value, set with repairOmeter when a turn starts: twice table_top_bet, or
	/// min_bet when that is 0.
	/// </summary>
	public float slider_min;

	/// <summary>
	/// 9 means the timer needs no change; see the show_timer block in Update.
	/// </summary>
	public int show_timer=9;

	/// <summary>
	/// Actions chosen ahead of this client's turn. When display_buttons becomes 1, OnGUI sends the
	/// chosen one at once without a button click. They are cleared at each new hand, shared card
	/// and showdown.
	/// </summary>
	bool toggle_fold;
	bool toggle_call;
	bool toggle_check;

	public GUIStyle myButtonStyle;

	/// <summary>
	/// 1 shows the fold, check or call pre-select toggle.
	/// </summary>
	public int display_check_fold=1;
	public int display_check_check=1;

	public int display_check_call=1;

	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event; display_buttons is cleared
	/// as soon as an action is sent, so each turn sends one action. The pre-select toggles come
	/// first, then the turn controls, then the error messages.
	/// </summary>
	void OnGUI()
	{
		if(display_check_fold==1)
		{
			// The toggle's new state is stored and tested in one step; turning one toggle on turns
			// the other two off, so at most one is set from here.
			if(toggle_fold=GUI.Toggle(new Rect((Screen.width/2)-140,Screen.height-30,70,50),toggle_fold,"FOLD"))
			{
				toggle_call=false;
				toggle_check=false;
			}
		}

		if(display_check_call==1)
		{
			if(toggle_call=GUI.Toggle(new Rect((Screen.width/2)+60,Screen.height-30,70,50),toggle_call,"CAll"))
			{
				toggle_fold=false;
				toggle_check=false;
			}
		}

		if(display_check_check==1)
		{
			if(toggle_check=GUI.Toggle(new Rect((Screen.width/2)-40,Screen.height-30,70,50),toggle_check,"CHECK"))
			{
				toggle_fold=false;
				toggle_call=false;
			}
		}
		
		// Turn controls, shown only while display_buttons is 1. call_amount picks the set: call
		// with raise or all-in when the balance covers more than the call, only all-in when it
		// does not, and check with bet or all-in when nothing is owed.
		if(display_buttons==1)
		{
	//Spinner code
		float max_bet=balance;
			// The slider appears only while its minimum is below the balance; otherwise
			// repairOmeter keeps the value set when the turn started.
			if(slider_min<max_bet)
			{
			repairOmeter = GUI.HorizontalSlider(new Rect(Screen.width/2+60, Screen.height-70, 100, 30),
			    repairOmeter, slider_min, max_bet);
				// Cut to whole chips so the label and the bet sent are integers.
				repairOmeter=(int)repairOmeter;
				GUI.Label(new Rect(Screen.width/2+60, Screen.height-100, 100,20), repairOmeter.ToString());

			}
		
	//Spinner code End
	
	 int call_amount = table_top_bet - my_bet;
	 // call_amount is the amount still owed to match the table top. Example: table top 60, my_bet
	 // 20, so call_amount is 40.
	 if(call_amount > 0 && balance > call_amount)
	 {
	 
	  // A pre-selected call is sent on the first pass of the turn without a click; it is reached
	  // only when call_amount is positive and the balance is larger than it.
	  if(toggle_call)
	 {
	 
	 // The old contribution is returned and the full new total is charged. Example: balance 500,
	 // my_bet 20, call_amount 40 gives balance 520, then my_bet 60, then balance 460.
	 balance=balance+my_bet;
	 my_bet=my_bet+call_amount;
	 balance=balance-my_bet;
	 display_buttons=0;
	 
	 Level Item = new Level();
	 Item.Action="Bet";
	 	if(balance==0)
	 {
	 	Item.Betstatus="All_in";
	 	game_fold=0;
	 }
	 else
	 {
	 Item.Betstatus="Call";	 
	 }
	 Item.Player_id=my_id;
	   		Item.Room_id=my_roomid;
	   		Item.my_bet=my_bet;
					Item.Total_value=balance;
			    string jsonString = JsonWriter.Serialize(Item);
			    Sendtoserver(jsonString);
				display_balance(balance,my_id);
	 

	 }

	 
	 
	 else if(GUI.Button(new Rect(Screen.width/2-40,Screen.height-50,90,50),"Call:"+call_amount.ToString(),myButtonStyle))
	 {
	
	 // Same as the pre-selected call, from the button labelled with call_amount.
	 balance=balance+my_bet;
	 my_bet=my_bet+call_amount;
	 balance=balance-my_bet;
	 display_buttons=0;
	 
	 Level Item = new Level();
	 Item.Action="Bet";
	 	if(balance==0)
	 {
	 	Item.Betstatus="All_in";
	 	game_fold=0;
	 }
	 else
	 {
	 Item.Betstatus="Call";	 
	 }
	 Item.Player_id=my_id;
	   		Item.Room_id=my_roomid;
	   		Item.my_bet=my_bet;
					Item.Total_value=balance;
			    string jsonString = JsonWriter.Serialize(Item);
			    Sendtoserver(jsonString);
				display_balance(balance,my_id);
	 

	 }
	 
	       // Raise is offered only when the balance is at least twice the table top, else an All
	       // In button takes its place. Example: a table top of 60 needs a balance of 120 or more.
	       if(table_top_bet*2<=balance)
	       {
	      if(GUI.Button(new Rect(Screen.width/2+60,Screen.height-50,90,50),"Raise",myButtonStyle))
	     {
	          // The slider value is the new total: the chips already in are given back first.
	          balance=balance+my_bet;
	          // Example: balance 460, my_bet 60, slider 150 give balance 520, then my_bet 150,
	          // then balance 370, sent as a Raise.
	          my_bet=(int)repairOmeter; 
	          balance=balance-my_bet;
	          display_buttons = 0;
	             Level Item = new Level();
	        Item.Action="Bet";
	        	if(balance==0)
	 {
	 	Item.Betstatus="All_in";
	 	game_fold=0;
	 }
	 else
	 {
	 Item.Betstatus="Raise";
	 }
	 Item.Player_id=my_id;
			 		Item.Room_id=my_roomid;
			 		Item.my_bet=my_bet;
					Item.Total_value=balance;

			       string jsonString = JsonWriter.Serialize(Item);
			       Sendtoserver(jsonString);
	    		display_balance(balance,my_id);

	     }
	   }
					
			else if(GUI.Button(new Rect(Screen.width/2+60,Screen.height-50,90,50),"All Inn",myButtonStyle))
	     {
	     // All in adds the whole balance to my_bet and sends status All_in. Example: my_bet 20 and
	     // balance 100 give my_bet 120 and balance 0. Clearing game_fold stops the toggles from
	     // being offered for the rest of the hand.
	     my_bet=my_bet+balance; 


	     balance=0; 
	     game_fold=0;
	     display_buttons = 0;
	     	    Level Item = new Level();
				Item.Action="Bet";
				Item.Betstatus="All_in";
				Item.Player_id=my_id;
				Item.Room_id=my_roomid;
				Item.my_bet=my_bet;
				Item.Total_value=balance;
			    string jsonString = JsonWriter.Serialize(Item);
			    Sendtoserver(jsonString);
				display_balance(balance,my_id);
	     }
	
	}
	
	else if(call_amount>0 && balance <= call_amount)
	{
		// When the balance does not exceed the amount owed, going all in is the only bet offered;
		// Fold below is still drawn.
		if(GUI.Button(new Rect(Screen.width/2-40,Screen.height-50,90,50),"All Inn",myButtonStyle))
	     {
	     my_bet=my_bet+balance; 

	     balance=0; 
	     game_fold=0;
	     display_buttons = 0;
	     	    Level Item = new Level();
				Item.Action="Bet";
				Item.Betstatus="All_in";
				Item.Player_id=my_id;
				Item.Room_id=my_roomid;
				Item.my_bet=my_bet;
				Item.Total_value=balance;
			    string jsonString = JsonWriter.Serialize(Item);
			    Sendtoserver(jsonString);
				display_balance(balance,my_id);
	     }
	}
	 else if (call_amount == 0)
	 {
	// Nothing is owed, so a check sends my_bet and balance unchanged; a pre-selected check is sent
	// without a click.
	if(toggle_check)
	 {
		display_buttons = 0;
		Level Item = new Level();
        Item.Action="Bet";
        Item.Betstatus="check";
		Item.Player_id=my_id;
		Item.Room_id=my_roomid;
		Item.my_bet=my_bet;
		Item.Total_value=balance;
        string jsonString = JsonWriter.Serialize(Item);
        Sendtoserver(jsonString);
		display_balance(balance,my_id);

	 }
	 else if(GUI.Button(new Rect(Screen.width/2-40,Screen.height-50,90,50),"check",myButtonStyle))
	     {
		display_buttons = 0;
		Level Item = new Level();
        Item.Action="Bet";
        Item.Betstatus="check";
		Item.Player_id=my_id;
		Item.Room_id=my_roomid;
		Item.my_bet=my_bet;
		Item.Total_value=balance;
        string jsonString = JsonWriter.Serialize(Item);
        Sendtoserver(jsonString);
		display_balance(balance,my_id);
	     }
	     
	     // Bet needs a balance above min_bet; otherwise All In is offered in its place. Example:
	     // with min_bet 20, a balance of exactly 20 gets All In.
	     if(balance>min_bet)
	     {
	if(GUI.Button(new Rect(Screen.width/2+60,Screen.height-50,90,50),"Bet",myButtonStyle))
	     {
	     // As with Raise, the slider value becomes the new total. Example: balance 300, my_bet 0
	     // and slider 20 leave balance 280 and my_bet 20.
	     balance=balance+my_bet;
	     my_bet=(int)repairOmeter; 
	     balance=balance-my_bet;
	     display_buttons = 0;
	     Level Item = new Level();
        Item.Action="Bet";
	     	if(balance==0)
	 {
	 	Item.Betstatus="All_in";
	 	game_fold=0;
	 }
	 else
	 {
        Item.Betstatus="Bet";
	 }
		Item.Player_id=my_id;
		Item.Room_id=my_roomid;
		Item.my_bet=my_bet;
		Item.Total_value=balance;
        string jsonString = JsonWriter.Serialize(Item);
        Sendtoserver(jsonString);
		display_balance(balance,my_id);
				
		}
       }
      else if(GUI.Button(new Rect(Screen.width/2+60,Screen.height-50,90,50),"All Inn",myButtonStyle))
	     {
	     my_bet=my_bet+balance; 
	     balance=0;
	     game_fold=0;
	     display_buttons = 0; 
	     Level Item = new Level();
        Item.Action="Bet";
        Item.Betstatus="All_in";
		Item.Player_id=my_id;
		Item.Room_id=my_roomid;
		Item.my_bet=my_bet;
		Item.Total_value=balance;
        string jsonString = JsonWriter.Serialize(Item);
        Sendtoserver(jsonString);
		display_balance(balance,my_id);
	     }
	 }

		// Fold is drawn with every set of turn controls. It sends my_bet and balance as they are
		// and clears game_fold so no more toggles are offered this hand; a pre-selected fold is
		// sent without a click.
		if(toggle_fold)
		{
		     game_fold=0;
		     display_buttons = 0; 
		      Level Item = new Level();
				Item.Action="Bet";
				Item.Betstatus="fold";
				Item.Player_id=my_id;
				Item.Room_id=my_roomid;
				Item.my_bet=my_bet;
				Item.Total_value=balance;
			    string jsonString = JsonWriter.Serialize(Item);
			    Sendtoserver(jsonString);

		}
	     else if(GUI.Button(new Rect(Screen.width/2-140,Screen.height-50,90,50),"Fold",myButtonStyle))
	     {
	     game_fold=0;
	     display_buttons = 0; 
	      Level Item = new Level();
			Item.Action="Bet";
			Item.Betstatus="fold";
			Item.Player_id=my_id;
			Item.Room_id=my_roomid;
			Item.my_bet=my_bet;
			Item.Total_value=balance;
		    string jsonString = JsonWriter.Serialize(Item);
		    Sendtoserver(jsonString);
	     }
	 }

		// reset shows insufficientBalance and hides the three g_data texts; the network error test
		// comes after it and so wins when both are set. Both run on every OnGUI pass.
		if(reset == 1)
		{
		g_data1.renderer.enabled = false;
		g_data2.renderer.enabled = false;
		g_data3.renderer.enabled = false;
		insufficientBalance.renderer.enabled = true;
		NetworkErrorObj.renderer.enabled = false;
		}
		if(isGameNetWorkError)
		{
		g_data1.renderer.enabled = false;
		g_data2.renderer.enabled = false;
		g_data3.renderer.enabled = false;
		insufficientBalance.renderer.enabled = false;
		NetworkErrorObj.renderer.enabled = true;
		}
	}


	/// <summary>
	/// Runs on a thread-pool thread for the whole session. It only hands each received message to
	/// decide_action, which sets fields; Update and OnGUI apply them on the main thread.
	/// </summary>
	public void getMessage(object stateInfo)
    {
		// The messages come without delimiter, so what is read is kept until it holds a whole JSON
		// object (braces inside strings do not count), and the rest waits for the next read. The
		// decoder keeps a character that is split between two reads.
		Decoder decoder = Encoding.UTF8.GetDecoder();
		// Text received but not yet handed on; it starts with the unfinished object left from the
		// last read.
		string returndata = string.Empty;
		while(true)
		{
			// A fresh buffer of the socket's receive buffer size is made for each read.
			Byte[] inStream = new Byte[tcpClient.ReceiveBufferSize];
			// Read blocks until data arrives. A return of 0 means the server closed the stream,
			// and the loop then ends for good with no reconnect. Closing the stream (disconnectServer,
			// OnApplicationQuit) ends a waiting Read with an exception, which ends the loop too.
			int bytesRead = 0;
			try
			{
				bytesRead = serverStream.Read(inStream, 0,tcpClient.ReceiveBufferSize);
			}
			catch(Exception)
			{
			}
			if(bytesRead <= 0)
			{
				break;
			}
			char[] chars = new char[decoder.GetCharCount(inStream, 0, bytesRead)];
			decoder.GetChars(inStream, 0, bytesRead, chars, 0);
			returndata += new string(chars);
			// The scan starts at depth 0 from the beginning of the kept text on each read.
			// Example: a read giving {"a":1}{"b" hands {"a":1} to decide_action and keeps {"b" for
			// the next read.
			int depth = 0;
			int start = 0;
			bool inString = false;
			for(int i = 0; i < returndata.Length; i++)
			{
				char c = returndata[i];
				if(inString)
				{
					if(c == '\\')
					{
						// A backslash inside a string skips the next character, so an escaped
						// quote does not end the string.
						i++;
					}
					else if(c == '"')
					{
						inString = false;
					}
				}
				else if(c == '"')
				{
					inString = true;
				}
				else if(c == '{')
				{
					depth++;
				}
				else if(c == '}' && --depth == 0)
				{
					// decide_action runs here on this thread, once per complete object and in the
					// order received; any text between objects becomes the start of the next
					// substring.
					decide_action(returndata.Substring(start, i + 1 - start));
					start = i + 1;
				}
			}
			// Only the text after the last complete object is kept; with no complete object the
			// whole text is kept.
			returndata = returndata.Substring(start);
		}
    }
	


	/// <summary>
	/// Writes one serialized message with no delimiter or length prefix; it is called from Update
	/// and OnGUI on the main thread. Encoding.ASCII turns each non-ASCII character, for example in
	/// a player name, into a question mark. An exception from a closed or failed connection goes up
	/// to the caller.
	/// </summary>
	public void Sendtoserver(string jsonString)
	{
		
		
		
		
		serverStream=tcpClient.GetStream();
		byte[] outStream1 = System.Text.Encoding.ASCII.GetBytes(jsonString);
		serverStream.Write(outStream1, 0,outStream1.Length);
		serverStream.Flush();
	}

	
	/// <summary>
	/// Handles one message on the reader thread. The kind comes from the "messsage" key as spelled
	/// there; unknown kinds do nothing. Handlers store values and raise flags such as seated_value,
	/// start_game or show_timer and touch no scene object. Seat numbers inside messages (your_id,
	/// last_player, turn, dealer, disconnect_id, the addbalance suffix) run 0 to 6, while the
	/// player1 to player7 keys and the seat fields run 1 to 7.
	/// </summary>
	public void decide_action(string returndata)
	{
	
  	JSONObject Item=JSONObject.Parse(returndata);
	switch(Item.GetString("messsage"))
  	{
  	case "connected":
  	
  	break;
  	// Reply to the Join_request: sets this client's seat and room, copies name, balance and image
  	// for each occupied seat plus the seat flags, and raises seated_value for the full seat
  	// refresh; connected_to_room turns on the lost-connection check in Update.
  	case "Seated":
  	
  	// GetNumber returns a double, and Convert.ToInt32 rounds it to the nearest whole number.
  	my_id=Convert.ToInt32(Item.GetNumber("your_id"));
	my_roomid=Convert.ToInt32(Item.GetNumber("your_room_id"));
  	if(Convert.ToInt32(Item.GetNumber("player1"))==1)
  	{
	  	player1_name=Item.GetString("player_name_1");
	  	player1_balance=Item.GetString("player_balance_1");
		player1_image=Item.GetString("player_image_1");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player2"))==1)
  	{
	  	player2_name=Item.GetString("player_name_2");
	  	player2_balance=Item.GetString("player_balance_2");
		player2_image=Item.GetString("player_image_2");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player3"))==1)
  	{
	  	player3_name=Item.GetString("player_name_3");
	  	player3_balance=Item.GetString("player_balance_3");
		player3_image=Item.GetString("player_image_3");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player4"))==1)
  	{
	  	player4_name=Item.GetString("player_name_4");
	  	player4_balance=Item.GetString("player_balance_4");
		player4_image=Item.GetString("player_image_4");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player5"))==1)
  	{
	  	player5_name=Item.GetString("player_name_5");
	  	player5_balance=Item.GetString("player_balance_5");
		player5_image=Item.GetString("player_image_5");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player6"))==1)
  	{
	  	player6_name=Item.GetString("player_name_6");
	  	player6_balance=Item.GetString("player_balance_6");
		player6_image=Item.GetString("player_image_6");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player7"))==1)
  	{
	  	player7_name=Item.GetString("player_name_7");
	  	player7_balance=Item.GetString("player_balance_7");
		player7_image=Item.GetString("player_image_7");
  	}
  	Players_list[1]=Convert.ToInt32(Item.GetNumber("player1"));
	Players_list[2]=Convert.ToInt32(Item.GetNumber("player2"));
	Players_list[3]=Convert.ToInt32(Item.GetNumber("player3"));
	Players_list[4]=Convert.ToInt32(Item.GetNumber("player4"));
	Players_list[5]=Convert.ToInt32(Item.GetNumber("player5"));
	Players_list[6]=Convert.ToInt32(Item.GetNumber("player6"));
	Players_list[7]=Convert.ToInt32(Item.GetNumber("player7"));
		seated_value=1;
		connected_to_room=1;
		change_in_status=9;

  	break;
  	// Seat list update: the same copying as Seated, but it raises Players_count, so Update only
  	// shows or hides avatars.
  	case "Players_list":
  	
  	
  	Players_list[1]=Convert.ToInt32(Item.GetNumber("player1"));
	Players_list[2]=Convert.ToInt32(Item.GetNumber("player2"));
	Players_list[3]=Convert.ToInt32(Item.GetNumber("player3"));
	Players_list[4]=Convert.ToInt32(Item.GetNumber("player4"));
	Players_list[5]=Convert.ToInt32(Item.GetNumber("player5"));
	Players_list[6]=Convert.ToInt32(Item.GetNumber("player6"));
	Players_list[7]=Convert.ToInt32(Item.GetNumber("player7"));
  	if(Convert.ToInt32(Item.GetNumber("player1"))==1)
  	{
	  	player1_name=Item.GetString("player_name_1");
	  	player1_balance=Item.GetString("player_balance_1");
		player1_image=Item.GetString("player_image_1");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player2"))==1)
  	{
	  	player2_name=Item.GetString("player_name_2");
	  	player2_balance=Item.GetString("player_balance_2");
		player2_image=Item.GetString("player_image_2");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player3"))==1)
  	{
	  	player3_name=Item.GetString("player_name_3");
	  	player3_balance=Item.GetString("player_balance_3");
		player3_image=Item.GetString("player_image_3");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player4"))==1)
  	{
	  	player4_name=Item.GetString("player_name_4");
	  	player4_balance=Item.GetString("player_balance_4");
		player4_image=Item.GetString("player_image_4");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player5"))==1)
  	{
	  	player5_name=Item.GetString("player_name_5");
	  	player5_balance=Item.GetString("player_balance_5");
		player5_image=Item.GetString("player_image_5");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player6"))==1)
  	{
	  	player6_name=Item.GetString("player_name_6");
	  	player6_balance=Item.GetString("player_balance_6");
		player6_image=Item.GetString("player_image_6");
  	}
  	if(Convert.ToInt32(Item.GetNumber("player7"))==1)
  	{
	  	player7_name=Item.GetString("player_name_7");
	  	player7_balance=Item.GetString("player_balance_7");
		player7_image=Item.GetString("player_image_7");
  	}
		
		
		Players_count=1;
		change_in_status=9;

  	break;
  	// New hand: bets reset, the dealt cards of all seven seats and the dealer and blind seats
  	// stored, and the pre-select toggles cleared and hidden.
  	case "start_game":
	game_fold=1;
	my_bet=0;
	table_top_bet=0;
	card1=Convert.ToInt32(Item.GetNumber("card_numb1"));
	card2=Convert.ToInt32(Item.GetNumber("card_numb2"));
	card21=Convert.ToInt32(Item.GetNumber("card_numb21"));
	card22=Convert.ToInt32(Item.GetNumber("card_numb22"));
	card31=Convert.ToInt32(Item.GetNumber("card_numb31"));
	card32=Convert.ToInt32(Item.GetNumber("card_numb32"));
	card41=Convert.ToInt32(Item.GetNumber("card_numb41"));
	card42=Convert.ToInt32(Item.GetNumber("card_numb42"));
	card51=Convert.ToInt32(Item.GetNumber("card_numb51"));
	card52=Convert.ToInt32(Item.GetNumber("card_numb52"));
	card61=Convert.ToInt32(Item.GetNumber("card_numb61"));
	card62=Convert.ToInt32(Item.GetNumber("card_numb62"));
	card71=Convert.ToInt32(Item.GetNumber("card_numb71"));
	card72=Convert.ToInt32(Item.GetNumber("card_numb72"));
	game_info=Item.GetString("total_bet");

	dealer=Convert.ToInt32(Item.GetNumber("dealer"));
	small_blind=Convert.ToInt32(Item.GetNumber("small_blind"));
	big_blind=Convert.ToInt32(Item.GetNumber("big_blind"));

	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	
	display_check_fold=0;
	display_check_check=0;
	display_check_call=0;
	
	// The blinds are taken from the local balance here. Example: min_bet 20 and balance 500 give
	// my_bet 20 and balance 480 for the big blind, or 10 and 490 for the small blind.
	if(small_blind==my_id)
	{
	my_bet=min_bet/2;
	balance=balance-my_bet;
	}
	if(big_blind==my_id)
	{
	my_bet=min_bet;
	balance=balance-my_bet;
	}
	// The table top from the message replaces the 0 set above before the turn logic reads it.
	table_top_bet=Convert.ToInt32(Item.GetNumber("table_top"));
	// On this client's turn the slider starts at twice the table top, or at min_bet when that is
	// 0; a table top of 20 gives 40. Otherwise fold and call toggles are offered, since game_fold
	// was just set, and the check toggle stays hidden.
	if(Convert.ToInt32(Item.GetNumber("turn"))==my_id)
	{
		repairOmeter=table_top_bet*2;
		if(repairOmeter==0)
		{
		repairOmeter=min_bet;
		}
		slider_min=repairOmeter;
		display_buttons=1;
		
	}
	else
	{
		display_buttons=0;
		if( game_fold==1)
		{
			display_check_fold=1;
			display_check_call=1;
		}
		
	}
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");
	
	start_game=1;
	change_in_status=10;
	// The turn seat goes to show_timer so Update moves and starts the countdown there.
	show_timer=Convert.ToInt32(Item.GetNumber("turn"));

  	break;
  	// One player acted: that seat's balance, status and last bet are stored, and the turn passes
  	// on.
  	case "turn_change":
	table_top_bet=Convert.ToInt32(Item.GetNumber("table_top"));
	int last_player= Convert.ToInt32(Item.GetNumber("last_player"));
		string last_status= Item.GetString("last_status");
		// resetNames is raised when any seat is occupied, so Update rewrites the names.
		if(Players_list[1] !=0)
		{
		c_globals.resetNames = true;
		}
		
	if(Players_list[2] !=0)
		{
		c_globals.resetNames = true;
		}
	if(Players_list[3] !=0)
		{
		c_globals.resetNames = true;
		}
	if(Players_list[4] !=0)
		{
		c_globals.resetNames = true;
		}
	if(Players_list[5] !=0)
		{
		c_globals.resetNames = true;
		}
	if(Players_list[6] !=0)
		{
		c_globals.resetNames = true;
		}
	if(Players_list[7] !=0)
		{
		c_globals.resetNames = true;
		}
		// last_player 0 to 6 picks seat fields 1 to 7 and a change_in_status of the same number.
		// Example: last_player 4 with last_betvalue 80 and a status other than fold or check sets
		// player5_lastbet 80, display_coin5 1 and change_in_status 5.
		switch(last_player)
		{
			
		case 0:
		// Fold and check put no chips in, so no coin stack is shown for them.
		if(last_status != "fold" && last_status !="check")
		{
		display_coin1=1;
		}
		player1_balance=Item.GetString("last_balance");
		player1_status=last_status;
		player1_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=1;
		
		break;
		
		case 1:
		if(last_status != "fold" && last_status !="check")
		{
		display_coin2=1;
		}
		player2_balance=Item.GetString("last_balance");
		player2_status=last_status;
		player2_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=2;
		
		
		break;
		
		case 2:
		if(last_status != "fold" && last_status !="check")
		{
		display_coin3=1;
		}
		player3_balance=Item.GetString("last_balance");
		player3_status=last_status;
		player3_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=3;
		
		
		break;
		
		case 3:
		if(last_status != "fold" && last_status !="check")
		{
		display_coin4=1;
		}
		player4_balance=Item.GetString("last_balance");
		player4_status=last_status;
		player4_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=4;
		
		
		break;
		
		case 4:
		if(last_status != "fold" && last_status !="check")
		{
		display_coin5=1;
		}
		player5_balance=Item.GetString("last_balance");
		player5_status=last_status;
		player5_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=5;
		
		
		break;
		
		case 5:
		if(last_status != "fold" && last_status !="check")
		{
		display_coin6=1;
		}
		player6_balance=Item.GetString("last_balance");
		player6_status=last_status;
		player6_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=6;
		
		
		break;
		
		case 6:
		if(last_status != "fold" && last_status !="check")
		{
		display_coin7=1;
		}
		player7_balance=Item.GetString("last_balance");
		player7_status=last_status;
		player7_lastbet=Convert.ToInt32(Item.GetNumber("last_betvalue"));
		change_in_status=7;
		
		
		break;
		}
	
	// On this client's turn the toggles are hidden and the slider set as at the start of a hand.
	if(Convert.ToInt32(Item.GetNumber("turn"))==my_id)
	{
		display_check_fold=0;
		display_check_check=0;
		display_check_call=0;
		
		repairOmeter=table_top_bet*2;
		if(repairOmeter==0)
		{
		repairOmeter=min_bet;
		}
		slider_min=repairOmeter;
		display_buttons=1;
		
	     
	}
	else
	{
		display_buttons=0;
		if( game_fold==1)
		{
			display_check_fold=1;
			// Here the check toggle can only be hidden, when this client's bet differs from the
			// table top; the community card handlers show it when both are level.
			if(table_top_bet!=my_bet)
			{
				toggle_check=false;
				display_check_check=0;
			}
			// The call toggle stays only while my_bet plus balance reaches the table top. Example:
			// my_bet 20 and balance 30 against a table top of 60 give 50, so the toggle is hidden
			// and cleared.
			if(table_top_bet<=(my_bet+balance))
			{
				
				display_check_call=1;
			}
			else
			{
				toggle_call=false;
				display_check_call=0;
			}	
		}
		
	}
	game_info=Item.GetString("total_bet");
	display_status=1;
	show_timer=Convert.ToInt32(Item.GetNumber("turn"));
  	break;
  	// First three shared cards open a new betting round: the toggles are cleared and my_bet and
  	// table_top_bet set to 0 before the turn is checked.
  	case "community_cards1":
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	community_card1=Convert.ToInt32(Item.GetNumber("community_card1"));
	community_card2=Convert.ToInt32(Item.GetNumber("community_card2"));
	community_card3=Convert.ToInt32(Item.GetNumber("community_card3"));
	my_bet=0;
	table_top_bet=0;
	// On this client's turn the slider starts at min_bet, since table_top_bet is now 0.
	if(Item.GetNumber("turn")==my_id)
	{
		display_check_fold=0;
		display_check_check=0;
		display_check_call=0;
		
		repairOmeter=min_bet;
		if(repairOmeter==0)
		{
		repairOmeter=min_bet;
		}
		slider_min=repairOmeter;
		display_buttons=1;
		
		
	}
	else
	{
		display_buttons=0;
		// A turn of 10, the value Update also uses to hide the timer, offers no toggles.
		if(game_fold==1 && Convert.ToInt32(Item.GetNumber("turn"))!=10)
		{
			display_check_fold=1;
			// Both bets were just set to 0, so this branch shows the check toggle.
			if(table_top_bet==my_bet)
			{
				display_check_check=1;
			}
			else
			{
				toggle_check=false;
				display_check_check=0;
			}
			if(table_top_bet<=(my_bet+balance))
			{
				
				display_check_call=1;
			}
			else
			{
				toggle_call=false;
				display_check_call=0;
			}	
		}
		
	}
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");
	game_info=Item.GetString("total_bet");
	community_cards1=1;
	change_in_status=10;
	show_timer=Convert.ToInt32(Item.GetNumber("turn"));
  	break;
  	// Fourth shared card, with the same round reset and toggle logic as community_cards1.
  	case "community_cards2":
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	community_card4=Convert.ToInt32(Item.GetNumber("community_card4"));
	my_bet=0;
	table_top_bet=0;
	if(Item.GetNumber("turn")==my_id)
	{
		display_check_fold=0;
		display_check_check=0;
		display_check_call=0;
		repairOmeter=min_bet;
		if(repairOmeter==0)
		{
		repairOmeter=min_bet;
		}
		slider_min=repairOmeter;
		display_buttons=1;
		
	}
	else
	{
		display_buttons=0;
		if( game_fold==1 && Convert.ToInt32(Item.GetNumber("turn"))!=10)
		{
			display_check_fold=1;
			if(table_top_bet==my_bet)
			{
				display_check_check=1;
			}
			else
			{
				toggle_check=false;
				display_check_check=0;
			}
			if(table_top_bet<=(my_bet+balance))
			{
				
				display_check_call=1;
			}
			else
			{
				toggle_call=false;
				display_check_call=0;
			}		
			
		}
		
	}
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");
	game_info=Item.GetString("total_bet");
	community_cards2=1;
	change_in_status=10;
	show_timer=Convert.ToInt32(Item.GetNumber("turn"));
  	break;
  	// Fifth shared card, handled the same way again.
  	case "community_cards3":
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	community_card5=Convert.ToInt32(Item.GetNumber("community_card5"));
	my_bet=0;
	table_top_bet=0;
	if(Convert.ToInt32(Item.GetNumber("turn"))==my_id)
	{
		display_check_fold=0;
		display_check_check=0;
		display_check_call=0;
		
		repairOmeter=min_bet;
		if(repairOmeter==0)
		{
		repairOmeter=min_bet;
		}
		slider_min=repairOmeter;
		display_buttons=1;
		
	}
	else
	{
		display_buttons=0;
		if( game_fold==1 && Convert.ToInt32(Item.GetNumber("turn"))!=10)
		{
			display_check_fold=1;
			if(table_top_bet==my_bet)
			{
				display_check_check=1;
			}
			else
			{
				toggle_check=false;
				display_check_check=0;
			}
			if(table_top_bet<=(my_bet+balance))
			{
				
				display_check_call=1;
			}
			else
			{
				toggle_call=false;
				display_check_call=0;
			}	
		}
		
	}
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");
	game_info=Item.GetString("total_bet");
	community_cards3=1;
	change_in_status=10;
	show_timer=Convert.ToInt32(Item.GetNumber("turn"));
  	break;
  	// Showdown with one winner: stores the shown cards, winner seat, name, amount and every seat's
  	// balance.
  	case "show_card":
  	
	show_card1=Convert.ToInt32(Item.GetNumber("card1"));
	show_card2=Convert.ToInt32(Item.GetNumber("card2"));
	winner_card=Convert.ToInt32(Item.GetNumber("winner_card"));
	won_player_name=Item.GetString("won_player");
	won_amount="Wins: "+Item.GetString("win_amount");
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");

	
	// Only the addbalance entry for this client's own seat is read into balance; below min_bet it
	// raises reset. Example: addbalance3 of 15 with my_id 3 and min_bet 20 raises reset. An id
	// outside 0 to 6 leaves balance as it was.
	switch(my_id)
	{
		case 0:
		balance=Convert.ToInt32(Item.GetNumber("addbalance0"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 1:
		balance=Convert.ToInt32(Item.GetNumber("addbalance1"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 2:
		balance=Convert.ToInt32(Item.GetNumber("addbalance2"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 3:
		balance=Convert.ToInt32(Item.GetNumber("addbalance3"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 4:
		balance=Convert.ToInt32(Item.GetNumber("addbalance4"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 5:
		balance=Convert.ToInt32(Item.GetNumber("addbalance5"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 6:
		balance=Convert.ToInt32(Item.GetNumber("addbalance6"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
	}
	
	// All toggles are cleared and hidden, the turn controls removed, and show_timer 10 hides the
	// countdown.
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	display_check_fold=0;
	display_check_check=0;
	display_check_call=0;

	game_info=Item.GetString("win_combination");
	show_card=1;
		display_buttons=0;
  	show_timer=10;
	change_in_status=10;
  	break;
  	// Split pot: handled like show_card, but with two cards for each seat and no single winner.
  	case "show_split":

	show_split11=Convert.ToInt32(Item.GetNumber("card11"));
	show_split12=Convert.ToInt32(Item.GetNumber("card12"));
	show_split21=Convert.ToInt32(Item.GetNumber("card21"));
	show_split22=Convert.ToInt32(Item.GetNumber("card22"));
	show_split31=Convert.ToInt32(Item.GetNumber("card31"));
	show_split32=Convert.ToInt32(Item.GetNumber("card32"));
	show_split41=Convert.ToInt32(Item.GetNumber("card41"));
	show_split42=Convert.ToInt32(Item.GetNumber("card42"));
	show_split51=Convert.ToInt32(Item.GetNumber("card51"));
	show_split52=Convert.ToInt32(Item.GetNumber("card52"));
	show_split61=Convert.ToInt32(Item.GetNumber("card61"));
	show_split62=Convert.ToInt32(Item.GetNumber("card62"));
	show_split71=Convert.ToInt32(Item.GetNumber("card71"));
	show_split72=Convert.ToInt32(Item.GetNumber("card72"));
	
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");
	
	switch(my_id)
	{
		case 0:
		balance=Convert.ToInt32(Item.GetNumber("addbalance0"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 1:
		balance=Convert.ToInt32(Item.GetNumber("addbalance1"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 2:
		balance=Convert.ToInt32(Item.GetNumber("addbalance2"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 3:
		balance=Convert.ToInt32(Item.GetNumber("addbalance3"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 4:
		balance=Convert.ToInt32(Item.GetNumber("addbalance4"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 5:
		balance=Convert.ToInt32(Item.GetNumber("addbalance5"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 6:
		balance=Convert.ToInt32(Item.GetNumber("addbalance6"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
	}
	
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	display_check_fold=0;
	display_check_check=0;
	display_check_call=0;
	
	game_info=Item.GetString("win_combination");
	show_split=1;
		  	show_timer=10;
	 change_in_status=10;
  	break;
  	// Hand over with no cards shown: only balances are updated and "Game Over" is shown.
  	case "all_balance":
  	
	player1_balance=Item.GetString("player1_balance");
	player2_balance=Item.GetString("player2_balance");
	player3_balance=Item.GetString("player3_balance");
	player4_balance=Item.GetString("player4_balance");
	player5_balance=Item.GetString("player5_balance");
	player6_balance=Item.GetString("player6_balance");
	player7_balance=Item.GetString("player7_balance");
	
	switch(my_id)
	{
		case 0:
		balance=Convert.ToInt32(Item.GetNumber("addbalance0"));
			if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 1:
		balance=Convert.ToInt32(Item.GetNumber("addbalance1"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 2:
		balance=Convert.ToInt32(Item.GetNumber("addbalance2"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 3:
		balance=Convert.ToInt32(Item.GetNumber("addbalance3"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 4:
		balance=Convert.ToInt32(Item.GetNumber("addbalance4"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 5:
		balance=Convert.ToInt32(Item.GetNumber("addbalance5"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
  		case 6:
		balance=Convert.ToInt32(Item.GetNumber("addbalance6"));
		if(balance < min_bet)
		{
			reset = 1;
			
		}
  		break;
	}
	
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	display_check_fold=0;
	display_check_check=0;
	display_check_call=0;
	
	game_info="Game Over";
	display_buttons=0;
	change_in_status=10;
	show_timer=10;
  	break;
   	// A player left: disconnect_id 0 to 6 clears Players_list slot id+1, and seated_value makes
   	// Update clear that seat's texts.
   	case "Disconnect":
	disconnect_id=Convert.ToInt32(Item.GetNumber("disconnect_id"));
	string game_complete=Item.GetString("game_end");
	switch(disconnect_id)
	{
		case 0:
		Players_list[1]=0;
		break;
		case 1:
		Players_list[2]=0;
		break;
		case 2:
		Players_list[3]=0;
		break;
		case 3:
		Players_list[4]=0;
		break;
		case 4:
		Players_list[5]=0;
		break;
		case 5:
		Players_list[6]=0;
		break;
		case 6:
		Players_list[7]=0;
		break;
		default:
		break;	
	}
	// With game_end "gameover" the hand is closed as in all_balance, but balance is not changed.
	if(game_complete=="gameover")
	{
		display_buttons=0;
	
	toggle_fold=false;
	toggle_call=false;
	toggle_check=false;
	display_check_fold=0;
	display_check_check=0;
	display_check_call=0;
	
		game_info="Game Over";
		change_in_status=10;
		show_timer=10;
	}
	seated_value=1;
	break; 
	// Raises reset, which shows the insufficientBalance object, and removes the turn controls.
	case "reset":
			reset = 1;
			display_buttons = 0;
		break;
  	}
  }
  	/// <summary>
  	/// Builds card_no_arr and texture_array, both 53 long so a card number can be used as an index
  	/// directly. Called from Start and at each new hand.
  	/// </summary>
  	public void deck()
	{
	card_no_arr=new int[53];
	for(int i=1;i<=52;i++)
	{
	card_no_arr[i]=i;
	}
	
	//Texures
		texture_array=new Texture[53];
		// Slot 0 also gets a texture, so a card number of 0 shows texture0.
		texture_array[0]=texture0;
		texture_array[1]=texture1;
		texture_array[2]=texture2;
		texture_array[3]=texture3;
		texture_array[4]=texture4;
		texture_array[5]=texture5;
		texture_array[6]=texture6;
		texture_array[7]=texture7;
		texture_array[8]=texture8;
		texture_array[9]=texture9;
		texture_array[10]=texture10;
		texture_array[11]=texture11;
		texture_array[12]=texture12;
		texture_array[13]=texture13;
		texture_array[14]=texture14;
		texture_array[15]=texture15;
		texture_array[16]=texture16;
		texture_array[17]=texture17;
		texture_array[18]=texture18;
		texture_array[19]=texture19;
		texture_array[20]=texture20;
		texture_array[21]=texture21;
		texture_array[22]=texture22;
		texture_array[23]=texture23;
		texture_array[24]=texture24;
		texture_array[25]=texture25;
		texture_array[26]=texture26;
		texture_array[27]=texture27;
		texture_array[28]=texture28;
		texture_array[29]=texture29;
		texture_array[30]=texture30;
		texture_array[31]=texture31;
		texture_array[32]=texture32;
		texture_array[33]=texture33;
		texture_array[34]=texture34;
		texture_array[35]=texture35;
		texture_array[36]=texture36;
		texture_array[37]=texture37;
		texture_array[38]=texture38;
		texture_array[39]=texture39;
		texture_array[40]=texture40;
		texture_array[41]=texture41;
		texture_array[42]=texture42;
		texture_array[43]=texture43;
		texture_array[44]=texture44;
		texture_array[45]=texture45;
		texture_array[46]=texture46;
		texture_array[47]=texture47;
		texture_array[48]=texture48;
		texture_array[49]=texture49;
		texture_array[50]=texture50;
		texture_array[51]=texture51;
		texture_array[52]=texture52;
		
	}
	/// <summary>
	/// Makes one dealt card for seat index 0 at position no (1 or 3) and records it. Only this
	/// client's own seat gets its card face; other seats keep the prefab's texture. addcard2 to
	/// addcard7 do the same for seat index 1 to 6.
	/// </summary>
	public void addcard1(int card_numb,int no)
	{
		Vector3 values=findingcardposition(0,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 	if(my_id==0)
		{
			set_card_texture(newInstance,card_numb);
		}
	}
	public void addcard2(int card_numb,int no)
	{
 		Vector3 values=findingcardposition(1,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 if(my_id==1)
	{
		set_card_texture(newInstance,card_numb);
	}
	}
	public void addcard3(int card_numb,int no)
	{
 		Vector3 values=findingcardposition(2,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 if(my_id==2)
	{
		set_card_texture(newInstance,card_numb);
	}
	}
	public void addcard4(int card_numb,int no)
	{
 		 Vector3 values=findingcardposition(3,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 if(my_id==3)
	{
		set_card_texture(newInstance,card_numb);
	}
	}
	public void addcard5(int card_numb,int no)
	{
 		 Vector3 values=findingcardposition(4,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 if(my_id==4)
	{
		set_card_texture(newInstance,card_numb);
	}
	}
	public void addcard6(int card_numb,int no)
	{
 		Vector3 values=findingcardposition(5,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 if(my_id==5)
	{
		set_card_texture(newInstance,card_numb);
	}
	}
	public void addcard7(int card_numb,int no)
	{
 		Vector3 values=findingcardposition(6,no);
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
	 if(my_id==6)
	{
		set_card_texture(newInstance,card_numb);
	}
	}
	/// <summary>
	/// Draws two cards with their faces at seat index player_no, at depths -9 and -10 rather than
	/// the -1 and -3 of the dealt cards.
	/// </summary>
	public void display_winnig_card(int card_numb1,int card_num2,int player_no)
	{
	
		Vector3 values=findingcardposition(player_no,1);
		values.z=-9;
 		GameObject newInstance = Instantiate(cards, values ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance);
		set_card_texture(newInstance,card_numb1);
		Vector3 values1=findingcardposition(player_no,3);
		values1.z=-10;
 		GameObject newInstance1 = Instantiate(cards, values1 ,Quaternion.Euler(0,0,180)) as GameObject;
		store_card(newInstance1);
		set_card_texture(newInstance1,card_num2);
		
	}
	/// <summary>
	/// Pre-increments the count, so cards fill from slot 1, and doubles the array when the next
	/// slot would reach its length. Example: length 100 and count 98 store at 99; the next call
	/// finds 100 &gt;= 100, grows to 200 and stores at 100.
	/// </summary>
	private void store_card(GameObject card)
	{
		if(player1_cardarray_numb + 1 >= player1_cardarray.Length)
		{
			Array.Resize(ref player1_cardarray, player1_cardarray.Length * 2);
		}
		player1_cardarray_numb++;
		player1_cardarray[player1_cardarray_numb]=card;
	}
	/// <summary>
	/// Card numbers outside 0 to 52 leave the card's texture unchanged.
	/// </summary>
	private void set_card_texture(GameObject card,int card_numb)
	{
		if(card_numb >= 0 && card_numb < texture_array.Length)
		{
			card.renderer.material.mainTexture=texture_array[card_numb];
		}
	}
    /// <summary>
    /// text_no is the seat index 0 to 6 and text_val the role: 1 dealer, 2 small blind, 3 big
    /// blind. Blind seats also show their chip stack and amount; other seat or role values change
    /// nothing.
    /// </summary>
    public void dealer_function(int text_no,int text_val)
	{
		switch(text_no)
        {
	   
	   case 0:
	  
	  if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((-280),-150,0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((-280),-150,0);
	  chips_value1.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins1").renderer.enabled=true;
	  GameObject.Find("Coins1").transform.position=new Vector3((-245),(-125),-2.5f);
	  
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((-280),-150,0);
	   chips_value1.text=string.Empty+min_bet;
	  GameObject.Find("Coins1").renderer.enabled=true;
	  GameObject.Find("Coins1").transform.position=new Vector3((-245),(-125),-2.5f);
	  }
	        break;
	    case 1:
	   if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((-360),80,0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((-360),80,0);
	  chips_value2.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins2").renderer.enabled=true;
	  GameObject.Find("Coins2").transform.position=new Vector3((-330),30,-2.5f);
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((-360),80,0);
	  chips_value2.text=string.Empty+min_bet;
	  GameObject.Find("Coins2").renderer.enabled=true;
	  GameObject.Find("Coins2").transform.position=new Vector3((-330),30,-2.5f);
	  }
		break;
		
		 case 2:
		   if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((-330),140,0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((-330),140,0);
	   chips_value3.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins3").renderer.enabled=true;
	  GameObject.Find("Coins3").transform.position=new Vector3((-290),120,-2.5f);
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((-330),140,0);
	  chips_value3.text=string.Empty+min_bet;
	  GameObject.Find("Coins3").renderer.enabled=true;
	  GameObject.Find("Coins3").transform.position=new Vector3((-290),120,-2.5f);
	  }
		break;
		 case 3:
		   if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((-3),170,0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((-3),170,0);
	   chips_value4.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins4").renderer.enabled=true;
	  GameObject.Find("Coins4").transform.position=new Vector3((-40),120,-2.5f);
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((-3),170,0);
	  chips_value4.text=string.Empty+min_bet;
	  GameObject.Find("Coins4").renderer.enabled=true;
	  GameObject.Find("Coins4").transform.position=new Vector3((-40),120,-2.5f);
	  }
		break;
		 case 4:
		   if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((315),150,0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((315),150,0);
	   chips_value5.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins5").renderer.enabled=true;
	  GameObject.Find("Coins5").transform.position=new Vector3((280),120,-2.5f);
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((315),150,0);
	  chips_value5.text=string.Empty+min_bet;
	  GameObject.Find("Coins5").renderer.enabled=true;
	  GameObject.Find("Coins5").transform.position=new Vector3((280),120,-2.5f);
	  }
		break;
		 case 5:
		   if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((350),30,0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((350),30,0);
	  chips_value6.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins6").renderer.enabled=true;
	  GameObject.Find("Coins6").transform.position=new Vector3((330),30,-2.5f);
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((350),30,0);
	  chips_value6.text=string.Empty+min_bet;
	  GameObject.Find("Coins6").renderer.enabled=true;
	  GameObject.Find("Coins6").transform.position=new Vector3((330),30,-2.5f);
	  }
		break;
		 case 6:
		   if(text_val==1)
	  {
	  dealer_icon.transform.position=new Vector3((200),(-150),0);
	  }
	  if(text_val==2)
	  {
	  smallblind_icon.transform.position=new Vector3((200),(-150),0);
	  chips_value7.text=string.Empty+min_bet/2;
	  GameObject.Find("Coins7").renderer.enabled=true;
	  GameObject.Find("Coins7").transform.position=new Vector3((245),(-125),-2.5f);
	  }
	  if(text_val==3)
	  {
	  bigblind_icon.transform.position=new Vector3((200),(-150),0);
	  chips_value7.text=string.Empty+min_bet;
	  GameObject.Find("Coins7").renderer.enabled=true;
	  GameObject.Find("Coins7").transform.position=new Vector3((245),(-125),-2.5f);
	  }
		break;
		
		 }
	}
	/// <summary>
	/// Position of a dealt card for seat index cardno. xx 1 shifts it 40 to the right at depth -1;
	/// xx 3 keeps the base x at depth -3. Example: seat 0 gives (-330, -200, -1) and (-370, -200,
	/// -3). An unknown seat gives the origin.
	/// </summary>
	public Vector3 findingcardposition(int cardno,int xx)
	{
	int pp=0;
  	if(xx==1)
	{
	pp=40;
	}
	switch (cardno)
	{
	case 0:
	return new Vector3(-370+pp,-200,-xx);
	

	
	case 1:
	return new Vector3(-450+pp,-30,-xx);
	
	case 2:
	return new Vector3(-310+pp,220,-xx);

	
	case 3:
	return new Vector3(40+pp,240,-xx);
	
	case 4:
	return new Vector3(270+pp,220,-xx);

	
	case 5:
	return new Vector3(410+pp,-30,-xx);
	
	case 6:
	return new Vector3(330+pp,-200,-xx);
	
	default:
	return new Vector3(0,0,0);
	
	}
   }
   /// <summary>
   /// Writes a balance into the status text of seat index 0 to 6; other ids change nothing.
   /// </summary>
   public void display_balance(int my_balance,int user_id)
	{
		switch(user_id)
        {
	   
	   case 0:
	   textMesh_status1.text=my_balance.ToString();
	        break;
	    case 1:
	   textMesh_status2.text=my_balance.ToString();
		break;
		
		 case 2:
	   textMesh_status3.text=my_balance.ToString();
		break;
		 case 3:
	   textMesh_status4.text=my_balance.ToString(); 
		break;
		 case 4:
	   textMesh_status5.text=my_balance.ToString();
		break;
		 case 5:
	   textMesh_status6.text=my_balance.ToString();
		break;
		 case 6:
	   textMesh_status7.text=my_balance.ToString();
		break;
		}
	}

	/// <summary>
	/// Countdown tick, every half second once Update starts it. Each tick cuts the bar's width by 2
	/// and moves it 1 to the left; at width 1 or less it stops, hides the timer and clears
	/// game_fold and display_buttons, whichever seat the timer was shown for. Example: from width
	/// 100 the fiftieth tick reaches 0, and the fifty-first, 26 seconds after the start, ends the
	/// countdown.
	/// </summary>
	public void LaunchProjectile1()
    {
			if(timer_slider.localScale.x <= 1.0f)
			{
						CancelInvoke("LaunchProjectile1");  
						timer_slider.renderer.enabled=false; 
					timer_plane.renderer.enabled=false;
						game_fold=0;
						display_buttons = 0; 
						
			}
				else
				{
					timer_slider.localScale -= new Vector3(2f,0,0);
				    timer_slider.transform.position -=  new Vector3(1,0,0);
				}
    }
	/// <summary>
	/// Timer spot for seat index 0 to 6; any other value, 10 included, gives (10, 10, 10).
	/// </summary>
	public Vector3 findingtimerposition(int idno)
	{
	switch(idno)
	{
	
		case 0:
		return new Vector3(-250,-180,-1);
		
		case 1:
		return new Vector3(-450,100,-1);
		
		case 2:
		return new Vector3(-410,240,-1);
		
		case 3:
		return new Vector3(-55,280,-1);

		case 4:
		return new Vector3(390,240,-1);
		
		case 5:
		return new Vector3(430,100,-1);
		
		case 6:
		return new Vector3(230,-180,-1);
		default:
		return new Vector3(10,10,10);
	}
	}
	/// <summary>
	/// Winner marker spot for seat index 0 to 6, with (10, 10, 10) for any other value.
	/// </summary>
	public Vector3 winnerposition(int idno)
	{
	switch(idno)
	{
	
		case 0:
		return new Vector3(-240,-220,-2);
		
		case 1:
		return new Vector3(-440,60,-2);
		
		case 2:
		return new Vector3(-400,200,-2);
		
		case 3:
		return new Vector3(-45,240,-2);

		case 4:
		return new Vector3(400,200,-2);
		
		case 5:
		return new Vector3(440,60,-2);
		
		case 6:
		return new Vector3(240,-220,-2);
		default:
		return new Vector3(10,10,10);
	}
	}

	/// <summary>
	/// Starts a seat image download when the URL is non-empty; the coroutine puts the result on the
	/// named object later.
	/// </summary>
	private void ImageDisplayFunction(string url,string objName)
	{
		if(url!=string.Empty && url != null)
		{
			
			WWW www = new WWW(url);
			StartCoroutine(WaitForImageDownload(www,objName));
			
    	}
	}
	// Load the image from the given URL into a texture
    private IEnumerator WaitForImageDownload(WWW www,string obj)
    {
        // Waits across frames until the download ends; on an error or when no texture results,
        // only a message is printed and the avatar keeps its texture.
        yield return www;

        if(www.error == null)
        {
			
			if (www.texture != null)  
            {    
               GameObject.Find(obj).renderer.material.mainTexture = www.texture;
        		
            }
            else
            {
                print("Error or not image found... !");
            }
        }
        else
        {
            print("Error or not image found... !");
        }
    }
}
