/*
 * Backs the video settings panel. Show picks the entry in Screen.resolutions that matches the
 * stored width and height. The arrow handlers step that index through the list, and the scrollbar
 * sets the full-screen flag. Apply passes the chosen size and flag to Screen.SetResolution.
 */
using UnityEngine;
using UnityEngine.UI;

//视频设定菜单
public class VideoSettingController : MonoBehaviour {

	public Button leftButton;
	public Button rightButton;
	public Button applyButton;
	public Button backButton;
	public Text resolutionText;
	public Scrollbar fullScreenBar;
	/// <summary>
	/// Index into Screen.resolutions, shared by Show, the arrow handlers and Apply.
	/// </summary>
	public int resolutionNum;
	public bool full;

	public void Show()
	{
		Resolution[] resolutions = Screen.resolutions;
		for (int i = 0; i < resolutions.Length; i++)//循环寻找
		{
			if (resolutions[i].width == Informations.Instance.videoResolutionX && resolutions[i].height == Informations.Instance.videoResolutionY)
			{
				// If no entry matches, the loop leaves the previous index in place.
				resolutionNum = i;
				break;
			}
		}
		resolutionText.text = resolutions[resolutionNum].width + "x" + resolutions[resolutionNum].height;

		if (Informations.Instance.isfullScreen)
		{
			fullScreenBar.value = 1;
			full = true;
		}
		else
		{
			fullScreenBar.value = 0;
			full = false;
		}
	}

	public void ReduceResolution()
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		Resolution[] resolutions = Screen.resolutions;
		resolutionNum--;
		// Clamped at the lower end: stepping down from index 0 stays at 0.
		if (resolutionNum < 0)
			resolutionNum = 0;

		resolutionText.text = resolutions[resolutionNum].width + "x" + resolutions[resolutionNum].height;
	}

	public void AddResolution()
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		Resolution[] resolutions = Screen.resolutions;
		resolutionNum++;
		// Clamped at the upper end: with 5 entries, stepping up from index 4 stays at 4.
		if (resolutionNum >= resolutions.Length)
			resolutionNum = resolutions.Length - 1;

		resolutionText.text = resolutions[resolutionNum].width + "x" + resolutions[resolutionNum].height;
	}

	public void FullScreenCheck()
	{
		// Full screen only when the bar is exactly 1; any other position counts as windowed.
		if (fullScreenBar.value == 1)
		{
			full = true;
		}
		else
		{
			full = false;
		}
	}

	public void Apply()
	{
		Resolution[] resolutions = Screen.resolutions;
		// Uses the index and flag as they stand; nothing on screen changes until this runs.
		Screen.SetResolution(resolutions[resolutionNum].width, resolutions[resolutionNum].height, full);
	}
}
