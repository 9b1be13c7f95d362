/*
 * Settings panel with music and sound volume sliders and mute toggles, plus a help view whose tabs
 * switch between rules, title and FAQ text. Show copies the stored 0–100 volumes into 0–1 slider
 * values and the mute flags (1 means muted) into the toggles. Each change handler writes the value
 * back to GameConfig.GameSetConfig and pushes it into SoundHelper. NGUI's interface sound volume
 * follows the sound volume unless sound is muted. Changes persist only when btnCloseOnClick saves
 * the config.
 */
using UnityEngine;

public class UIFrmSeting : UIFrmBase
{
    [SerializeField] private  GameObject Set;
	[SerializeField] private  UISlider MusicSlider;
    [SerializeField] private  UIToggle MusicMuteIco;
    [SerializeField] private  UISlider SoundSlider;
    [SerializeField] private  UIToggle SoundMuteIco;
    [SerializeField] private  GameObject Help;
    [SerializeField] private  UILabel lbContent;
    [SerializeField] private  UIToggle[] ToggleType;
    [SerializeField] private  UIPanel PanelContent;


	
	public  override  void  Show()
    {
        base .Show();
        // Stored volumes are 0–100 and sliders are 0–1, so a stored 80 shows as 0.8.
        MusicSlider.value =GameConfig.GameSetConfig.MusicVoice /100f;
        MusicMuteIco.value = GameConfig.GameSetConfig.MusicMute == 1;
        SoundSlider.value = GameConfig.GameSetConfig.SoundVoice / 100f;
        SoundMuteIco.value = GameConfig.GameSetConfig.SountMute == 1;
        Set.SetActive(true);
        Help.SetActive(false);
    }
    #region 配置
    public void MusicSliderChange()
    {
        // SetMusicVoice receives the raw 0–1 slider fraction, and SoundHelper gets the same
        // fraction.
        GameConfig.GameSetConfig.SetMusicVoice(MusicSlider.value);
        SoundHelper.Self.SoundValBack = MusicSlider.value;
    }
    public void MusicMuteIcoOnClick()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "SYSSet click_Music");
        GameConfig.GameSetConfig.MusicMute = MusicMuteIco.value ? 1 : 0;
        SoundHelper.Self.BackSoundEnable = GameConfig.GameSetConfig.MusicMute == 0;
    }
    public void SoundSliderChange()
    {
        GameConfig.GameSetConfig.SetSoundVoice(SoundSlider.value);
        SoundHelper.Self.SoundValOther = SoundSlider.value;
        // The NGUI volume is recomputed from the stored 0–100 value, and mute always wins. For
        // example, SoundVoice 50 unmuted gives 0.5, and muted gives 0.
        if (GameConfig.GameSetConfig.SountMute == 0)
        {
            NGUITools.soundVolume =( GameConfig.GameSetConfig.SoundVoice / 100f);
        }
        else
        {
            NGUITools.soundVolume = 0;
        }
    }
    public void SoundMuteIcoOnClick()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "SYSSet click_Sound");
        // A toggle that is on means muted (1), so OtherSoundEnable is its inverse.
        GameConfig.GameSetConfig.SountMute = SoundMuteIco.value ? 1 : 0;
        SoundHelper.Self.OtherSoundEnable = GameConfig.GameSetConfig.SountMute == 0;
        if (GameConfig.GameSetConfig.SountMute == 0)
        {
            NGUITools.soundVolume = (GameConfig.GameSetConfig.SoundVoice / 100f);
        }
        else
        {
            NGUITools.soundVolume = 0;
        }
    }
    #endregion
    public void btnCloseOnClick()
    {
        Hide();
        // Settings are written to storage only here, so edits survive only if the panel is closed
        // through this button.
        ConfigManage.SaveGameSet(GameConfig.GameSetConfig);
    }
    #region 帮助
    public void btnHelpOnClick()
    {
        Help.SetActive(true);
        Set.SetActive(false);
        lbContent.text = GameConfig.GameRuleXmlConfig.RuleText;
		// Refits the label's collider to the new text size so that the whole text area can be
		// dragged in the scroll panel.
		NGUITools.AddWidgetCollider(lbContent.gameObject);
        // Forcing the first tab and calling the handler directly makes the rules text show even
        // when that toggle was already on.
        ToggleType[0].value = true;
        ToggleTypeOnClick();
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "SYSSet click_Help");
    }
    public void ToggleTypeOnClick()
    {
        // Only the first toggle that is on is used: index 0 shows the rules, 1 the title text and
        // 2 the FAQ.
        for (int i = 0; i < ToggleType.LongLength; i++)
        {
            if (ToggleType[i].value)
            {
                if (i == 0)
                {
                    lbContent.text = GameConfig.GameRuleXmlConfig.RuleText;
					NGUITools.AddWidgetCollider(lbContent.gameObject);
                }
                else if (i == 1)
                {
                    lbContent.text = GameConfig.GameFAQAndTitleConfig.Title;
					NGUITools.AddWidgetCollider(lbContent.gameObject);
                }
                else if (i == 2)
                {
                    lbContent.text = GameConfig.GameFAQAndTitleConfig.FAQText;
					NGUITools.AddWidgetCollider(lbContent.gameObject);
                }
                // Resetting the panel position and clip offset makes new text start from the top
                // instead of the previous scroll point.
                PanelContent.transform.localPosition = new Vector3(0f, 0f, 0f);
                PanelContent.clipOffset = Vector2.zero;
                break;
            }
        }
    }
    #endregion
}
