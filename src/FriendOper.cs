public class FriendOper
{
	//1好友列表 2加好友 3删好友 4取消息 5发消息 6查找 10设为已读
	public enum myfriendOper { Find = 6 }
}
