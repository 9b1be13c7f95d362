/*
 * Keeps a logo sprite atlas in static state and loads text assets from Resources. A coroutine
 * downloads an asset bundle, stores its UIAtlas in LogoAssetAtlas and then hands the request to
 * the callback. GetUinfo_Logo reads sprites from that atlas by numeric type, so it returns null
 * until a load has set it.
 */
using UnityEngine;
using System.Collections;

public class HallResHelper : MonoBehaviour
{
    public static UIAtlas LogoAssetAtlas = null;

    public static TextAsset LoadTexgAsset(string path)
    {
        // Logs an error on a missing path and returns null to the caller.
        TextAsset tex = (TextAsset)Resources.Load(path);
        if (tex == null)
        {
            Debug.LogError(" load " + path + "  false");
        }
        return tex;
    }



    public static void DownLoadRes(string url, MonoBehaviour mon, DownLoadCallBack callback)
    {

    }


    static IEnumerator IE_DownLoadRes(string url, MonoBehaviour mon, DownLoadCallBack callback)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.assetBundle != null)
        {
            try
            {
                // A failed load leaves the atlas null, so later logo lookups return null.
                LogoAssetAtlas = www.assetBundle.Load("UILogoAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            catch (System.Exception)
            {
                LogoAssetAtlas = null;
            }
        }
        // The callback runs even when no bundle arrived.
        if (callback != null)
        {
            callback(www);
        }

    }

    public static UISpriteData GetUinfo_Logo(int type, ref UIAtlas Atlas)
    {
        if (LogoAssetAtlas == null)
        {
            return null;
        }
        Atlas = LogoAssetAtlas;
        // The sprite name is the type in decimal, so type 3 looks up sprite "3".
        return LogoAssetAtlas.GetSprite(type.ToString());
    }

}
