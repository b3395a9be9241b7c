/*
 * Animates one three-soldier infantry unit in a battle scene: entering, standing, charging off to
 * the left, and taking a hit from an enemy weapon. SetTroop must run first, because it stores the
 * troop, decides from current against maximum power how many of the three soldiers are shown, and
 * sets soldierCount, which every coroutine loops over. Move and Stand bring the active soldiers
 * from their begin points to their stand points, and Attack runs them to their leave points.
 * Attack raises isLeave so that the next Stand replays the entry before settling. EnemyHit picks
 * one random active soldier, plays a weapon-specific incoming effect against it chosen by
 * enemyWeapon.id, and on a kill hides that soldier after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightUnit68 : MonoBehaviour, IFightUnit
{
	//普通步兵
	Vector3[] beginPoints=new Vector3[3]
										{
										new Vector3(6f,-0.03f,0f),
										new Vector3(6.8f,-0.46f,-0.2f),
										new Vector3(4.4f,0.43f,0.2f)
										};
	/// <summary>
	/// Resting positions; Stand and EnemyHit snap active soldiers here before animating, so any
	/// half-finished tween is discarded.
	/// </summary>
	Vector3[] standPoints=new Vector3[3]
										{
										new Vector3(0f,-0.03f,0f),
										new Vector3(-0.7f,-0.46f,-0.2f),
										new Vector3(-0.6f,0.43f,0.2f)
										};
	/// <summary>
	/// Exit positions far to the left, used as Attack's tween targets; slot 1 travels from -0.7 to
	/// -15.7, so it covers 15 units in the same second that slot 0 covers 12.
	/// </summary>
	Vector3[] leavePoints=new Vector3[3]
										{
										new Vector3(-12f,-0.03f,0f),
										new Vector3(-15.7f,-0.46f,-0.2f),
										new Vector3(-10.6f,0.43f,0.2f)
										};
	/// <summary>
	/// Parallel arrays indexed by soldier slot 0 to 2: soldiers[i] uses commonAnims[i],
	/// hitPoints[i] and shieldPoints[i]. SetTroop indexes soldiers 0 to 2 directly, so each array
	/// needs at least three entries.
	/// </summary>
	public GameObject[] soldiers;
	public Transform[] weaponPoints;
	public Transform[] hitPoints;
	public Transform[] shieldPoints;
	public Animator[] commonAnims;

	/// <summary>
	/// Stored by SetTroop and read by SoldierNum and for the body recolouring, so SoldierNum has no
	/// troop to read until SetTroop has run.
	/// </summary>
	private Troop troop;
	/// <summary>
	/// Each renderer's object carries a SwapColor component, which SetTroop calls with the troop's
	/// faction.
	/// </summary>
	public SpriteRenderer[] bodys=new SpriteRenderer[3];
	/// <summary>
	/// Number of leading slots (1 to 3) that the loops visit, set only by SetTroop. A soldier
	/// killed later stays within this count and is skipped through its activeSelf check.
	/// </summary>
	private int soldierCount;
	/// <summary>
	/// True after Attack has sent the soldiers off-screen; Stand reads it to decide whether they
	/// have to come back in first.
	/// </summary>
	bool isLeave;


	#region IFightUnit implementation
	/// <summary>
	/// Places each active soldier at its begin point and starts a one-second linear tween to its
	/// stand point, then waits that same second so the caller resumes once the entry is done.
	/// </summary>
	public IEnumerator Move ()
	{
		//普通兵
		for(int i=0;i<soldierCount;i++)
		{
			// Hidden soldiers, whether they fell outside the power thresholds or were killed
			// earlier, are left untouched.
			if(soldiers[i].activeSelf)
			{
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition=beginPoints[i];
				soldiers[i].transform.MoveToLocal(standPoints[i],1f,EasingEquations.Linear);
			}
		}
		// Clearing the flag here means a Stand that directly follows Move skips the second entry
		// run.
		isLeave=false;
		yield return new WaitForSeconds(1f);

	}
	/// <summary>
	/// Two phases. If the unit is off-screen after an Attack, the soldiers first rush back in from
	/// their begin points for 0.5 s. After that, every active soldier is snapped to its stand point
	/// playing "move", which doubles as the idle pose.
	/// </summary>
	public IEnumerator Stand()
	{
		// Only true after Attack; after Move or a prior Stand this block is skipped and the method
		// finishes in one frame.
		if(isLeave)
		{
			for(int i=0;i<soldierCount;i++)
			{
				if(soldiers[i].activeSelf)
				{
					commonAnims[i].Play("assault");
					soldiers[i].transform.localPosition=beginPoints[i];
					// This re-entry takes 0.5 s, half the length of Move's entry, and the wait
					// below matches it.
					soldiers[i].transform.MoveToLocal(standPoints[i],0.5f,EasingEquations.Linear);
				}
			}
			yield return new WaitForSeconds(0.5f);
			// Cleared only after the wait, so the flag stays set while the soldiers are still
			// running back in.
			isLeave=false;
		}
		// This snap also runs right after the re-entry, so any tween still short of its target
		// ends exactly on the stand point.
		for(int i=0;i<soldierCount;i++)
		{
			if(soldiers[i].activeSelf)
			{
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition=standPoints[i];
			}
		}

		// Yielding 0 waits a single frame.
		yield return 0;
	}
	/// <summary>
	/// weaponOrder is not read: every active soldier plays "assault" and runs to its leave point
	/// over one second, whichever weapon is requested.
	/// </summary>
	public IEnumerator Attack (int weaponOrder)
	{

		//普通兵
		for(int i=0;i<soldierCount;i++)
		{
			if(soldiers[i].activeSelf)
			{
				commonAnims[i].Play("assault");
				soldiers[i].transform.MoveToLocal(leavePoints[i],1f,EasingEquations.Linear);
				// Called inside the loop, so up to three assault sounds start at the same moment,
				// one for each active soldier.
				SoundController.Instance.PlaySound("Effect/Fight/assault");
			}
		}
		// Marks the unit as off-screen so the next Stand brings it back before idling.
		isLeave=true;
		yield return new WaitForSeconds(1f);
	}
	
	/// <summary>
	/// First resets every active soldier to its stand point and gathers their indices, then picks
	/// one uniformly at random as the target. Shielded hits aim at that soldier's shield point
	/// instead of its hit point. The switch on enemyWeapon.id plays the attacker's effect. Ids
	/// without a case play nothing, but the dead handling at the end still runs. At least one
	/// soldier must be active, because the random index is read from the gathered list.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
	{
		//随机一个士兵受击
		List<int> activeSoldierIndex=new List<int>();
		for(int i=0;i<soldierCount;i++)
		{
			if(soldiers[i].activeSelf)
			{
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition=standPoints[i];
				activeSoldierIndex.Add(i);
			}
		}
		// Faction numbers above 16 become 0 before this value reaches SwapColor.Show on the
		// close-combat attackers; the unit's own recolouring in SetTroop uses the unclamped
		// troop.Faction.
		int faction=enemy.Faction;
		if(faction>16){faction=0;}

		// The integer overload of Random.Range excludes its upper bound, so with two active
		// soldiers [0,2] the draw is 0 or 1 and picks either entry.
		int hitSoldier=activeSoldierIndex[UnityEngine.Random.Range(0,activeSoldierIndex.Count)];
		Transform hitPoint=hitPoints[hitSoldier];
		// Every effect below is parented to this transform, so choosing the shield point moves the
		// whole impact onto the shield.
		if(shield)
		{
			hitPoint=shieldPoints[hitSoldier];
		}

		switch(enemyWeapon.id)
		{
		case 1:
			// Ids 1 and 10 are instant impacts: the effect spawns at the hit point with no travel
			// and plays "hit", and the reaction follows after 0.1 s.
			GameObject spear=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
			// Passing false keeps local coordinates, so the effect sits exactly on the hit point
			// whatever its world position.
			spear.transform.SetParent(hitPoint,false);
			spear.transform.localScale=new Vector3(1f,1f,1f);
			spear.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			// Started without waiting, so the impact flash and its sound overlap the reaction
			// animation below.
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(spear,1f));
			if(shield)
			{
				// The shielded reaction holds for 0.5 s and the unshielded one for 0.3 s; both
				// then return to "move".
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			// In the projectile and beam cases this runs even when dead is true; the dead block
			// below then replaces it with "dead".
			commonAnims[hitSoldier].Play("move");
			break;

		// Ids 6 to 9 share one pattern: a shell starts 10 units left of the hit point, is mirrored
		// on x so it faces right, and travels for 0.5 s to a random spot just left of the target.
		// There it is destroyed while the impact flash starts.
		case 6://炮弹
			GameObject cannon=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint,false);
			cannon.transform.localScale=new Vector3(-1f,1f,1f);
			// The end point varies a little per shot. For example, cannonX = -1.1 and cannonY =
			// 0.05 give a flight from (-10, 0.05) to (-1.1, 0.05), level because both ends share
			// the same y.
			float cannonX=UnityEngine.Random.Range(-1.2f,-1f);
			float cannonY=UnityEngine.Random.Range(-0.1f,0.1f);
			cannon.transform.localPosition=new Vector3(-10f,cannonY,0f);
			cannon.transform.MoveToLocal(new Vector3(cannonX,cannonY,0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			// Destroyed in the same frame as the flash starts, so the shell appears to turn into
			// the explosion.
			Destroy(cannon);
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");

			break;
		case 7://简易导弹
			GameObject missle=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint,false);
			missle.transform.localScale=new Vector3(-1f,1f,1f);
			// The missile stops closer to the target (x between -0.6 and -0.4) than the cannon and
			// fort shells (x between -1.2 and -1.0).
			float missleX=UnityEngine.Random.Range(-0.6f,-0.4f);
			float missleY=UnityEngine.Random.Range(-0.1f,0.1f);
			missle.transform.localPosition=new Vector3(-10f,missleY,0f);
			// Unlike the other shells, the missile prefab has its own animator, which is switched
			// to its flight state.
			missle.GetComponent<Animator>().Play("fly");
			missle.transform.MoveToLocal(new Vector3(missleX,missleY,0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			Destroy(missle);
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");

			break;
		case 8:
			GameObject fort=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint,false);
			fort.transform.localScale=new Vector3(-1f,1f,1f);
			float fortX=UnityEngine.Random.Range(-1.2f,-1f);
			float fortY=UnityEngine.Random.Range(-0.1f,0.1f);
			fort.transform.localPosition=new Vector3(-10f,fortY,0f);
			fort.transform.MoveToLocal(new Vector3(fortX,fortY,0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			Destroy(fort);
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");
			break;
		case 9:
			GameObject rail=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			rail.transform.SetParent(hitPoint,false);
			rail.transform.localScale=new Vector3(-1f,1f,1f);
			float railX=UnityEngine.Random.Range(-1.2f,-1f);
			float railY=UnityEngine.Random.Range(-0.1f,0.1f);
			rail.transform.localPosition=new Vector3(-10f,railY,0f);
			rail.transform.MoveToLocal(new Vector3(railX,railY,0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			Destroy(rail);
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");

			break;
		case 10:
			GameObject wave=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
			wave.transform.SetParent(hitPoint,false);
			wave.transform.localScale=new Vector3(1f,1f,1f);
			wave.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(wave,1f));
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");



			break;
		// Ids 11 to 17 send a single close-combat attacker built from the enemy unit's Mold. It
		// runs in from x = -7, strikes, waits for the reaction, then turns around and runs back to
		// -7, with its destruction scheduled for the length of that run.
		case 11:
			//大剑
			//小兵
			string path11="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject bladeSoldier=(GameObject)Instantiate(Resources.Load(path11));
			bladeSoldier.transform.SetParent(hitPoint,false);
			// The negative x scale mirrors the attacker so it faces the defender while it
			// advances.
			bladeSoldier.transform.localScale=new Vector3(-1f,1f,1f);
			// Recoloured with the clamped faction computed above.
			bladeSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float bls=UnityEngine.Random.Range(-0.5f,-0.3f);
			float blY=0f;
			// z of -0.01 places the attacker slightly nearer the camera than the hit point's
			// children at z 0.
			bladeSoldier.transform.localPosition=new Vector3(-7f,blY,-0.01f);
			// The animator sits on the prefab's first child, not on the root that is moved.
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(bls,blY,-0.01f),0.7f,EasingEquations.Linear);
			// Waiting the full tween length means the attack starts only after the attacker has
			// arrived.
			yield return new WaitForSeconds(0.7f);

			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			// Time from the swing starting to the impact; together with the reaction this gives,
			// shielded, 0.7 + 0.4 + 0.5 + 0.1 = 1.7 s before the retreat starts.
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));

			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			// When the hit is fatal the soldier stays in its reaction pose until the dead block
			// plays "dead".
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			// Flipping x back to positive turns the attacker around so it faces away while it runs
			// back out.
			bladeSoldier.transform.localScale=new Vector3(1f,1f,1f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(-7f,blY,-0.01f),0.7f,EasingEquations.Linear);
			// Started in the same frame as the retreat tween and given the same 0.7 s.
			StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.7f));
			break;
		case 12:
			//战斧
			//小兵:
			string path12="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject axeSoldier=(GameObject)Instantiate(Resources.Load(path12));
			axeSoldier.transform.SetParent(hitPoint,false);
			axeSoldier.transform.localScale=new Vector3(-1f,1f,1f);
			axeSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float axs=UnityEngine.Random.Range(-0.6f,-0.45f);
			float axY=0f;
			axeSoldier.transform.localPosition=new Vector3(-7f,axY,-0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(axs,axY,-0.01f),0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);

			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));

			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			axeSoldier.transform.localScale=new Vector3(1f,1f,1f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(-7f,axY,-0.01f),0.7f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeSoldier,0.7f));
			break;
		case 13:
			//长矛
			//小兵
			string path13="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject spearSoldier=(GameObject)Instantiate(Resources.Load(path13));
			spearSoldier.transform.SetParent(hitPoint,false);
			spearSoldier.transform.localScale=new Vector3(-1f,1f,1f);
			spearSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float spx=UnityEngine.Random.Range(-0.7f,-0.5f);
			float spY=0f;
			spearSoldier.transform.localPosition=new Vector3(-7f,spY,-0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(spx,spY,-0.01f),0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			spearSoldier.transform.localScale=new Vector3(1f,1f,1f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(-7f,spY,-0.01f),0.7f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearSoldier,0.7f));
			break;
		case 14:
			//毒剑
			//小兵:
			string path14="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject daggerSoldier=(GameObject)Instantiate(Resources.Load(path14));
			daggerSoldier.transform.SetParent(hitPoint,false);
			daggerSoldier.transform.localScale=new Vector3(-1f,1f,1f);
			daggerSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float dgx=UnityEngine.Random.Range(-0.65f,-0.5f);
			float dgY=0f;
			daggerSoldier.transform.localPosition=new Vector3(-7f,dgY,-0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(dgx,dgY,-0.01f),0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale=new Vector3(1f,1f,1f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(-7f,dgY,-0.01f),0.7f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.7f));
			break;
		case 15:
			//方天戟
			//小兵:
			string path15="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject halberdSoldier=(GameObject)Instantiate(Resources.Load(path15));
			halberdSoldier.transform.SetParent(hitPoint,false);
			halberdSoldier.transform.localScale=new Vector3(-1f,1f,1f);
			halberdSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float hlx=UnityEngine.Random.Range(-1.3f,-1f);
			float hlY=0f;
			halberdSoldier.transform.localPosition=new Vector3(-7f,hlY,-0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(hlx,hlY,-0.01f),0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale=new Vector3(1f,1f,1f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(-7f,hlY,-0.01f),0.7f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.7f));
			break;
		case 16:
			//雪花剑
			//小兵:
			string path16="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject swordSoldier=(GameObject)Instantiate(Resources.Load(path16));
			swordSoldier.transform.SetParent(hitPoint,false);
			swordSoldier.transform.localScale=new Vector3(-1f,1f,1f);
			swordSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float swx=UnityEngine.Random.Range(-0.7f,-0.5f);
			float swY=0f;
			swordSoldier.transform.localPosition=new Vector3(-7f,swY,-0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(swx,swY,-0.01f),0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			swordSoldier.transform.localScale=new Vector3(1f,1f,1f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(-7f,swY,-0.01f),0.7f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(swordSoldier,0.7f));
			break;
		case 17:
			//泰坦刀
			//小兵:
			string path17="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject titanSoldier=(GameObject)Instantiate(Resources.Load(path17));
			titanSoldier.transform.SetParent(hitPoint,false);
			// The titan attacker is drawn at 1.5 times normal size and placed 0.2 lower, and its
			// run lasts 0.8 s instead of 0.7 s.
			titanSoldier.transform.localScale=new Vector3(-1.5f,1.5f,1f);
			titanSoldier.GetComponent<SwapColor>().Show(faction);
			//随机生成战士
			float ttx=UnityEngine.Random.Range(-1.5f,-1.3f);
			float ttY=-0.2f;
			titanSoldier.transform.localPosition=new Vector3(-7f,ttY,-0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(ttx,ttY,-0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			// Keeps the 1.5 size while flipping to face away.
			titanSoldier.transform.localScale=new Vector3(1.5f,1.5f,1f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(-7f,ttY,-0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
			break;
		// Ids 19 and 20 bring in a whole enemy fight unit prefab, two times normal size and
		// mirrored, starting 20 units to the left. It flies in for 0.8 s, rams, then leaves toward
		// x = -12 for 0.6 s.
		case 19:
			string path19="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject ramShip=(GameObject)Instantiate(Resources.Load(path19));
			ramShip.transform.SetParent(hitPoint,false);
			ramShip.transform.localScale=new Vector3(-2f,2f,1f);
			// The spawned unit gets the enemy troop through its own IFightUnit.SetTroop, so it
			// sets itself up as that troop.
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float ramX=UnityEngine.Random.Range(-1.6f,-1.4f);
			float ramY=0.25f;
			ramShip.transform.localPosition=new Vector3(-20f,ramY,-0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// Every animator under the child named "lastFire" is switched to "lastFireBig"; a
			// prefab without that child leaves lastFire null here.
			var lastFire=ramShip.transform.GetChild(0).Find("lastFire");
			Animator[] fires=lastFire.GetComponentsInChildren<Animator>();
			foreach(Animator fi in fires)
			{
				fi.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(ramX,ramY,-0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);


			// The ram effect is parented under the ship's "weapon1" first child, so it moves with
			// the ship while that stays alive.
			GameObject ramHead=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			ramHead.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
			//野蛮撞击
			SoundController.Instance.PlaySound("Effect/Fight/ram");



			yield return new WaitForSeconds(0.1f);
			// Ramming uses the larger blast effect instead of the small hit flash.
			StartCoroutine(HitEffectBig(hitPoint));
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);

			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship exits to x = -12 rather than returning to its -20 start.
			ramShip.transform.MoveToLocal(new Vector3(-12f,ramY,-0.01f),0.6f,EasingEquations.Linear);

			StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
			break;
		case 20:
			string path20="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject drillShip=(GameObject)Instantiate(Resources.Load(path20));
			drillShip.transform.SetParent(hitPoint,false);
			drillShip.transform.localScale=new Vector3(-2f,2f,1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			// The drill ship stops further back (x between -2.2 and -1.8) and waits 0.2 s instead
			// of 0.1 s before impact.
			float drX=UnityEngine.Random.Range(-2.2f,-1.8f);
			float drY=0.25f;
			drillShip.transform.localPosition=new Vector3(-20f,drY,-0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			var dlastFire=drillShip.transform.GetChild(0).Find("lastFire");
			Animator[] dfires=dlastFire.GetComponentsInChildren<Animator>();
			foreach(Animator fi in dfires)
			{
				fi.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(drX,drY,-0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			
			
			GameObject drillHead=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drillHead.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
			//野蛮撞击
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			
			
			
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(HitEffectBig(hitPoint));
			if(shield)
			{
				commonAnims[hitSoldier].Play("shield");
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if(!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(-12f,drY,-0.01f),0.6f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
			break;
		}

		// Runs after whichever case executed, including ids with no case. It plays a blast and the
		// "dead" animation, then waits for ActiveFalse, so EnemyHit finishes only once the soldier
		// is hidden.
		if(dead)
		{
			GameObject blustSmall=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blustSmall.transform.SetParent(hitPoint,false);
			// This blast is not handed to SelfDestroy here, unlike the per-case effects.
			blustSmall.transform.localScale=new Vector3(1.5f,1.5f,1f);
			blustSmall.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			//消灭
			commonAnims[hitSoldier].Play("dead");
			yield return StartCoroutine(ActiveFalse(hitSoldier));
		}
	}

	/// <summary>
	/// Hides the given soldier 1.5 s after it starts, long enough for the death animation.
	/// soldierCount is left as it is, so later loops skip this slot through activeSelf.
	/// </summary>
	IEnumerator ActiveFalse(int num)
	{
		yield return new WaitForSeconds(1.5f);
		soldiers[num].SetActive(false);
	}

	/// <summary>
	/// All three soldiers are reactivated first. The power thresholds then hide the surplus
	/// soldiers, always from the highest index down.
	/// </summary>
	public void SetTroop (Troop t)
	{
		// All three slots are turned on before the thresholds, so a troop reassigned with more
		// power brings back soldiers that were hidden earlier.
		troop = t;
		soldiers[0].SetActive(true);
		soldiers[1].SetActive(true);
		soldiers[2].SetActive(true);

		// With MaxPower 100: current 80 is above 66.7 and shows three; 50 is above 33.4 and shows
		// two; 33.4 is not strictly above 33.4 and shows one. A current power of zero or less also
		// shows one.
		if(t.currentPower>t.MaxPower*0.667){
			soldierCount = 3;
		}else if(t.currentPower>t.MaxPower*0.334){
			soldierCount = 2;
			soldiers[2].SetActive(false);
		}else{
			soldierCount = 1;
			soldiers[1].SetActive(false);
			soldiers[2].SetActive(false);
		}

		// All three bodies are recoloured, including hidden ones.
		for(int i=0;i<3;i++)
		{
			// Uses the troop's raw faction value, without the above-16 clamp applied to attackers
			// in EnemyHit.
			bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
		}
	}

	/// <summary>
	/// Uses the same thresholds as SetTroop, so it returns the count SetTroop chose for the stored
	/// troop's current power. Kills made through EnemyHit do not lower the result.
	/// </summary>
	public int SoldierNum ()
	{
		if(troop.currentPower>troop.MaxPower*0.667){
			return 3;
		}else if(troop.currentPower>troop.MaxPower*0.334){
			return 2;
		}else{
			return 1;
		}
	}

	#endregion
	/// <summary>
	/// A small flash placed up to 0.1 units off the hit point on each axis. The callers start it
	/// without waiting, so it runs alongside the reaction; the coroutine itself ends after
	/// SelfDestroy's 0.8 s wait.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject hitEffect=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		// Parented with local coordinates kept, so the jitter below is measured from the hit
		// point.
		hitEffect.transform.SetParent(hitPoint,false);
		hitEffect.transform.localScale=new Vector3(1.5f,1.5f,1f);
		float hx=UnityEngine.Random.Range(-0.1f,0.1f);
		float hY=UnityEngine.Random.Range(-0.1f,0.1f);
		hitEffect.transform.localPosition=new Vector3(hx,hY,0f);
		// The animator is on the prefab's first child, as with the blast effects.
		hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(hitEffect,0.8f));
	}
	/// <summary>
	/// Same placement and jitter as HitEffect, but it uses the larger blast prefab, the big blast
	/// sound and "blust" state, and a 0.7 s delay; only the ramming cases use it.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject blustBig=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		blustBig.transform.SetParent(hitPoint,false);
		blustBig.transform.localScale=new Vector3(1.5f,1.5f,1f);
		float hx=UnityEngine.Random.Range(-0.1f,0.1f);
		float hY=UnityEngine.Random.Range(-0.1f,0.1f);
		blustBig.transform.localPosition=new Vector3(hx,hY,0f);
		blustBig.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(blustBig,0.7f));
	}
}
