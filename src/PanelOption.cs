using UnityEngine;
using Assets.Scripts.UI.Main;

/// <summary>
/// Option screen: music and effect sound, battle display switches and alarm switches, kept in
/// SystemOption (saved on close) and OptionUI; plus the gift code entry and the expert ("Daren")
/// button with its new mark.
/// </summary>
public class PanelOption : MonoBehaviour
{
	// Volumes a muted channel goes back to, the SystemOption defaults.
	private const float MUSIC_VOLUME = 0.5f;
	private const float SOUND_VOLUME = 0.7f;

	private Transform m_PanelSound;
	private Transform m_PanelSetting;
	private Transform m_PanelAlram;

	public void InitControl()
	{
		m_PanelSound = transform.FindChild("PanelSound");
		m_PanelSetting = transform.FindChild("PanelSetting");
		m_PanelAlram = transform.FindChild("PanelAlram");

		SetButton(m_PanelSound.FindChild("Button_Music"), "OnMusic");
		SetButton(m_PanelSound.FindChild("Button_Effect"), "OnEffect");
		SetButton(m_PanelSetting.FindChild("Button_Damage"), "OnDamage");
		SetButton(m_PanelSetting.FindChild("Button_GearExpBar"), "OnGearExpBar");
		SetButton(m_PanelSetting.FindChild("Button_SFX"), "OnSFX");
		SetButton(m_PanelAlram.FindChild("Button_Attack"), "OnAlramAttack");
		SetButton(m_PanelAlram.FindChild("Button_Friend"), "OnAlramFriend");
		SetButton(m_PanelAlram.FindChild("Button_Resource"), "OnAlramResource");
		SetButton(transform.FindChild("Button_GiftCode"), "OnGiftCode");
		SetButton(transform.FindChild("Button_Daren"), "OnDaren");
		SetButton(transform.FindChild("Button_Close"), "OnClose");

		transform.FindChild("Button_GiftCode").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1939);

		ShowDarenNew(false);
		Refresh();
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// Each switch shows its state with a "Check" sprite; the volume sliders show the volume.
	/// </summary>
	private void Refresh()
	{
		m_PanelSound.FindChild("Slider_Music").GetComponent<UISlider>().sliderValue = SystemOption.fMusicVolume;
		m_PanelSound.FindChild("Slider_Effect").GetComponent<UISlider>().sliderValue = SystemOption.fSoundVolume;
		SetCheck(m_PanelSound.FindChild("Button_Music"), SystemOption.fMusicVolume > 0f);
		SetCheck(m_PanelSound.FindChild("Button_Effect"), SystemOption.fSoundVolume > 0f);

		SetCheck(m_PanelSetting.FindChild("Button_Damage"), SystemOption.IsShowDamage);
		SetCheck(m_PanelSetting.FindChild("Button_GearExpBar"), SystemOption.IsShowGearExpBar);
		SetCheck(m_PanelSetting.FindChild("Button_SFX"), SystemOption.IsShowSFX);

		SetCheck(m_PanelAlram.FindChild("Button_Attack"), OptionUI.bAlramAttack);
		SetCheck(m_PanelAlram.FindChild("Button_Friend"), OptionUI.bAlramFriend);
		SetCheck(m_PanelAlram.FindChild("Button_Resource"), OptionUI.bAlramResource);
	}

	private void SetCheck(Transform button, bool isChecked)
	{
		button.FindChild("Check").gameObject.SetActive(isChecked);
	}

	void OnMusic()
	{
		SystemOption.fMusicVolume = SystemOption.fMusicVolume > 0f ? 0f : MUSIC_VOLUME;
		SoundMng.GetInstance().SetMusicVolume(SystemOption.fMusicVolume);
		Refresh();
	}

	void OnEffect()
	{
		SystemOption.fSoundVolume = SystemOption.fSoundVolume > 0f ? 0f : SOUND_VOLUME;
		SoundMng.GetInstance().SetSoundVolume(SystemOption.fSoundVolume);
		Refresh();
	}

	void OnDamage()
	{
		SystemOption.IsShowDamage = !SystemOption.IsShowDamage;
		Refresh();
	}

	void OnGearExpBar()
	{
		SystemOption.IsShowGearExpBar = !SystemOption.IsShowGearExpBar;
		// The exp bars of placed gear are switched at once.
		SystemOption.Apply();
		Refresh();
	}

	void OnSFX()
	{
		SystemOption.IsShowSFX = !SystemOption.IsShowSFX;
		Refresh();
	}

	void OnAlramAttack()
	{
		OptionUI.bAlramAttack = !OptionUI.bAlramAttack;
		Refresh();
	}

	void OnAlramFriend()
	{
		OptionUI.bAlramFriend = !OptionUI.bAlramFriend;
		Refresh();
	}

	void OnAlramResource()
	{
		OptionUI.bAlramResource = !OptionUI.bAlramResource;
		Refresh();
	}

	/// <summary>
	/// Options are saved first, because ShowGiftCode closes this screen.
	/// </summary>
	void OnGiftCode()
	{
		SystemOption.Save();
		UIMng.SELF.ShowGiftCode(true);
	}

	/// <summary>
	/// The expert button leads to the mastery screen; seeing it clears its new mark.
	/// </summary>
	void OnDaren()
	{
		ShowDarenNew(false);
		OnClose();
		SceneMng.GetInstance().ShowMastery();
	}

	public void ShowDarenNew(bool flag)
	{
		transform.FindChild("Button_Daren").FindChild("Sprite_New").gameObject.SetActive(flag);
	}

	void OnClose()
	{
		SystemOption.Save();
		UIMng.SELF.HideOption();
	}
}
