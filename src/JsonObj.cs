/**--json解析——接收赠送道具-- */
public class RecGiftJsonObj
{
    /// <summary>
    /// Every field is a plain string, so values such as result arrive as text and any numeric use
    /// needs parsing by the caller.
    /// </summary>
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    public string arr8;    
}
/**--json解析——赠送道具-- */
public class SendGiftJsonObj
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    /// <summary>
    /// Unlike the other reply shapes, arr8 here is a nested SendGiftArr8 object carrying tid, sms
    /// and stime.
    /// </summary>
    public SendGiftArr8 arr8;   
}

public class SendGiftArr8
{
    public string tid;
    public string sms;
    public string stime;
}


/**--json解析——隐藏赠送-- */
public class HiddenGiftJsonObj
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    public string arr8;
    public string arr9;
    public string arr10;
}

/**--json解析——接收赠送道具-- */
public class RecGiftListJsonObj
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    /// <summary>
    /// Here arr8 is an array with one rec_giftitem per received item, each holding toolid, num and
    /// type as strings.
    /// </summary>
    public rec_giftitem[] arr8;

}
public class rec_giftitem
{
    public string toolid;
    public string num;
    public string type;
}
