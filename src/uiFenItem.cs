/*
 * Floating text that appears, rises 100 units while fading out over 3 seconds with ease-in, and
 * deactivates itself when the move ends.
 */
using UnityEngine;

public class uiFenItem : MonoBehaviour {
    [SerializeField]
    private UILabel lbTxt;

    GameObject objlbtxt;
    GameObject objSelf;

    void Awake()
    {
        objSelf = gameObject;
        objlbtxt = lbTxt.gameObject;
        Hide();
    }

    public void Show(string txt)
    {
        objSelf.SetActive(true);
        lbTxt.text = txt;
        // Position, scale and alpha are reset on each call, so a repeated Show restarts from the
        // same state. onFinished is cleared so Hide is attached only once.
        Transform tmptr = objlbtxt.transform;
        tmptr.localPosition = Vector3.zero;
        tmptr.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        lbTxt.alpha = 1.0f;
        TweenPosition tmpScale = TweenPosition.Begin(objlbtxt, 3, new Vector3(0f, 100f, 0f));
        tmpScale.method = UITweener.Method.EaseIn;
        TweenAlpha.Begin(objlbtxt, 3, 0f);
        tmpScale.onFinished.Clear();
        tmpScale.onFinished.Add(new EventDelegate(Hide));
    }

    public void Hide()
    {
        objSelf.SetActive(false);
    }
}
