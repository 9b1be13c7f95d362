/*
 * Each betting box adds itself to a static map keyed by its numeric object name and takes the chip
 * frame from its parent, to which it forwards clicks. displayWonBox starts a rotating light on
 * every box that holds a chip bet in the current prize results, and hideWonBox stops all of them.
 * Instance refers to whichever box ran Awake last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZSXiaZhuBox: MonoBehaviour {

    public static ZSXiaZhuBox Instance { get;private set; }

    static Dictionary<int,ZSXiaZhuBox> list;

    ZSChouMaXiaZhuFrm mychoumaxiazhu;
    GameObject objlight;
    bool isHint;

    static ZSXiaZhuBox()
    {
        list = new Dictionary<int, ZSXiaZhuBox>(32);
    }

    void Awake()
    {
        ZSXiaZhuBox.Instance = this;

        // The object name must parse as an integer. A later box with the same name replaces the
        // earlier one in the map.
        var id = int.Parse(gameObject.name);
        if (list.ContainsKey(id))
        {
            list.Remove(id);
        }
        list.Add(int.Parse(gameObject.name), this);

        var parentTransform = transform.parent;
        mychoumaxiazhu = parentTransform.GetComponent<ZSChouMaXiaZhuFrm>();

        objlight = gameObject.GetComponentInChildren<UITexture>().gameObject;
        objlight.SetActive(false);
    }

    void OnClick()
    {
        playClickAnimation();
        mychoumaxiazhu.GetcurXiaZhu(gameObject);
    }

    private void playClickAnimation()
    {
    }

    public void displayWonBox()
    {
        var results = UIGameSZ.Instance.prizeResults;
        for (var i = 0; i < results.Length; i++)
        {
            if (results[i].xiazhuChouma == 0)
            {
                continue;
            }
            // Looks the box up by xiazhuBoxId; an id with no registered box throws
            // KeyNotFoundException.
            StartCoroutine(ZSXiaZhuBox.list[results[i].xiazhuBoxId].setWinHint());
        }
    }

    public void hideWonBox()
    {
        foreach (var box in ZSXiaZhuBox.list.Values)
        {
            box.resetWinHint();
        }
    }

    private IEnumerator setWinHint()
    {
        isHint = true;
        objlight.SetActive(isHint);

        int x = 0;
        // Turns the light one degree per frame until resetWinHint clears isHint.
        while(isHint)
        {
            objlight.transform.localRotation = Quaternion.Euler(0, 0, x++);
            yield return 1;
        }
    }

    private void resetWinHint()
    {
        isHint = false;
        objlight.SetActive(isHint);
    }
}
