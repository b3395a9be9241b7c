/*
 * Shows the panel that asks whether a selected map tile should open its planet or its fleet. Enter
 * centres the camera on a valid selected point, locks camera control and slides the panel in from
 * the right. Each button handler clears inState and the listeners, slides the panel out and
 * switches state. The targets are planet management, fleet control, or the main state with the
 * selection cleared. Exit also starts the slide-out, so the panel leaves however the state ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StrategyChooseFleetPlaentState : StrategyState
{
	bool inState;
	
	public override void Enter()
	{
		base.Enter();
		inState = true;
		
		// Only a point that CheckPoint accepts moves the camera; the panel opens either way.
		if(owner.CheckPoint(owner.selectPoint))
		{
			owner.SetCam(owner.PointtoPos(owner.selectPoint));
		}
		
		owner.isCamControll = false;
		
		owner.tileSelectBack.anchoredPosition = owner.middleMenuTransformRight;
		owner.tileSelectBack.gameObject.SetActive(true);
		owner.tileSelectBack.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
	}
	
	protected override void AddListeners()
	{
		owner.tileSelectPlanetButton.onClick.AddListener(()=>{
			StartCoroutine(ISelectPlanet());
			});
			
		owner.tileSelectFleetButton.onClick.AddListener(()=>{
			StartCoroutine(ISelectFleet());
			});
			
		owner.tileSelectCancelButton.onClick.AddListener(()=>{
			StartCoroutine(INoSelect());
			});
	}
	
	protected override void RemoveListeners()
	{
		owner.tileSelectPlanetButton.onClick.RemoveAllListeners();
		owner.tileSelectFleetButton.onClick.RemoveAllListeners();
		owner.tileSelectCancelButton.onClick.RemoveAllListeners();
	}
	
	void Update()
	{
		// Right-click closes the panel only while it is shown. It plays the cancel button's click,
		// then takes the same path as pressing that button.
		if(inState && owner.tileSelectBack.gameObject.activeSelf && Input.GetMouseButtonUp(1))
		{
			owner.tileSelectCancelButton.GetComponent<CloseButton>().Click();
			StartCoroutine(INoSelect());
		}
	}
	
	public override void Exit()
	{
		inState = false;
		StartCoroutine(SelectPointButtonsOut());
		base.Exit();
	}
	
	#region Anim Output
	
	IEnumerator INoSelect()
	{
		inState = false;
		RemoveListeners();
		
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(SelectPointButtonsOut());
		// The point (-1,-1) replaces the selection before the main state takes over.
		owner.selectPoint = new Point(-1,-1);
		owner.ChangeState<StrategyMainState>();
	}
	
	IEnumerator SelectPointButtonsOut()
	{
		// Does nothing when the panel is already hidden. Otherwise it waits the same 0.2 s as the
		// slide before deactivating the panel.
		if(owner.tileSelectBack.gameObject.activeSelf)
		{
			owner.tileSelectBack.AnchorTo(owner.middleMenuTransformRight, 0.2f);
			yield return new WaitForSeconds(0.2f);
			
			owner.tileSelectBack.gameObject.SetActive(false);
		}
	}
	
	IEnumerator ISelectPlanet()
	{
		inState = false;
		RemoveListeners();
		
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		
		StartCoroutine(SelectPointButtonsOut());
		
		yield return new WaitForSeconds(0.2f);
		
		// Re-enables the top menu, save, load, exit, end-month and mission buttons before planet
		// management opens, and marks the manage tab as selected.
		owner.upUICtrl.policyButton.GetComponent<SelectButton>().Enable(true);
		owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Enable(true);
		owner.upUICtrl.manageButton.GetComponent<SelectButton>().Enable(true);
		owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Enable(true);
		owner.upUICtrl.systemButton.GetComponent<SelectButton>().Enable(true);
		owner.upUICtrl.saveButton.GetComponent<TalkUIButton>().Enable(true);
		owner.upUICtrl.loadButton.GetComponent<TalkUIButton>().Enable(true);
		owner.upUICtrl.exitButton.GetComponent<TalkUIButton>().Enable(true);
		
		owner.downUICtrl.endMonthButton.GetComponent<RightUIButton>().Enable(true);
		
		owner.missionCtrl.historyButton.GetComponent<ArrowLeftRightButton>().Enable(true);
		owner.missionCtrl.strategyButton.GetComponent<ArrowLeftRightButton>().Enable(true);
		
		owner.upUICtrl.manageButton.GetComponent<SelectButton>().Select();
		owner.ChangeState<StrategyPlanetManageState>();
	}
	
	IEnumerator ISelectFleet()
	{
		inState = false;
		RemoveListeners();
		
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		
		StartCoroutine(SelectPointButtonsOut());
		
		yield return new WaitForSeconds(0.2f);
		
		owner.ChangeState<StrategyFleetMainState>();
	}
	#endregion
	
}
