/// <summary>
/// Plain data holder with public fields for a player's action, card, room, bet amounts and balance;
/// it has no methods.
/// </summary>
public class Level
{
	public string Action;
	public int Player_card;
	public int Card_number;
	public int Player_id;
	public string Player_name;
	public int Room_id;
	public string Betstatus;
	public int Total_value;
	public int room_min_bet;
	public int my_bet;
	public int Backup_balance;
	public int uid;
	public string Player_Img_URL;
}
