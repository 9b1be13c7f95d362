/*
 * Sends one HTTP request in a coroutine, starting overlapping retries. VelnetraWWW starts a first
 * WWW and then polls every started attempt once per frame. A failed attempt, or a newest attempt
 * older than the per-attempt timeout, starts another, up to TryCount. The first attempt to finish
 * without error wins and the others are disposed. If every attempt fails or the overall timeout
 * passes, the callback gets result 1 and a null WWW instead.
 */
using UnityEngine;
using System.Collections;

class HttpHelper
{
    /// <summary>
    /// result is 0 on success and 1 on failure. btime is Time.time after the optional delay, etime
    /// is Time.time at the end, and msg holds the accumulated log lines.
    /// </summary>
    public delegate void VelnetraWWWCallBack(int result, float btime, float etime, float delaytime, WWW www, string msg, object[] args);


    public static IEnumerator VelnetraWWW(string Url, WWWForm Form, int TryCount, float TimeOut, float delayTime, VelnetraWWWCallBack Callback, object[] args)
    {
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }
        string message = string.Empty;
        string msg = string.Empty;
        int index = 0;
        // Both arrays use the same clamp applied to TryCount below, so their length equals the
        // normalized TryCount that the cleanup loops walk.
        WWW[] www = new WWW[TryCount > 0 ? TryCount : 1];

        float alltime = TimeOut;
        float currtime = Time.time;
        float[] btime = new float[TryCount > 0 ? TryCount : 1];

        int state = -1;
        int create = 0;
        int errorCount = 0;

        if (TryCount <= 0)
        {
            TryCount = 1;
        }

        if (alltime <= 0)
        {
            // With no overall timeout each attempt gets five seconds: TryCount 3 and TimeOut 0
            // give alltime 15 and ptimeout 5, while TimeOut 12 gives ptimeout 4.
            alltime = TryCount * 5;
        }

        float ptimeout = alltime / TryCount;

        if (ptimeout <= 0)
        {
            ptimeout = 5;
        }

        msg = "VelnetraWWW is begin time=" + currtime + "  TryCount=" + TryCount + "  ptimeout=" + ptimeout + " TimeOut=" + TimeOut + "alltime=" + alltime + " Url=" + Url;
        message += msg + "\n";
        Debug.Log(msg);

        if (Form != null)
        {
            www[index] = new WWW(Url, Form);
        }
        else
        {
            www[index] = new WWW(Url);
        }

        btime[index] = Time.time;
        index++;
        msg = "VelnetraWWW: create index=" + (index - 1) + "  is timeout btime=" + btime[index - 1] + " now=" + Time.time;
        message += msg + "\n";
        Debug.LogWarning(msg);
        // yield return 1 resumes once per frame; state stays negative until an attempt succeeds or
        // the 1000000 sentinel ends the loop.
        while (state < 0)
        {
            yield return 1;
            create = 0;
            errorCount = 0;
            for (int ii = 0; ii < index; ii++)
            {
                if (www[ii] != null && www[ii].isDone)
                {
                    if (www[ii].error == null)
                    {
                        state = ii;
                        break;
                    }
                    msg = "VelnetraWWW err: time=" + Time.time + " www[" + ii + "].error=" + www[ii].error;
                    message += msg + "\n";
                    Debug.LogWarning(msg);
                    // Clearing the slot stops the failed attempt from being reported again and
                    // counts it in errorCount; create asks for a replacement.
                    www[ii] = null;
                    create = 1;
                }
                if (www[ii] == null)
                {
                    errorCount++;
                }
            }
            if (state < 0)
            {
                // Only the newest attempt is timed, so older slow attempts keep running and can
                // still win.
                if (www[index - 1] != null && Time.time - btime[index - 1] > ptimeout)
                {
                    create = 1;
                }
                // index <= TryCount - 1 keeps the new attempt inside the arrays.
                if (index <= TryCount - 1 && create > 0)
                {
                    if (Form != null)
                    {
                        www[index] = new WWW(Url, Form);
                    }
                    else
                    {
                        www[index] = new WWW(Url);
                    }
                    btime[index] = Time.time;
                    index++;
                    msg = "VelnetraWWW: create index=" + (index - 1) + "  is timeout btime=" + btime[index - 1] + " now=" + Time.time;
                    message += msg + "\n";
                    Debug.LogWarning(msg);
                }

                // errorCount reaches TryCount only after all TryCount attempts were started and
                // each one failed.
                if (errorCount >= TryCount)
                {
                    state = 1000000;
                }
                if (Time.time - currtime > alltime)
                {
                    state = 1000000;
                }
            }
        }
        msg = "VelnetraWWW is end endtime=" + Time.time + " state=" + state + "  index=" + index + "  errorCount=" + errorCount + "  url=" + Url;
        message += msg + "\n";
        Debug.LogWarning(msg);
        // The sentinel 1000000 is never below TryCount, so this branch means state is the index of
        // the winning attempt.
        if (state < TryCount)
        {
            for (int ii = 0; ii < TryCount; ii++)
            {
                if (ii != state && www[ii] != null)
                {
                    www[ii].Dispose();
                    www[ii] = null;
                }
            }
            if (Callback != null)
            {
                // The winning WWW is not disposed here; the callback receives it.
                Callback(0, currtime, Time.time, delayTime, www[state], message, args);
            }
        }
        else
        {
            for (int ii = 0; ii < TryCount; ii++)
            {
                if (www[ii] != null)
                {
                    www[ii].Dispose();
                }
                www[ii] = null;
            }

            if (Callback != null)
            {
                Callback(1, currtime, Time.time, delayTime, null, message, args);
            }
        }
    }

}
