// decide_action: what each table message sets on Main_script.
using UnityEngine;
using Xunit;

public class TableMessageTests
{
	static Main_script Table()
	{
		Main_script table = new GameObject("Main").AddComponent<Main_script>();
		table.Players_list = new int[8];
		return table;
	}

	[Fact]
	public void SeatedSetsSeatRoomAndSeatedPlayers()
	{
		Main_script table = Table();
		table.decide_action("{\"messsage\":\"Seated\",\"your_id\":2,\"your_room_id\":5,\"player1\":1,\"player_name_1\":\"ann\",\"player_balance_1\":\"300\",\"player_image_1\":\"\","
			+ "\"player2\":0,\"player3\":1,\"player_name_3\":\"bob\",\"player_balance_3\":\"450\",\"player_image_3\":\"\",\"player4\":0,\"player5\":0,\"player6\":0,\"player7\":0}");
		Assert.Equal(2, table.my_id);
		Assert.Equal(5, table.my_roomid);
		Assert.Equal(new[] { 0, 1, 0, 1, 0, 0, 0, 0 }, table.Players_list);
		Assert.Equal("ann", table.player1_name);
		Assert.Equal("450", table.player3_balance);
		Assert.Equal(1, table.seated_value);
	}
}
