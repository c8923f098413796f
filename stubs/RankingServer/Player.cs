// Stands in for one account row of the game server's ranking table (kept in memory only).
namespace GameServer
{
	public class Player
	{
		public string uid;
		public string name;
		public int score;
	}
}
