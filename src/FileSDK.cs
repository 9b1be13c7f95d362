/*
 * Static file helpers that read whole files as UTF-8 text or bytes and write them after creating
 * the parent folder. The read helpers and WriteFilestr swallow every exception, returning null or
 * doing nothing, while WriteFileData lets exceptions through to the caller.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;

public class FileSDK
{
    public FileSDK()
    {
    }

    /// <summary>
    /// Returns everything before the last '/', so 'a/b/c.txt' gives 'a/b'; a path with no '/' makes
    /// Substring throw.
    /// </summary>
    public static String GetFileDir(String filepath)
    {
        return filepath.Substring(0, filepath.LastIndexOf('/'));

    }
    public static void MakeDir(String path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
    public static void MakeFileDir(String filepath)
    {
        String dir = GetFileDir(filepath);
        MakeDir(dir);
    }
    /// <summary>
    /// Reads the whole file in one call and decodes it as UTF-8; a missing file or any exception
    /// yields null.
    /// </summary>
    public static String GetFileStr(String filepath)
    {

        String str = null;
        try
        {
            if (File.Exists(filepath))
            {
                FileStream stream = System.IO.File.OpenRead(filepath);
                Byte[] arr = new Byte[stream.Length];
                stream.Read(arr, 0, (Int32)stream.Length);
                str = System.Text.Encoding.UTF8.GetString(arr);
                stream.Close();
            }
        }
        catch (Exception)
        {
        }
        return str;
    }
    public static Byte[] GetFileData(String filepath)
    {
        Byte[] arr = null;
        try
        {
            if (System.IO.File.Exists(filepath))
            {
                FileStream stream = System.IO.File.OpenRead(filepath);
                arr = new Byte[stream.Length];
                stream.Read(arr, 0, (Int32)stream.Length);
                stream.Close();
            }
        }
        catch (Exception)
        {
        }
        return arr;
    }

    /// <summary>
    /// Replaces any existing file with the UTF-8 bytes of con. Errors are ignored, so callers
    /// cannot tell whether the write happened.
    /// </summary>
    public static void WriteFilestr(String filepath, String con)
    {

        try
        {
            if (System.IO.File.Exists(filepath))
            {
                System.IO.File.Delete(filepath);
            }
            MakeFileDir(filepath);
            Byte[] arr = System.Text.Encoding.UTF8.GetBytes(con);
            FileStream stream = System.IO.File.Create(filepath);
            stream.Write(arr, 0, arr.Length);
            stream.Close();
        }
        catch (Exception)
        {
        }

    }
    public static void WriteFileData(String filepath, Byte[] arr)
    {
        if (System.IO.File.Exists(filepath))
        {
            System.IO.File.Delete(filepath);
        }
        MakeFileDir(filepath);
        FileStream stream = System.IO.File.Create(filepath);
        stream.Write(arr, 0, arr.Length);
        stream.Close();
    }
}
