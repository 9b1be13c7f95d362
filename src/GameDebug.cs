/*
 * Formats byte and Int16 arrays as hex text for logging.
 */
using System;
using UnityEngine;

public class GameDebug
{
    public GameDebug()
    {
    }

    /// <summary>
    /// Produces uppercase hex pairs joined by '-', so {0x1A,0x2B} gives '1A-2B'.
    /// </summary>
    public static String PrintByte2String(Byte[] date)
    {
	    return(BitConverter.ToString(date));
    }
    public static String PrintByte2String(Byte[] date, int leng)
    {
	    return(BitConverter.ToString(date,0,leng));
    }

    /// <summary>
    /// Writes each value as lowercase hex after a space, so {10,-1} gives ' a ffff'; leng must not
    /// exceed the array's length.
    /// </summary>
    public static String PrintInt162String(Int16[] date, int leng)
    {
        String str = String.Empty;
	    for (int i=0;i<leng;i++)
	    {
		    str=str+ " " + date[i].ToString("x");
        }
	    return str;
    }	
    public static String PrintInt162String(Int16[] date)
    {
        String str = String.Empty;
        for (int i=0;i<date.Length;i++)
	    {
		    str=str+ " " + date[i].ToString("x");
        }
	    return str;
    }	
	
}
