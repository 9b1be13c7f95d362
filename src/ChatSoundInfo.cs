/*
 * Holds one chat voice message's sender uid, seat, nick and autoplay value.
 */
using UnityEngine;

public class ChatSoundInfo
{
    public int uid;
    public int site;
    public int autoplay;
    public string nick;

}
