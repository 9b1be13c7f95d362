/*
 * Records microphone audio into an AudioClip and packs it as a 14-byte header plus two bytes per
 * sample, then compresses it with Zip.ZipDate. The reverse path unzips the data and rebuilds a
 * mono AudioClip. BeginMicrophone must run before EndMicrophone, because btime and etime set how
 * many seconds get packed. Recording runs as a coroutine on MessageLogic.instance and uses the
 * first microphone device.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Collections;
using System.IO;

public enum RegRecordResult
{
    Succ,//成功 
    SoundTooShort,//声音过短
    ServerIsBusy,//该设备无法找到麦克风
    UnknowError,//未知错误
};

public delegate void BeginRecord_CallBack(int sec);
public class RecordSound
{    
    /// <summary>
    /// Sample rate used both for recording and for the header; the decoder reads its rate from the
    /// header instead.
    /// </summary>
    const int frequency = 11025;
    const short ver = 1;
    /// <summary>
    /// 内存里的录音音频
    /// </summary>
    public AudioClip RecordAudio;
    private float btime, etime;

    String LastSoundName = "recordsound";

    public BeginRecord_CallBack Event_BeginCallBack;

    public RecordSound(AudioSource au)
    {
    }

    public static int maxTime = 10;
    public void BeginMicrophone(BeginRecord_CallBack callback)
    {
        // Needs MessageLogic.instance to be live, since the coroutine runs on it.
        MessageLogic.instance.StartCoroutine(IE_BeginMicrophone(callback));
    }

    IEnumerator IE_BeginMicrophone(BeginRecord_CallBack callback)
    {
        // The callback gets 0 when there is no device, 1 when permission is refused, and the
        // literal 10 once recording starts.
        if (Microphone.devices.Length <= 0)
        {
            if (callback != null)
            {                
                callback(0);
            }
            yield break;
        }
        yield return Application.RequestUserAuthorization(UserAuthorization.Microphone);
        if (Application.HasUserAuthorization(UserAuthorization.Microphone))
        {
            RecordAudio = Microphone.Start(Microphone.devices[0], false,maxTime, frequency);
            btime = Time.time;            
            if (callback != null)
            {                
                callback(10);
            }
        }
        else
        {
            //没授权麦克风            
            if (callback != null)
            {                
                callback(1);
            }
        }
    }




    public byte[] EndMicrophone()
    {
        // Stops the first device, as in BeginMicrophone; the elapsed time then limits how much
        // data is saved.
        Microphone.End(Microphone.devices[0]);
        etime = Time.time;
        return SaveRecordAudio();
    }

    public void PlayRecordAudio()
    {
    }
    /// <summary>
    /// 将录音打包压缩
    /// </summary>
    public byte[] SaveRecordAudio()
    {
        if (RecordAudio != null)
        {
            // Seconds are capped at maxTime and rounded up. For example, 3.2 s becomes 4, so a
            // mono clip gives 4*11025 floats and 88200 data bytes.
            float secTime = etime - btime;
            if (secTime > maxTime)
            {
                secTime = maxTime;
            }
            int iSec = (int)secTime;
            if (iSec < secTime)
            {
                iSec += 1;
            }

            //数据格式 头14个字节
            //2 版本
            //4 
            //4 
            //4 

            //--------------
            byte[] dat = AudioClip2byte(RecordAudio, iSec);
            byte[] head = soundhead2byte(iSec, dat.Length);
            //压缩包 

            byte[] compress= new byte[head.Length + dat.Length];
            Array.Copy(head, 0, compress, 0, head.Length);
            Array.Copy(dat, 0, compress, head.Length, dat.Length);
            // The header goes in front of the data, and the two are compressed together as one
            // block.
            byte[] ret = Zip.ZipDate(compress);
            return ret;
        }
        return null;
    }
    
    public void ReadAudioByFile()
    {
        // Reads the fixed recordsound name under GameConfig.GameDataPath. The overload below reads
        // from Application.persistentDataPath instead.
        byte[] mp3 = FileSDK.GetFileData(GameConfig.GameDataPath + LastSoundName + ".mp3");
        if (mp3 != null)
        {
            byte[] ret = Zip.UnZipDate(mp3);
            RecordAudio = byte2AudioClip(ret);
        }
    }

    public void ReadAudioByFile(string filename)
    {
        byte[] mp3 = FileSDK.GetFileData(Application.persistentDataPath + "/" + filename + ".mp3");
        if (mp3 != null)
        {
            byte[] ret = Zip.UnZipDate(mp3);
            RecordAudio = byte2AudioClip(ret);
        }
    }
    #region 声音编解码

    private byte[] float2byte(float[] data)
    {
        // Keeps only bytes 2 and 3 of each 4-byte float. Those are the high half on little-endian
        // hosts, so each sample shrinks to 2 bytes and the lower mantissa bits are dropped.
        byte[] ret = new byte[data.Length * 2];
        byte[] tmp;
        int idx = 0;
        for (int i = 0; i < data.Length; i++)
        {
            tmp = BitConverter.GetBytes(data[i]);
            for (int j = 2; j < 4; j++)
            {
                ret[idx++] = tmp[j];
            }
        }
        return ret;
    }

    private static float[] byte2float(byte[] data)
    {
        // Puts each byte pair back into the high half of a zeroed 4-byte buffer, so the restored
        // floats have zero low bits; an odd trailing byte is ignored.
        int nlen = data.Length / 2;
        int idx = 0;
        byte[] tmp = new byte[4];
        float[] ret = new float[nlen];
        float val;
        for (int i = 0; i < nlen; i++)
        {
            tmp[2] = data[i * 2];
            tmp[3] = data[i * 2 + 1];
            val = BitConverter.ToSingle(tmp, 0);
            ret[idx++] = val;
        }
        return ret;
    }

    private byte[] soundhead2byte(int len,int size)
    {
        // Layout: version at offset 0 (2 bytes), seconds at 2, frequency at 6, data size at 10 (4
        // bytes each).
        byte[] data = new byte[14];        
        byte[] dV = BitConverter.GetBytes(ver);        
        byte[] dL = BitConverter.GetBytes(len);
        byte[] dF = BitConverter.GetBytes(frequency);
        byte[] dS = BitConverter.GetBytes(size);

        Array.Copy(dV, 0, data, 0, dV.Length);
        Array.Copy(dL, 0, data, 2, dL.Length);
        Array.Copy(dF, 0, data, 6, dF.Length);
        Array.Copy(dS, 0, data, 10, dS.Length);
        return data;
    }

    private static void byte2sound(byte[] data, ref short ver,ref int len,ref int freq,ref int size)
    {

        ver = BitConverter.ToInt16(data, 0);
        len = BitConverter.ToInt32(data, 2);
        freq = BitConverter.ToInt32(data, 6);
        size = BitConverter.ToInt32(data, 10);        
    }

    private byte[] AudioClip2byte(AudioClip audio,int len)
    {

        Debug.Log("samples=" + audio.samples + " channels= " + audio.channels+"len="+audio.length);        
        // The buffer holds len seconds of samples for every channel, read from the start of
        // RecordAudio.
        float[] data = new float[len * frequency * audio.channels];

        RecordAudio.GetData(data, 0);        
        return float2byte(data);
        
    }

    /// <summary>
    /// 解码声音
    /// </summary>
    public static AudioClip byte2AudioClip(byte[] data)
    {
        // Strips the 14-byte header and builds a one-channel clip of freq*len samples from the
        // rest. The stored size field is read but not used.
        byte[] dat = new byte[data.Length-14];
        int len = 0;
        int freq = 0;
        int size = 0;
        short ver=0;
        byte2sound(data, ref ver, ref len, ref freq, ref size);
        Array.Copy(data, 14, dat, 0, dat.Length);
        AudioClip ac = AudioClip.Create("MySinoid", freq * len, 1, freq, false, false);
        float[] dfff = byte2float(dat);
        ac.SetData(dfff, 0);        
        return ac;

    }
    #endregion
}
