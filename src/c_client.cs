using UnityEngine;
using System.Collections;
using System;
using System.Threading;
using System.Text;
using System.Net.Sockets;
using System.Collections.Generic;

/// <summary>
/// This component holds all the functions to establish the Client Server Connection and to send chat and balance refresh requests.
/// </summary>
public class c_client : MonoBehaviour {

	NetworkStream g_clientStream;
	TcpClient g_client;
	bool g_isConnectionActive;
	static Dictionary<string, int> PointsTableManager;
	public static bool isUpdatePlayerFlag = false;

	bool isTimeOut;

	//raise on start
	void Start(){
		DontDestroyOnLoad (gameObject.transform);
	}

	//raise on Update
	void Update(){//send messages to server
		// Connect, disconnect and chat are requested by setting these static flags from other
		// components; each flag is cleared after it is handled so the action runs once per
		// request.
		if(c_globals.isConnectOn){
			Connect();
			c_globals.isConnectOn = false;
		}
		if(c_globals.isDisconnectOn && g_isConnectionActive){
			terminateConnection();
			c_globals.isDisconnectOn = false;
		}
		//chat
		if(c_globals.isChaton){
			c_globals.isChaton = false;
			sendChatToServer(c_globals.clientMessage);
			// The message is cleared after sending so the next send starts from an empty buffer.
			c_globals.clientMessage=string.Empty; 
		}
		//refreshbufferinput
		if(c_globals.isbackFromGame){
			sendRefreshToServer();
			c_globals.isbackFromGame = false;
		}
	}


	//connect to server
	public void Connect(){
		if(g_isConnectionActive == false){
			try{
				// Connect is blocking, so this call stalls the frame until it connects or throws. Each
				// connect takes a new client, since a closed one cannot connect again.
				g_client = new TcpClient();
				g_client.Connect ("lobby.game-server.example",c_globals.lobbyPort);
				g_clientStream = g_client.GetStream ();
				g_clientStream.Flush();
				g_isConnectionActive = true;
				c_globals.isConnectedToServer = true;
				// The read loop runs on a pool thread and stops once g_isConnectionActive turns
				// false.
				ThreadPool.QueueUserWorkItem (new WaitCallback (ReadData));
				print("connected");
			}
			catch(ArgumentException){
				// Any failure to connect raises the disconnect flag, which the lobby manager shows as
				// the network error screen.
				c_globals.isDisconnectOn = true;
			}
			catch(SocketException){
				c_globals.isDisconnectOn = true;
			}
			catch(Exception){
				c_globals.isDisconnectOn = true;
			}

			// The Client registration message goes out only after a successful connect and carries
			// the login id.
			if(g_isConnectionActive){
				SendDataToServer("Client|"+3020+"|"+c_globals.loginId);
			}
		}
	}

	/// <summary>
	/// Holds one player count per table slot; an Update message must carry at least 16
	/// comma-separated integers or int.Parse and the index throw.
	/// </summary>
	public static int[] totalNoOfPlayers = new int[16];

	//execute the commands
	void ExecuteCommand(string l_getData){
		// One whole command (see commandEnd), with fields split on '|'; a chat message keeps the
		// '|' it holds.
		string[] request = l_getData.Split (new char[]{'|'},3);
		switch(request[0]){
		case "Update":
			string[] l_getPlayers = request[1].Split(',');
			for(int i=0;i<totalNoOfPlayers.Length;i++){
				totalNoOfPlayers[i] = int.Parse(l_getPlayers[i]);
				print("totalNoOfPlayers["+i+"]"+totalNoOfPlayers[i]);
			}
			// This runs on the reader thread; the flag tells the lobby on the main thread to copy
			// the new counts into its labels.
			isUpdatePlayerFlag = true;
			break;
		case "Chat":
			c_globals.chatName = request[1];
			c_globals.chatMessage = request[2];
			c_globals.isMessageReceived = true;
			break;
		default:
			break;
		}
	}

	//when application quits
	void OnApplicationQuit(){
		terminateConnection();
	}
	//reading the commands that sent from server
	void ReadData(System.Object stateInfo) {
		// What is read is kept until it holds whole commands; the decoder keeps a character that is
		// split between two reads.
		Decoder l_decoder = Encoding.UTF8.GetDecoder();
		string l_retData = string.Empty;
		while(g_isConnectionActive){
			Byte[] l_readData = new Byte[g_client.ReceiveBufferSize];
			int l_count = 0;
			try{
				l_count = g_clientStream.Read(l_readData,0,g_client.ReceiveBufferSize);
			}
			catch(Exception){
				// terminateConnection closing the stream ends a waiting Read with an exception.
			}
			// A Read count of zero means the server closed the stream: the connection is closed
			// here too, so that the next Connect opens a new one.
			if(l_count == 0){
				terminateConnection();
				break;
			}
			char[] l_chars = new char[l_decoder.GetCharCount(l_readData,0,l_count)];
			l_decoder.GetChars(l_readData,0,l_count,l_chars,0);
			l_retData += new string(l_chars);
			int l_end;
			while((l_end = commandEnd(l_retData)) > 0){
				ExecuteCommand(l_retData.Substring(0,l_end));
				l_retData = l_retData.Substring(l_end);
			}
		}
	}

	/// <summary>
	/// Where the first command of l_text ends, or -1 while it is not whole yet. Commands come
	/// without delimiter, so one ends where the next "Update|" or "Chat|" starts; the last one is
	/// whole once it has its fields: an Update its 16 counts, a Chat its name and a message. A
	/// count or chat message cut between two reads cannot be told from a whole one.
	/// </summary>
	int commandEnd(string l_text){
		for(int i=1;i<l_text.Length;i++){
			if(string.CompareOrdinal(l_text,i,"Update|",0,7)==0 || string.CompareOrdinal(l_text,i,"Chat|",0,5)==0){
				return i;
			}
		}
		if((l_text.StartsWith("Update|") ? l_text.Split(',').Length >= totalNoOfPlayers.Length : l_text.Split('|').Length >= 3) && !l_text.EndsWith(",") && !l_text.EndsWith("|")){
			return l_text.Length;
		}
		return -1;
	}

	//send chat messages to server
	public void sendChatToServer(string l_message){
		SendDataToServer("Chat|"+c_globals.userName+"|"+l_message);
	}
	//send commands to server
	void SendDataToServer(string l_sendData){
		// If the stream cannot be written, the connection is torn down instead of sending.
		if(g_clientStream.CanWrite){
			Byte[] l_buffer = Encoding.UTF8.GetBytes(l_sendData);
			g_clientStream.Write(l_buffer,0,l_buffer.Length);
			g_clientStream.Flush();
		}
		else{
			terminateConnection();
		}
	}

	//terminate the connection
	public void terminateConnection(){
		// Teardown runs only when both flags say a connection is open, so a second call does
		// nothing.
		if(g_isConnectionActive==true && c_globals.isConnectedToServer==true){
			g_isConnectionActive = false;
			c_globals.isConnectedToServer = false;
			g_client.Client.Disconnect(false);
			g_clientStream.Flush();
			g_clientStream.Close();
			g_client.Close();
		}
	}

	//refresh value sent bu user manually
	void sendRefreshToServer(){
		string url;
		WWWForm form = new WWWForm();
		// The balance refresh goes over HTTP rather than the socket, posting player_id as a form
		// field.
		url = "http://game-server.example/index.php/balanceupdation/point_balance?";
		form.AddField("player_id",c_globals.loginId.ToString());
		WWW www = new WWW(url, form.data);
		StartCoroutine(WaitForRequest(www));
	}

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null){
			if(www.text!=string.Empty){
				System.Xml.XmlDocument l_doc = new System.Xml.XmlDocument();
				// Setting the resolver to null keeps the XML parser from fetching external
				// resources named in the reply.
				l_doc.XmlResolver = null;
				l_doc.LoadXml(www.text);
				
				System.Xml.XmlNode l_balance = l_doc.SelectSingleNode ("data/balance");
				print("l_balance.InnerText ="+l_balance.InnerText+"     c_globals.loginId = "+c_globals.loginId);
				// The balance is only overwritten when the node holds text other than a single
				// space.
				if(l_balance.InnerText!=string.Empty&&l_balance.InnerText!=null&&l_balance.InnerText!=" "){
					c_globals.points  = int.Parse(l_balance.InnerText);
				}
				//To download user image
				System.Xml.XmlNode l_avatarUrl = l_doc.SelectSingleNode ("data/avathar");
				// InnerText is an empty string rather than null when the node has no text, so a
				// reply without an avatar URL starts no download.
				if(l_avatarUrl.InnerText!=string.Empty){
					string imgUrl = l_avatarUrl.InnerText;
					c_globals.playerImageURL = imgUrl;
					WWW wwwImg = new WWW(imgUrl);
					print("Image URL = "+imgUrl);
					StartCoroutine(WaitForAvatarDownLoad(wwwImg));
				}
			}
		}
		// Clearing the flag here as well ends the refresh request whether or not the reply was
		// usable.
		c_globals.isbackFromGame = false;
	}
	
	/// <summary>
	/// Raises the wait avatar download event.
	/// </summary>
	/// <returns>The wait avatar download.</returns>
	/// <param name="www">The avatar request.</param>
	IEnumerator WaitForAvatarDownLoad(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null){
			// Both avatar flags are set only on a successful download, so the UI shows an avatar
			// only after a texture exists.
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
