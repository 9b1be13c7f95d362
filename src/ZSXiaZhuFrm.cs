/*
 * Top bar of the betting screen. It shows the player's name, head image, money, cap and current
 * bet, and holds five amount buttons. When IsCanEdu is true, each EduN handler lights only its own
 * button and passes its index to the game. choumaFlyAni uses the same index to pick the particle
 * object that flies from that button to a box. The attention animations slide a label in and out
 * while the mask is up, and warnTop flashes the cap label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 注加的头部窗口
/// </summary>
public class ZSXiaZhuFrm : MonoBehaviour
{
    /// <summary>
    /// Gates the amount, clear and repeat buttons; their handlers do nothing while it is false.
    /// </summary>
    public bool IsCanEdu { get; set; }          // 按钮状态

    [SerializeField]
    private UIGameSZ myUiGameZs;
    [SerializeField]
    private UITexture spUserHeadimg;
    [SerializeField]
    private UILabel lbUserName;
    [SerializeField]
    private UILabel lbUserMoney;
    [SerializeField]
    private UILabel lbFengding;
    [SerializeField]
    private UILabel lbCurMoney;
    [SerializeField]
    private UISprite[] EduLights;    //五个额度按钮的高亮
    [SerializeField]
    private GameObject[] EduAni;    //额度按钮点击后的粒子效果
    [SerializeField]
    private GameObject mask;

    public TweenPosition[] labels;
    /// <summary>
    /// startWarnTop alternates c1 (yellow) and c2 (red), and resetTopColor restores the same
    /// yellow.
    /// </summary>
    Color c1 = new Color(1f, 1f, 0f);//yellow
    Color c2 = new Color(1f, 0f, 0f);

    void Start()
    {
        foreach (var lb in labels)
        {
            lb.gameObject.SetActive(false);
        }
    }

    public void openMask()
    {
        mask.SetActive(true);
    }

    public void closeMask()
    {
        mask.SetActive(false);
    }

    public void Edu0()
    {
        if (IsCanEdu)
        {
            LightOn(0);
            myUiGameZs.XiaZhuEdu(0); //XiaZhueduid = 0
        }
    }

    public void Edu1()
    {
        if (IsCanEdu)
        {
            LightOn(1);
            myUiGameZs.XiaZhuEdu(1);//XiaZhueduid = 1
        }
    }

    public void Edu2()
    {
        if (IsCanEdu)
        {
            LightOn(2);
            myUiGameZs.XiaZhuEdu(2);
        }
    }

    public void Edu3()
    {
        if (IsCanEdu)
        {
            LightOn(3);
            myUiGameZs.XiaZhuEdu(3);
        }
    }

    public void Edu4()
    {
        if (IsCanEdu)
        {
            LightOn(4);
            myUiGameZs.XiaZhuEdu(4);
        }
    }

    /// <summary>
    /// Needs at least five highlights and leaves only the one at id enabled. An id outside 0 to 4
    /// turns all of them off.
    /// </summary>
    private void LightOn(int id)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i != id)
            {
                EduLights[i].enabled = false;
            }
            else
            {
                EduLights[i].enabled = true;
            }
        }
    }
    /// <summary>
    /// 注加额度清空
    /// </summary>
    public void XiaZhuClear()
    {
        if (IsCanEdu)
        {
            myUiGameZs.XiazhuClear();
        }
    }

    public void XiaZhuRepeat()
    {
        if (IsCanEdu)
        {
            myUiGameZs.XiazhuRepeat();
        }
    }

    /// <summary>
    /// 改变文本提示
    /// </summary>
    /// <param name="usermoney">Usermoney.</param>
    /// <param name="curmoney">Curmoney.</param>
    /// <param name="curfengding">Curfengding.</param>
    public void ChangeMsg(int usermoney, int curmoney, int curfengding)
    {
        lbUserMoney.text = usermoney.ToString();

        lbFengding.text = "封顶  " + curfengding.ToString();
        lbCurMoney.text = "下注  " + curmoney.ToString();
    }
    /// <summary>
    /// 筹码飞行动画
    /// </summary>
    /// <param name="target">Target.</param>
    public void choumaFlyAni(Transform target, int curEduid)
    {
        StartCoroutine(flyani(target, curEduid));
    }
    /// <summary>
    /// 筹码飞行动画的计时器
    /// </summary>
    /// <returns>The ani.</returns>
    /// <param name="target">Target.</param>
    private IEnumerator flyani(Transform target, int curEduid)
    {
        // EduAni and EduLights share the button index, so the two arrays must line up button by
        // button. Starting another flight from the same button within 0.5 s reuses and resets this
        // object.
        GameObject tmp = EduAni[curEduid];

        tmp.transform.position = EduLights[curEduid].transform.position;

        tmp.SetActive(true);
        var script = tmp.GetComponent<TweenTransform>();
        // The particle is placed on the button first. The tween then runs for 0.2 s to the target,
        // and the object is hidden 0.5 s after the start.
        script.ResetToBeginning();
        script.duration = 0.2f;
        script.from = tmp.transform;
        script.to = target;
        script.PlayForward();
        yield return new WaitForSeconds(0.5f);
        tmp.SetActive(false);
    }
    /// <summary>
    /// 开始注加时间提示循环
    /// </summary>
    /// <param name="second">Second.</param>
    /// unit 1 second
    public IEnumerator playStartAttentionAnimation(int second)
    {
        SoundHelper.Self.PlaySound("kaishile", false);
        // Yielding the nested coroutine means a caller that yields this one resumes only after the
        // label has left and the mask has closed.
        yield return StartCoroutine(attentionAnimation(0, second));
    }
    /// <summary>
    /// 结束注加时间提示循环
    /// </summary>
    /// <param name="second">Second.</param>
    public void playEndAttentionAnimation(int second)
    {
        SoundHelper.Self.PlaySound("stopxiazhu", false);
        // Started without returning the coroutine, so callers cannot wait for it to finish.
        StartCoroutine(attentionAnimation(1, second));
    }
    /// <summary>
    /// 循环提示动画注加设置
    /// </summary>
    /// <returns>The attention animation.</returns>
    /// <param name="labelIndex">Label index.</param>
    /// <param name="second">Second.</param>
    /// unit 1 second
    private IEnumerator attentionAnimation(byte labelIndex, int second)
    {
        // The mask stays up for second seconds in all. For second = 5, the label slides in from x
        // 540 during the first second, rests until 4, slides out to x -720 from 4 to 5, and then
        // the mask drops. A second of 1 or less starts the slide-out at once.
        mask.SetActive(true);
        var label = labels[labelIndex];
        label.gameObject.SetActive(true);

        label.ResetToBeginning();
        label.from = new Vector3(540f, 0f, 0f);
        label.to = Vector3.zero;
        label.duration = 1.0f;
        label.PlayForward();

        yield return new WaitForSeconds(second-1);

        label.ResetToBeginning();
        label.from = Vector3.zero;
        label.to = new Vector3(-720f, 0f, 0f);
        label.duration = 1.0f;
        label.PlayForward();

        yield return new WaitForSeconds(1f);

        mask.SetActive(false);
    }
    /// <summary>
    /// 设置用户信息
    /// </summary>
    /// <param name="player">Player.</param>
    public void setUserInfo(Player player)
    {
        lbUserName.text = player.Nick;
        spUserHeadimg.mainTexture = ResHelper.Self.GetHeadImg(player.HeadImgName);
        // The default head image is set first. A non-empty Newhead starts a download whose texture
        // replaces it in cb_loadHead, but only when ret is 0.
        if (player.Newhead != String.Empty)
        {
            GameWWW.GetHeadImg(player.Newhead, player.m_Uid, new GetImgCallBack(cb_loadHead));
        }
    }

    private void cb_loadHead(int ret, Texture2D Texure, object uid)
    {
        if (ret == 0)
        {
            spUserHeadimg.mainTexture = Texure;
        }
    }
    /// <summary>
    /// 注加到顶后提示闪烁
    /// </summary>
    public void warnTop()
    {
        SoundHelper.Self.PlaySound("cannotxiazhu", false);
        StartCoroutine(startWarnTop());
    }
    /// <summary>
    /// 注加闪烁动画
    /// </summary>
    /// <returns>The warn top.</returns>
    private IEnumerator startWarnTop()
    {
        // Red, yellow, red, yellow in half-second steps, ending on yellow after 1.5 s.
        lbFengding.color = c2;
        yield return new WaitForSeconds(0.5f);
        lbFengding.color = c1;
        yield return new WaitForSeconds(0.5f);
        lbFengding.color = c2;
        yield return new WaitForSeconds(0.5f);
        lbFengding.color = c1;
    }

    public void resetTopColor()
    {
        lbFengding.color = new Color(1, 1, 0);
    }

    public void resize()
    {
        gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
       // Reruns Start to hide both attention labels, then drops the mask.
       this.Start();
       mask.SetActive(false);
    }
}
