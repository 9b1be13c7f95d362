/*
 * Audio manager reached through Self. It plays clips from a pool of at most 10 AudioSources cloned
 * from sourceAudio, reusing any disabled source that is not the background source. One-shot
 * sources disable themselves after their clip ends, which returns them to the pool. Background
 * music is a looping pool source that starts silent and is faded in with SetBackSound. Recorded
 * byte clips duck every other source while they play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundHelper : MonoBehaviour {

    AudioListener listener;
    [SerializeField]
    AudioSource sourceAudio;

    List<AudioSource> allAudio = new List<AudioSource>();

    GameObject backSound = null;
    AudioSource backSource = null;
    bool backSoundEnable = true;
    bool otherSoundEnable = true;
    float soundValBack = 1.0f;
    float soundValOther = 1.0f;

    static SoundHelper self = null;

    public static SoundHelper Self
    {
        get
        {
            return self;
        }
    }

    /// <summary>
    /// If the background source exists, this only enables or disables it. Otherwise enabling
    /// creates it and fades it to 0.8 of the background volume over 1.
    /// </summary>
    public bool BackSoundEnable
    {
        set
        {
            backSoundEnable = value;
            if (backSource != null)
            {
                backSource.enabled = value;
            }
            else
            {
                if (backSoundEnable)
                {
                    PlayBackSound();
                    SetBackSound(0.8f, 1);
                }
            }
        }
    }

    public bool OtherSoundEnable
    {
        set
        {
            otherSoundEnable = value;
        }
    }

    public float SoundValBack
    {
        set
        {
            soundValBack = value;
            if (backSource != null)
            {
                backSource.volume = soundValBack;
            }
        }
    }

    public float SoundValOther
    {
        // Applies to every pooled source except the background one, idle ones included.
        set
        {
            soundValOther = value;
            foreach (var v in allAudio)
            {
                if (v != backSource)
                {
                    v.volume = soundValOther;
                }
            }
        }
    }

    void Awake()
    {
        if (self == null)
        {
            self = this;
        }

        foreach (var v in allAudio)
        {
            v.enabled = false;
        }
    }

    public void Init(GameSet gset)
    {
        // A mute value of 0 means sound is on. Volumes come in hundredths, so 80 becomes 0.8.
        // Setting the field directly does not start music.
        backSoundEnable = gset.MusicMute == 0;
        otherSoundEnable = gset.SountMute == 0;

        SoundValBack = gset.MusicVoice/100f;
        SoundValOther = gset.SoundVoice /100f;
    }

    public void PlaySound(string name)
    {
        PlaySound(name, false);
    }

    public AudioSource PlaySound(string name, bool isloop)
    {
        // Looping requests skip the otherSoundEnable check, which lets background music play while
        // other sounds are off.
        if (!isloop && !otherSoundEnable)
        {
            return null;
        }
        AudioClip clip = ResHelper.Self.LoadSound(name);
        if (clip!=null)
		{
            AudioSource source = null;
            foreach (var v in allAudio)
            {
                if (v.enabled == false && v != backSource)
                {
                    source = v;
                    break;
                }
            }
            // Once 10 sources are busy, no source is found and the sound is dropped, but null is
            // still returned.
            if (source==null && allAudio.Count <10)
            {
                source =(AudioSource) Instantiate(sourceAudio);
                allAudio.Add(source);
                source.transform.parent = transform;
            }

            if(source!=null)
            {
                source.enabled = true;
                source.clip = clip;

                source.Play();
                source.loop = isloop;
                source.volume = soundValOther;

                if (!isloop)
                {
                    // The extra 0.1 keeps the source busy slightly past the clip end before it
                    // becomes reusable.
                    StartCoroutine(enabledSource(source, clip.length + 0.1f));
                }
            }
            return source;
        }

        return null;
    }

    public void PlayBackSound()
    {
        if (!backSoundEnable)
        {
            return;
        }

        if (backSound == null)
        {
            AudioSource source= PlaySound("back", true);
            if (source == null)
            {
                return;
            }
            // Starts silent so SetBackSound can fade it in.
            source.volume = 0;
            backSource = source;
            backSound = source.gameObject;
        }
    }

    public void SetBackSound(float to,float tm)
    {
        if (!backSoundEnable)
        {
            return;
        }

        if (backSound != null)
        {
            // Fades to the background volume scaled by to, over tm.
            TweenVolume.Begin(backSound, tm ,soundValBack * to);
        }
    }


    /// <summary>
    /// Cuts every source to a tenth of its volume.
    /// </summary>
    public void SoundOtherBegin()
    {
        foreach (var v in allAudio)
        {
            if (v != backSource)
            {
                v.volume = soundValOther * 0.1f;
            }
            else
            {
                v.volume = soundValBack * 0.1f;
            }
        }
    }

    /// <summary>
    /// Restores other sources fully and sets background volume to val times its setting.
    /// </summary>
    public void SoundOtherEnd(float val)
    {
        foreach (var v in allAudio)
        {
            if (v != backSource)
            {
                v.volume = soundValOther;
            }
            else
            {
                v.volume = soundValBack * val;
            }
        }
    }

    public void PlaySound(byte[] date,bool isloop)
    {
        AudioClip clip = RecordSound.byte2AudioClip(date);
        if (clip != null)
        {
            AudioSource source = null;
            foreach (var v in allAudio)
            {
                if (v.enabled == false && v != backSource)
                {
                    source = v;
                    break;
                }
            }
            if (source == null&& allAudio.Count <10)
            {
                source = (AudioSource)Instantiate(sourceAudio);
                allAudio.Add(source);
                source.transform.parent = transform;
            }

            if (source != null)
            {
                // Ducking runs first, and the new source's volume is set after it, so the
                // recording plays at twice the other-sound volume.
                Self.SoundOtherBegin();

                source.enabled = true;
                source.clip = clip;
                source.volume = soundValOther*2;
                source.Play();
                source.loop = isloop;
                if (!isloop)
                {
                    StartCoroutine(enabledSource(source, clip.length + 0.1f, true));
                    // When the clip ends, playEnd restores the others and leaves music at 0.3 of
                    // its setting.
                    StartCoroutine(playEnd(clip.length));
                }
            }
        }
    }

    IEnumerator playEnd(float time)
    {
        yield return new WaitForSeconds(time);
        Self.SoundOtherEnd(0.3f);
    }

    IEnumerator enabledSource(AudioSource ad, float time)
    {
        yield return new WaitForSeconds(time);
        ad.enabled = false;
    }

    IEnumerator enabledSource(AudioSource ad, float time, bool DestoryClip)
    {
        yield return new WaitForSeconds(time);
        ad.enabled = false;
        if (DestoryClip)
        {
            // Clearing the clip drops the reference to the clip built from the recorded bytes.
            ad.clip = null;
        }
    }

    public void PlayOper(byte playerIndex, PaiOper oper, byte pai)
    {
        int i = 0;
        int voiceType = Desk.Players[playerIndex].SoundID ;
        switch (oper)
        {
            case PaiOper.OPER_CHUPAI:
                // Play and win use the tile value as the sound number. Other operations use fixed
                // numbers, and unmatched ones use 0.
                i = pai;
                break;
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
                i = 51;
                break;
            case PaiOper.OPER_PENG:
                i = 52;
                break;
            case PaiOper.OPER_MGANG:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_AGANG:
                i = 53;
                break;
            case PaiOper.OPER_PIZI:
                if (pai == 5)
                {
                    i = 54;
                }
                else {
                    i = 56;
                }
               
                break;
            case PaiOper.OPER_LAIZIG:
                i = 55;
                break;
            case PaiOper.OPER_HU:
                i = pai;
                break;
            default:
                break;
        }
        // For example, voice type 2 with peng gives "1_2_0_52".
        string sound = string.Format("1_{0}_0_{1}", voiceType, i);
        PlaySound(sound, false);
    }
}
