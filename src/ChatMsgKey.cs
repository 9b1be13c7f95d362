//υσξ 分隔的聊天记录的字段: 0昵称 1头像 2vip 3时间 4内容 5uid 6金币 7魅力 8类型 9新头像
public enum ChatMsgKey { BindIcoKey = 1, ChatMsg = 4, UIDKey = 5, ChatTag = 8, BindNewIco = 9, TimeStapm = 9 }
