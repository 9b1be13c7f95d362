/*
 * Computes the great-circle distance between two latitude/longitude points given in degrees with
 * the haversine formula on a sphere of EARTH_RADIUS kilometres, and returns the result in metres
 * as a float.
 */
using System;
using UnityEngine;
public class GetDistance
{
     const double EARTH_RADIUS = 6378.137; //地球半径 
 
    /// <summary>
    /// Converts degrees to radians; 180 becomes π.
    /// </summary>
    static double rad(double d)
    {
        return d * Math.PI / 180.0;
    }
    public static float getdistance(double lat1, double lng1, double lat2, double lng2)
    {
      
        double radLat1 = rad(lat1);
        double radLat2 = rad(lat2);
        double a = radLat1 - radLat2;
        double b = rad(lng1) - rad(lng2);
        double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
        result = result * EARTH_RADIUS;
        // Kilometres times 10000, rounded, then divided by 10 gives metres to one decimal: 1.23456
        // km becomes 12345.6, rounds to 12346 and returns 1234.6.
        result = Math.Round(result * 10000) / 10.0;
        return (float)result;
    }
}
public class BaseJsonObj
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
}
public class CaishenJsonObj
{
    public int ret;
    public int value;
    public string type ;
    public string result;
    public string msg;
}
public class JianJinbiObj
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public int get_coin;
}
public class chatJsonObj
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    public chatarr8 arr8;
}
public class chatarr8
{
    public string stime;
}
