using UnityEngine;
using UnityEngine.UI;

//战斗设定菜单
public class BattleOptionUI : MonoBehaviour {

	public Button backButton;
	public Scrollbar fightViewBar;
	public Scrollbar gridViewBar;

	/// <summary>
	/// The bars act as two-state switches at 0 or 1.
	/// </summary>
	public void Show()
	{
		fightViewBar.value = Informations.Instance.isfightView ? 1 : 0;
		gridViewBar.value = Informations.Instance.isGridView ? 1 : 0;
	}

	/// <summary>
	/// Bar callbacks: only a bar exactly at 1 counts as on; the choice is saved at once.
	/// </summary>
	public void FightViewCheck()
	{
		Informations.Instance.isfightView = fightViewBar.value == 1;
		RecordController.SaveConfig();
	}

	public void GridViewCheck()
	{
		Informations.Instance.isGridView = gridViewBar.value == 1;
		RecordController.SaveConfig();
	}
}
