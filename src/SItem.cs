/*
 * Defines data holders whose public fields are mostly strings, with int properties that parse
 * those strings on each read, plus two XmlSerializer round-trip helpers and an LZMA wrapper.
 * ZipDate writes a 5-byte coder-property header and an 8-byte uncompressed length before the
 * compressed data. UnZipDate reads that same 13-byte header back before decoding. So only data
 * produced by ZipDate can be restored by UnZipDate.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;

//----------------Json--------------
public class Json_RegiestReg_Type
{
    public string ret = null; 
    public string str = null;//ext1_uinfo 只有ret=1时才有 否则为null
    public string uname = null;// 用户名 只有ret=1时才有 否则为null
    public string sp = null;
    public string nick = null;//昵称 只有ret=1时才有 否则为null
    public string sex = null; // 性别 只有ret=1时才有 否则为null
    public string head = null;//头像 只有ret=1时才有 否则为null
	public Json_RegiestReg_Type(){}
	/// <summary>
	/// Each int property calls int.Parse on every access, so a field still null throws
	/// ArgumentNullException and a non-numeric one throws FormatException. Read these only after
	/// the string fields are set.
	/// </summary>
	public int Retint{get{return int.Parse(ret);}}
	public int Spint{get{return int.Parse(sp);}}
	public int Sexint{get{return int.Parse(sex);}}
	public int Headint{get{return int.Parse(head);}}
}
public class Json_CheckReg_Type
{
	public string ret=null;
	public string str=null; //描述，成功为空，失败各为具体原因
	public string type=null; //类型对应，如注册类型
	public string strval=null; //自定义描述
	
	public Json_CheckReg_Type(){}
	public int Regint{get{return int.Parse(ret);}}
	public int typeint{get{return int.Parse(type);}}
}

// 修改个人信息
public class Json_EditUserinfo_Type
{
	public string arr0;	//默认传fns
	public string arr1;//默认传EditUserInfo
	public string result;	//结果 0结果正常 
	public string msg;//描述 空为成功 非空为失败
	//非必须值
	public string arr7;
	public string arr8;
	public Json_EditUserinfo_Type(){}
	public int retint{get{return int.Parse(result);}}
}
// 修改头像 上传
public class Json_UploadHead_Type
{
	public string result;	//结果 0结果正常 
	public string msg;//描述 空为成功 非空为失败
	public string picName;//上传成功后 返回图片id
	
	public Json_UploadHead_Type(){}
	public int regInt{get{return int.Parse(result);}}
}
// 文件上传 
public class Json_UploadFile_Type
{
	/// <summary>
	/// Unlike the other reply classes, ret is declared as an int, so regInt returns it directly and
	/// never parses or throws.
	/// </summary>
	public int ret;	//结果 0结果正常 
	public string msg;//描述 空为成功 非空为失败
	public string name;//上传文件后 服务器返回的文件名
	
	public Json_UploadFile_Type(){}
	public int regInt{get{return ret;}}
}
// 购买道具 返回信息
public class Json_BuyItem_Type{
	public string arr0;	//默认传fns
	public string arr1;//默认传EditUserInfo
	public string result;	//结果 0结果正常 
	public string msg;//描述 空为成功 非空为失败
	/// <summary>
	/// Created up front so ToString can read arr8.uid, arr8.tid and arr8.tcount without a null
	/// check, as long as nothing later assigns null to arr8.
	/// </summary>
	public BuyIteminfo arr8 = new BuyIteminfo();
	public int RetInt{get{return int.Parse(result);}}
	public override string ToString ()
	{
		return string.Format ("arr0={0} arr1={1} result={2} msg={3} arr8.uid={4} tid={5} tcount={6}",arr0,arr1,result,msg,arr8.uid,arr8.tid,arr8.tcount);
	}
}
// 获取背包信息
public class Json_GetBag_Type{
	public string arr0;	//默认传fns
	public string arr1;//默认传EditUserInfo
	public string result;	//结果 0结果正常 
	public string msg;//描述 空为成功 非空为失败
	public JsonIteminfo[] arr8;
	public int RetInt{get{return int.Parse(result);}}
	public override string ToString ()
	{
		string str=string.Empty;
		// A null item array leaves the item text empty instead of throwing. Each item's numInt and
		// typeInt still parse strings, so one bad value throws here. Two items give text like "
		// id=5 num=2  type=1 id=7 num=1  type=0".
		if(arr8!=null)
		{
			for(int i=0;i<arr8.Length;i++)
			{
				str+=" id="+arr8[i].Itemid+" num="+arr8[i].numInt+"  type=" +arr8[i].typeInt;
			}
		}
		return string.Format ("Json_GetBag_Type  arr0={0} arr1={1} result={2} msg={3} arr8={4}",arr0,arr1,result,msg,str);
	}
}
public class JsonIteminfo
{
	/// <summary>
	/// The "0" defaults let Itemid, numInt and typeInt return 0 instead of throwing when a field is
	/// never assigned.
	/// </summary>
	public string	toolid="0";	//购买道具的id
	public string	num="0";	//购买道具的数量
	public string	type ="0";
	public int Itemid{get{return int.Parse(toolid);}}
	public int numInt{get{return int.Parse(num);}}
	public int typeInt{get{return int.Parse(type);}}
}
public class BuyIteminfo
{
	/// <summary>
	/// Same "0" defaults as JsonIteminfo, so the Int properties parse to 0 for fields that were
	/// never set.
	/// </summary>
	public string	uid="0";	//当前用户ID
	public string	tid="0";	//购买道具的Tid
	public string	tcount="0";//购买道具的数量
	public string	coin_type ="0";//购买道具的货币类型 1为arena_gold 2为gem
	
	public int uidInt{get{return int.Parse(uid);}}
	public int tidInt{get{return int.Parse(tid);}}
	public int tcountInt{get{return int.Parse(tcount);}}
	public int coin_typeInt{get{return int.Parse(coin_type);}}
}
//领取任务返回信息

public class Json_SetTaskInfo_Type{
	public string arr0;	//默认传fns
	public string arr1;//默认传SetTaskInfo
	/// <summary>
	/// result starts at "1000" rather than "0", so an object that was never filled does not report
	/// the success code through retint.
	/// </summary>
	public string result="1000";	//0领取成功
	public string msg=string.Empty; //描述
	public string arr7="0";	//是否4s弹到通信页面
	public string arr8="0";	//是否文字后弹窗 弹通信页面
	
	public int retint{get{return int.Parse(result);}}
	public override string ToString ()
	{
		return string.Format ("arr0={0} arr1={1} result={2} msg={3} arr7={4} arr8={5}",arr0,arr1,result,msg,arr7,arr8);
	}
}


//满足条件 返回奖品信息
public class Json_GetPrize_Type{
	public string arr0;	//默认传fns
	public string arr1;//默认传SetTaskInfo
	public string result="1000";	//0领取成功
	public string msg=string.Empty; //描述
	public string arr7="0";	//是否4s弹到通信页面
	public string arr8="0";	//是否文字后弹窗 弹通信页面
	public int retint{get{return int.Parse(result);}}
	public override string ToString ()
	{
		return string.Format ("arr0={0} arr1={1} result={2} msg={3} arr7={4} arr8={5}",arr0,arr1,result,msg,arr7,arr8);
	}
}

public class Json_GetPrize_LoginPrize{
	public string arr0;	//默认传fns
	public string arr1;//默认传SetTaskInfo
	public string result="1000";	//0领取成功
	public string msg=string.Empty; //描述
	public string arr7="0";	//是否4s弹到通信页面
	public string arr8="0";	//是否文字后弹窗 弹通信页面
	public string arr9=string.Empty;
	/// <summary>
	/// arr10 through arr13 have no initial value and stay null until assigned, so callers must
	/// check them before iterating.
	/// </summary>
	public List<LoginPrizeItem> arr10;
	public Login_InputInfo arr11;
	public Login_InputInfo arr12;
	public Login_InputInfo[] arr13;
	public int retint{get{return int.Parse(result);}}
}
public class LoginPrizeItem
{
	public	string	type;
	public	string	val;
	public	string	prizeid;
	public	string	des;
	public	string	s;
	public	string	t;
}
public class Login_InputInfo
{
	public string	id;
	public string	m;
	public string	t;
	public string	s1;
	public string	s2;	
	public string	s3;
	public string	s4;
	public string	s5;
	public string	s6;
	public string	title;
	public List<LoginPrizeItem> tools;
}

public class XMlDesSer
{
	public XMlDesSer()
	{
	}
	
	/// <summary>
	/// Serializes into a memory stream first, then decodes the whole buffer as UTF-8 into a string.
	/// That string is written to the Unity log before being returned.
	/// </summary>
	public  static  string XmlSerialize<T>(T obj)  
    {
        string xml = string.Empty;
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) 
        { 
            serializer.Serialize(ms, obj); 
            xml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
			Debug.Log(xml);
        }
        return xml;  
    }
	 /// <summary>
	 /// Turns the string back into UTF-8 bytes and reads them through an XmlReader. Text that does
	 /// not match T's XML shape makes Deserialize throw InvalidOperationException. Both using
	 /// blocks dispose the reader and the stream even when it throws.
	 /// </summary>
	 public  static  T XmlDeserialize<T>(string xmlString) 
    {     
        T obj = default(T);  
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
		
        using (System.IO.Stream s = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(s))  
            obj = (T)serializer.Deserialize(reader);  
        return obj;  
    }  
}
/// <summary>
/// Same round trip as XMlDesSer, except that XmlSerialize does not write the result to the log.
/// </summary>
public class XMlDesSerUTF8
{
	public XMlDesSerUTF8()
	{
	}
	
	public  static  string XmlSerialize<T>(T obj)  
    {
        string xml = string.Empty;
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) 
        { 
            serializer.Serialize(ms, obj); 
            xml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }
        return xml;  
    }
	 public  static  T XmlDeserialize<T>(string xmlString) 
    {     
        T obj = default(T);  
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
		
        using (System.IO.Stream s = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(s))  
            obj = (T)serializer.Deserialize(reader);  
        return obj;  
    }  
}
public class Zip
{
    // Compress a byte array into a new byte array
    public static byte[] ZipDate(byte[] indate)
    {
        // Wraps both arrays in memory streams so the stream overload does the work. The returned
        // array holds the 13-byte header followed by the compressed data.
        System.IO.MemoryStream inms = new System.IO.MemoryStream(indate);
        System.IO.MemoryStream outms = new System.IO.MemoryStream();
        ZipDate(inms, outms);
        return outms.ToArray();
    }
    public static void ZipDate(System.IO.Stream inStream, System.IO.Stream outStream)
    {
        // With useFile false, the dictionary ends up as 1 << 23, that is 8,388,608 bytes.
        bool useFile = false;
        int dictionary = 1 << 21;
        if (!useFile)
        {
            dictionary = 1 << 23;
        }
        int posStateBits = 2;
        int litContextBits = 3; // for normal files
        int litPosBits = 0;
        int algorithm = 2;
        int numFastBytes = 128;
        string mf = "bt4";
        // With eos false the encoder writes no end marker, so the decoder must be told the exact
        // output size, which is why the length is stored in the header.
        bool eos = false;

        // propIDs and properties are matched by position: the nth value sets the nth property, so
        // both arrays must keep the same order and length.
        SevenZip.CoderPropID[] propIDs =
		    {
                SevenZip.CoderPropID.DictionarySize,
                SevenZip.CoderPropID.PosStateBits,
                SevenZip.CoderPropID.LitContextBits,
                SevenZip.CoderPropID.LitPosBits,
                SevenZip.CoderPropID.Algorithm,
                SevenZip.CoderPropID.NumFastBytes,
                SevenZip.CoderPropID.MatchFinder,
                SevenZip.CoderPropID.EndMarker
		    };
        object[] properties =
		    {
                (Int32)(dictionary),
                (Int32)(posStateBits),
                (Int32)(litContextBits),
                (Int32)(litPosBits),
                (Int32)(algorithm),
                (Int32)(numFastBytes),
                mf,
                eos
		    };

        SevenZip.Compression.LZMA.Encoder encoder = new SevenZip.Compression.LZMA.Encoder();
        encoder.SetCoderProperties(propIDs, properties);
        // Writes the 5 property bytes first; UnZipDate reads exactly these 5 bytes back to
        // configure its decoder.
        encoder.WriteCoderProperties(outStream);
        Int64 fileSize;
        // Reading Length requires a seekable inStream. The stored size is the whole Length, not
        // what remains after Position, so the input should start at position 0.
        fileSize = inStream.Length;
        // Stores the size in 8 bytes, lowest byte first: 300 bytes (0x12C) is written as 2C 01 00
        // 00 00 00 00 00.
        for (int i = 0; i < 8; i++)
            outStream.WriteByte((Byte)(fileSize >> (8 * i)));
        // The -1 sizes let the encoder read until inStream ends rather than stopping at a given
        // count.
        encoder.Code(inStream, outStream, -1, -1, null);
    }
    // DeCompress a Zip
    public static byte[] UnZipDate(byte[] indate)
    {
        System.IO.MemoryStream inms = new System.IO.MemoryStream(indate);
        System.IO.MemoryStream outms = new System.IO.MemoryStream();
        UnZipDate(inms, outms);
        return outms.ToArray();
    }
    public static void UnZipDate(System.IO.Stream inStream, System.IO.Stream outStream)
    {
        byte[] properties = new byte[5];
        // The first 5 bytes configure the decoder; input shorter than that throws before any
        // decoding starts.
        if (inStream.Read(properties, 0, 5) != 5)
            throw (new System.Exception("input .lzma is too short"));
        SevenZip.Compression.LZMA.Decoder decoder = new SevenZip.Compression.LZMA.Decoder();
        decoder.SetDecoderProperties(properties);
        long outSize = 0;
        for (int i = 0; i < 8; i++)
        {
            int v = inStream.ReadByte();
            if (v < 0)
                throw (new System.Exception("Can't Read 1"));
            // Rebuilds the little-endian size one byte at a time: bytes 2C 01 00 ... give 0x2C |
            // (0x01 << 8) = 300.
            outSize |= ((long)(byte)v) << (8 * i);
        }
        // Everything after the 13-byte header counts as compressed data, which again needs a
        // stream that supports Length and Position.
        long compressedSize = inStream.Length - inStream.Position;
        // outSize tells the decoder when to stop writing, since the stream carries no end marker.
        decoder.Code(inStream, outStream, compressedSize, outSize, null);
    }
    
}
