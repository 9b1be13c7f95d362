// Stand-in for the game servers' account records: one player's state, kept in memory only. PwdHash and BankPwd are
// the client's hashes, kept opaque. Coins: 0 cash, 1 bank cash, 2 safe box, 3 charm, 4 rarity, 5 tickets, 6 room cards.
public class Account
{
	public int Uid;
	public string Name, PwdHash, Nick = "", Sign = "", BankPwd = "";
	public byte Sex = 1, Head, Site, VipPrizeCount, KingHuCount;
	public int Sp = 1, Vip, ChatLevel, PlayerType, CustomHead, Token, LoginDays, LastLoginIP, LastLoginTime;
	public int GameWin, GameLose, Title, KingHuKg, RoomIndex, DeskId, CarSeconds;
	public short Car;
	public long WinNum, LoseNum, DiBao;
	public long[] Coins = new long[7];
	public int[] Achieve = new int[8];
	public Dictionary<int, int> Bag = new(), Received = new();
	public Dictionary<short, byte> Tasks = new();
	public Dictionary<string, string> Extra = new();
}
