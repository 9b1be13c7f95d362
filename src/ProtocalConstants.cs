/*
 * Keeps one game's wire message codes as constants: ushort command and message numbers, plus two
 * byte-sized ready-type codes.
 */
namespace com.velroria.game.xingzha_hbmj
{
	public static class ProtocalConstants
	{
		public const ushort MSG_CMD_GAME = 4;
		public const ushort MSG_GAME_USERREADY = 1;
		public const ushort MSG_GAME_SELECTPIAO = 9;
		public const ushort MSG_GAME_SENDCARD = 10;
		public const ushort MSG_GAME_READGAME = 11;
		public const ushort MSG_GAME_CAIFU = 12;
		public const ushort MSG_GAME_LIANGDAO = 13;
		public const ushort MSG_GAME_QIPAI = 20;
		public const ushort MSG_GAME_OPER = 21;
		public const ushort MSG_GAME_HU = 22;
		public const ushort MSG_GAME_HUGAMEOVER = 48;
		public const ushort MSG_GAME_LEFTPAI = 49;
		public const ushort MSG_GAME_SUANFEN = 50;
		public const ushort MSG_GAME_RECONNECT = 60;
		public const ushort MSG_GAME_HIAAGAINREADY = 100;
		/// <summary>
		/// These two are bytes, not ushorts, so each fits a one-byte field.
		/// </summary>
		public const byte MSG_GAME_USERREADY_TYPE10 = 10;
		public const byte MSG_GAME_USERREADY_TYPE20 = 20;
	}
}
