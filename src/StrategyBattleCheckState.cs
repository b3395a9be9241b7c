/*
 * Runs the counsellor check before a month ends. Enter locks camera control and starts MoveCenter,
 * which tests the player faction for affordable research and for fleets that can still act. It
 * then asks a two-button question, or ends the month at once. The answers lead to the enemy month,
 * the policy screen or the main state. Each exit coroutine drops instate and clears the dialogue
 * buttons, so a choice, or a right-click handled in Update, takes effect only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class StrategyBattleCheckState : StrategyState
{
	bool instate;
	
	public override void Enter()
	{
		base.Enter();
		owner.isCamControll = false;
		instate = true;
		StartCoroutine(MoveCenter());
	}
	
	/// <summary>
	/// Empty because MoveCenter attaches the ok and cancel handlers itself, once it knows which
	/// question it asked.
	/// </summary>
	protected override void AddListeners()
	{
		
	}
	
	protected override void RemoveListeners()
	{
		// Clears every handler on the shared dialogue buttons, so none of them fires in the next
		// state.
		owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
		owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
	}
	
	public override void Exit()
	{
		base.Exit();
	}
	
	void Update()
	{
		// Right-click acts as cancel. It repeats MoveCenter's research test, so it goes to the
		// policy screen or back to the main state, the same target the cancel handler has, then
		// plays the cancel button's click.
		if(Input.GetMouseButtonUp(1) && instate)
		{
			Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
			
			bool isLearning = false;
			for(int i = 0; i < Informations.policyNum; i ++)
			{
				// Any policy whose learned flag equals 1 rules out the research prompt.
				if(playerFaction.policyStatus[i].learned == 1)
				{
					isLearning = true;
					break;
				}
			}
			
			bool ableLearn = false;
			if((!isLearning) && (playerFaction.GetAblePolicy().Count > 0))
			{
				// Walks grades from the count down to 2. With 3 able policies it checks the costs
				// of grades 3 and 2, and stops at the first one the player's gold covers.
				for(int i = playerFaction.GetAblePolicy().Count - 1; i > 0; i --)
				{
					int gradeTemp = i + 1;
					int goldCost = playerFaction.GetPolicyNeedGold(gradeTemp);
					
					if(playerFaction.gold >= goldCost)
					{
						ableLearn = true;
						break;
					}
				}
			}
			
			if(ableLearn)
			{
				StartCoroutine(IGoPolicyButton());
			}
			else
			{
				StartCoroutine(IBackButton());
			}
			owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
		}
	}
	
	IEnumerator MoveCenter()
	{
		Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
		
		int counsellorId = playerFaction.GetCounsellor();
		
		bool isLearning = false;
		for(int i = 0; i < Informations.policyNum; i ++)
		{
			if(playerFaction.policyStatus[i].learned == 1)
			{
				isLearning = true;
				break;
			}
		}
		
		bool ableLearn = false;
		if((!isLearning) && (playerFaction.GetAblePolicy().Count > 0))
		{
			for(int i = playerFaction.GetAblePolicy().Count - 1; i > 0; i --)
			{
				int gradeTemp = i + 1;
				int goldCost = playerFaction.GetPolicyNeedGold(gradeTemp);
				
				if(playerFaction.gold >= goldCost)
				{
					ableLearn = true;
					break;
				}
			}
		}
		
		
		
		bool ableMove = false;
		for(int i = playerFaction.fleets.Count - 1; i >= 0; i --)
		{
			// One fleet that is not lost and has not finished acting is enough to offer going back
			// to the main state.
			if((playerFaction.fleets[i].lost == 0) && (playerFaction.fleets[i].actOver == false))
			{
				ableMove = true;
				break;
			}
		}
		
		string text = LanguageCollect.Instance.GetMenuName(playerFaction.leaderTitle);
		// If research is possible it takes priority over unmoved fleets. When neither applies, no
		// dialogue is shown, and the month ends directly.
		if(ableLearn)
		{
			text += LanguageCollect.Instance.GetMenuName(2231);
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellorId, text, 1856, 2230));
			owner.dialogueCtrl.okButton.onClick.AddListener(()=>{
				StartCoroutine(IEndMonthButton());
				});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(()=>{
				StartCoroutine(IGoPolicyButton());
				});
		}
		else if(ableMove)
		{
			text += LanguageCollect.Instance.GetMenuName(2232);
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellorId, text, 1856, 1830));
			owner.dialogueCtrl.okButton.onClick.AddListener(()=>{
				StartCoroutine(IEndMonthButton());
				});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(()=>{
				StartCoroutine(IBackButton());
				});
		}
		else
		{
			StartCoroutine(IEndMonthButton());
		}
	}
	
	IEnumerator MoveRight()
	{
		yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
		
		owner.ChangeState<StrategyMainState>();
	}
	
	IEnumerator IGoPolicyButton()
	{
		instate = false;
		RemoveListeners();
		
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		
		yield return new WaitForSeconds(0.2f);
		
		yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
		
		owner.ChangeState<StrategyPolicyState>();
	}
	
	IEnumerator IEndMonthButton()
	{
		instate = false;
		RemoveListeners();
		
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		
		yield return new WaitForSeconds(0.2f);
		
		// The top bar slides away while the dialogue moves out, and is hidden once MoveOut
		// finishes.
		owner.strategyUpUI.AnchorTo(owner.upMenuTransformUp, 0.2f);
		
		yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
		owner.strategyUpUI.gameObject.SetActive(false);
		Informations.Instance.actingFaction = 0;
		
		owner.ChangeState<StrategyEnemyMonthState>();
	}
	
	IEnumerator IBackButton()
	{
		instate = false;
		RemoveListeners();
		
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(MoveRight());
	}
}
