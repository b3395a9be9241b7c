/*
 * Volume menu: Show puts the stored music and effect volumes on the two bars, and each bar's
 * callback writes its bar value back into Informations, applies it to SoundController, then saves
 * the config.
 */
using UnityEngine;
using UnityEngine.UI;

//声音设定菜单
public class AudioSettingController : MonoBehaviour {

	public Button backButton;
	public Scrollbar musicBar;
	public Scrollbar soundBar;

	public void Show()
	{
		musicBar.value = Informations.Instance.musicVolumn;
		soundBar.value = Informations.Instance.soundVolumn;
	}

	/// <summary>
	/// Bar callbacks: the new volume is applied and saved at once.
	/// </summary>
	public void MusicCheck()
	{
		Informations.Instance.musicVolumn = musicBar.value;
		SoundController.Instance.SetBackgroundMusicVolume(musicBar.value);
		RecordController.SaveConfig();
	}

	public void SoundCheck()
	{
		Informations.Instance.soundVolumn = soundBar.value;
		SoundController.Instance.SetEffectVolume(soundBar.value);
		RecordController.SaveConfig();
	}
}
