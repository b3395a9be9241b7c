/*
 * Marks the button of Controller.languageSelect as selected; any value other than CN or TC falls
 * back to EN, index 0.
 */
using UnityEngine;
using UnityEngine.UI;

//语言设定菜单
public class LanguageSetting : MonoBehaviour {

	public Button backButton;
	/// <summary>
	/// 0 EN, 1 CN, 2 TC; each carries a SelectOption.
	/// </summary>
	public Button[] languageButton;

	public void Show()
	{
		if (Controller.languageSelect == "CN")
			SelectShow(1);
		else if (Controller.languageSelect == "TC")
			SelectShow(2);
		else
			SelectShow(0);
	}

	/// <summary>
	/// An index outside the array deselects every button.
	/// </summary>
	public void SelectShow(int index)
	{
		for (int i = 0; i < languageButton.Length; i++)
		{
			languageButton[i].GetComponent<SelectOption>().Select(i == index);
		}
	}
}
