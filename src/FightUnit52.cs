/*
 * Animates a three-soldier battle unit. It shows one to three soldiers depending on the troop's
 * remaining power, walks them into place, plays a ranged volley, and stages an enemy weapon
 * striking one of them. SetTroop must run before the coroutines, since it sets troop and
 * soldierCount; until then soldierCount is zero and every loop does nothing. Move, Stand, Attack
 * and EnemyHit loop over the first soldierCount slots and skip inactive soldiers, so activeSelf
 * acts as each soldier's alive flag. EnemyHit can deactivate the soldier it struck, which removes
 * that slot from later loops. Effects are loaded from Resources by path and removed through
 * FightController.SelfDestroy or Destroy.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// soldiers, weaponPoints, hitPoints and commonAnims are parallel arrays indexed by soldier slot,
/// so entry i of each must belong to the same soldier. SetTroop touches slots 0 to 2 directly, so
/// soldiers needs at least three entries.
/// </summary>
public class FightUnit52 : MonoBehaviour, IFightUnit {
    public GameObject[] soldiers;
	/// <summary>
	/// Parent transforms for the launch effects in Attack, one per slot.
	/// </summary>
	public Transform[] weaponPoints;
	/// <summary>
	/// Anchor that each incoming projectile, attacker and blast is parented to, so the local
	/// coordinates used in EnemyHit are measured from the struck soldier.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// The states played on these are "move", "attack", "hit" and "dead".
	/// </summary>
	public Animator[] commonAnims;
	/// <summary>
	/// Set only by SetTroop and read by SoldierNum; calling SoldierNum before SetTroop dereferences
	/// null.
	/// </summary>
	private Troop troop;
	/// <summary>
	/// Ranges from 1 to 3 once SetTroop has run.
	/// </summary>
	private int soldierCount;
	
	public IEnumerator Move(){
		// Each active soldier is first snapped to its begin point, then sent toward its stand
		// point. MoveToLocal gets the same 1 second that the coroutine waits below, so the caller
		// resumes when the walk ends. Soldier 0 goes from (6,-0.03,0) to (0,-0.03,0), a 6 unit
		// trip, while soldier 1 covers 7.5 units in the same time.
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = beginPoints[i];
				soldiers[i].transform.MoveToLocal(standPoints[i], 1f, EasingEquations.Linear);
			}
		}
		yield return new WaitForSeconds(1f);
	}
	public IEnumerator Stand(){
		// Places the active soldiers at their stand points at once, with no travel, and finishes
		// after a single yielded frame.
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = standPoints[i];
			}
		}
		yield return 0;
	}
	//远程攻击
	public IEnumerator Attack(int weaponOrder){
		// A one-second volley. Every active soldier plays "attack", and half a second later a
		// launch effect appears at each weapon point. After another half second the soldiers
		// return to "move".
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("attack");
			}
		}
		yield return new WaitForSeconds(0.5f);
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				// A sound is played once per active soldier, so a full unit plays three launch
				// sounds together. Each effect lives 1 second before SelfDestroy removes it.
				GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
				// Passing false keeps the effect in the weapon point's local frame instead of its
				// world position, so it appears at the muzzle.
				effect.transform.SetParent(weaponPoints[i],false);
				effect.transform.localScale = new Vector3(1f,1f,1f);
				effect.GetComponent<Animator>().Play("launch");
				SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
				StartCoroutine(FightController.SelfDestroy(effect,1f));
			}
		}
		yield return new WaitForSeconds(0.5f);
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
			}
		}
	}
	//被敌人攻击
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){
		// First every active soldier is reset to "move" at its stand point, and its slot is
		// recorded. Then one recorded slot is chosen as the target and the sequence for
		// enemyWeapon.id is played on it. An id with no case, such as 18, plays nothing here and
		// goes straight to the dead check.
		List<int> liveSoldierList = new List<int>();
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = standPoints[i];
				liveSoldierList.Add(i);
			}
		}
		// Faction values above 16 become 0 before the melee cases pass them to SwapColor.Show; 17
		// becomes 0, while 16 is kept.
		int faction = enemy.Faction;
		if(faction > 16){
			faction = 0;
		}
		// The int overload of Random.Range excludes its upper bound. With live slots [0,2] it
		// returns 0 or 1, which picks soldier 0 or soldier 2. If no soldier is active, Range(0,0)
		// returns 0 and indexing the empty list throws.
		int hitSoldier = liveSoldierList[UnityEngine.Random.Range(0,liveSoldierList.Count)];
		Transform hitPoint = hitPoints[hitSoldier];
		
		switch(enemyWeapon.id){
			case 1://梦幻之矛  远程
				// The effect appears directly on the hit point with no flight, and the small blast
				// starts at the same moment. SelfDestroy is scheduled only after the 0.1 s wait,
				// so the beam lives about 1.1 s from spawn. The whole case takes 0.4 s.
				GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
				spear.transform.SetParent(hitPoint,false);
				spear.transform.localScale = new Vector3(1f,1f,1f);
				spear.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(spear,1f));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("move");
				break;
			case 6://大炮 远程
				// The shell starts 10 units along negative x from the hit point and is mirrored
				// with a -1 x scale. Start and end share the same random y, so the flight is
				// level. With cannonY 0.05 and cannonX -1.1, it moves from (-10,0.05,0) to
				// (-1.1,0.05,0) in 0.5 s. On arrival it is destroyed at once, and the blast takes
				// over.
				GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				cannon.transform.SetParent(hitPoint,false);
				cannon.transform.localScale = new Vector3(-1f,1f,1f);
				float cannonX = UnityEngine.Random.Range(-1.2f,-1f);
				float cannonY = UnityEngine.Random.Range(-0.1f,0.1f);
				cannon.transform.localPosition = new Vector3(-10f,cannonY,0f);
				cannon.transform.MoveToLocal(new Vector3(cannonX,cannonY,0f),0.5f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(cannon);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("move");
				break;
			case 7://火箭 远程
				// Same flight as the cannon case, but it lands closer (x between -0.6 and -0.4)
				// and plays a "fly" state on the way.
				GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				missle.transform.SetParent(hitPoint,false);
				missle.transform.localScale = new Vector3(-1f,1f,1f);
				float missleX = UnityEngine.Random.Range(-0.6f,-0.4f);
				float missleY = UnityEngine.Random.Range(-0.1f,0.1f);
				missle.transform.localPosition = new Vector3(-10f,missleY,0f);
				missle.GetComponent<Animator>().Play("fly");
				missle.transform.MoveToLocal(new Vector3(missleX,missleY,0f),0.5f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(missle);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("move");
				break;
			case 8://迫击炮 远程
				// Same flight and landing range as the cannon case, using its own prefab; the
				// railgun case below repeats this shape once more.
				GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				fort.transform.SetParent(hitPoint,false);
				fort.transform.localScale = new Vector3(-1f,1f,1f);
				float fortX = UnityEngine.Random.Range(-1.2f,-1f);
				float fortY = UnityEngine.Random.Range(-0.1f,0.1f);
				fort.transform.localPosition = new Vector3(-10f,fortY,0f);
				fort.transform.MoveToLocal(new Vector3(fortX,fortY,0f),0.5f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(fort);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("move");
				break;
			case 9://磁轨炮 远程
				GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				rail.transform.SetParent(hitPoint,false);
				rail.transform.localScale = new Vector3(-1f,1f,1f);
				float railX = UnityEngine.Random.Range(-1.2f,-1f);
				float railY = UnityEngine.Random.Range(-0.1f,0.1f);
				rail.transform.localPosition = new Vector3(-10f,railY,0f);
				rail.transform.MoveToLocal(new Vector3(railX,railY,0f),0.5f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(rail);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("move");
				break;
			case 10://浪 远程
				// Same shape as the beam case: no flight, blast at spawn, removal 1.1 s later, 0.4
				// s in total.
				GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
				wave.transform.SetParent(hitPoint,false);
				wave.transform.localScale = new Vector3(1f,1f,1f);
				wave.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(wave,1f));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("move");
				break;
			case 11://马刀 近战
				// Melee strike. The attacker prefab is chosen by the enemy unit's Mold and
				// recoloured with the clamped faction. It starts at x=-7 facing the soldier and
				// runs in over 0.7 s. It attacks, and 0.4 s later the soldier is hit. The soldier
				// recovers 0.3 s after that, but only if not dead. After another 0.1 s the
				// attacker turns and runs back. Up to the break this takes 0.7+0.4+0.3+0.1 = 1.5
				// s. The retreat is not awaited, so it overlaps the dead sequence.
				string bladeSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladeSoldierStr));
				bladeSoldier.transform.SetParent(hitPoint,false);
				bladeSoldier.transform.localScale = new Vector3(-1f,1f,1f);
				bladeSoldier.GetComponent<SwapColor>().Show(faction);
				float bladeX = UnityEngine.Random.Range(-0.5f,-0.3f);
				float bladeY = 0f;
				bladeSoldier.transform.localPosition = new Vector3(-7f,bladeY,-0.01f);
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal(new Vector3(bladeX,bladeY,-0.01f),0.7f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.7f);
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				// A soldier that is being killed is left in its "hit" state so the "dead" state
				// below follows directly from it.
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				// Flipping the x scale back to +1 turns the attacker away before it runs back to
				// its starting x.
				bladeSoldier.transform.localScale = new Vector3(1f,1f,1f);
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal(new Vector3(-7f,bladeY,-0.01f),0.7f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.7f));
				break;
			case 12://大锤 近战
				// Same as the sabre case, except the strike lands 0.3 s after the attack and
				// recovery waits 0.4 s. The dagger, halberd and sword cases below use this timing
				// too, each with its own stop range.
				string axeSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axeSoldierStr));
				axeSoldier.transform.SetParent(hitPoint,false);
				axeSoldier.transform.localScale = new Vector3(-1f,1f,1f);
				axeSoldier.GetComponent<SwapColor>().Show(faction);
				float axeX = UnityEngine.Random.Range(-0.6f,-0.45f);
				float axeY = 0f;
				axeSoldier.transform.localPosition = new Vector3(-7f,axeY,-0.01f);
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal(new Vector3(axeX,axeY,-0.01f),0.7f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.7f);
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				axeSoldier.transform.localScale = new Vector3(1f,1f,1f);
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal(new Vector3(-7f,axeY,-0.01f),0.7f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(axeSoldier,0.7f));
				break;
			case 13://长枪 近战
				// Same timing as the sabre case (0.4 s to impact, 0.3 s to recovery), with a stop
				// range between -0.7 and -0.5 and the blade sound.
				string spearSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearSoldierStr));
				spearSoldier.transform.SetParent(hitPoint,false);
				spearSoldier.transform.localScale = new Vector3(-1f,1f,1f);
				spearSoldier.GetComponent<SwapColor>().Show(faction);
				float spearX = UnityEngine.Random.Range(-0.7f,-0.5f);
				float spearY = 0f;
				spearSoldier.transform.localPosition = new Vector3(-7f,spearY,-0.01f);
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal(new Vector3(spearX,spearY,-0.01f),0.7f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.7f);
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				spearSoldier.transform.localScale = new Vector3(1f,1f,1f);
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal(new Vector3(-7f,spearY,-0.01f),0.7f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(spearSoldier,0.7f));
				break;
			case 14://匕首 近战
				string daggerSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerSoldierStr));
				daggerSoldier.transform.SetParent(hitPoint,false);
				daggerSoldier.transform.localScale = new Vector3(-1f,1f,1f);
				daggerSoldier.GetComponent<SwapColor>().Show(faction);
				float daggerX = UnityEngine.Random.Range(-0.65f,-0.5f);
				float daggerY = 0f;
				daggerSoldier.transform.localPosition = new Vector3(-7f,daggerY,-0.01f);
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal(new Vector3(daggerX,daggerY,-0.01f),0.7f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.7f);
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				daggerSoldier.transform.localScale = new Vector3(1f,1f,1f);
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal(new Vector3(-7f,daggerY,-0.01f),0.7f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.7f));
				break;
			case 15://方天画戟 近战
				string halberdSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdSoldierStr));
				halberdSoldier.transform.SetParent(hitPoint,false);
				halberdSoldier.transform.localScale = new Vector3(-1f,1f,1f);
				halberdSoldier.GetComponent<SwapColor>().Show(faction);
				float halberdX = UnityEngine.Random.Range(-1.3f,-1f);
				float halberdY = 0f;
				halberdSoldier.transform.localPosition = new Vector3(-7f,halberdY,-0.01f);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal(new Vector3(halberdX,halberdY,-0.01f),0.7f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.7f);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				halberdSoldier.transform.localScale = new Vector3(1f,1f,1f);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal(new Vector3(-7f,halberdY,-0.01f),0.7f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.7f));
				break;
			case 16://太阿剑 近战
				string swordSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordSoldierStr));
				swordSoldier.transform.SetParent(hitPoint,false);
				swordSoldier.transform.localScale = new Vector3(-1f,1f,1f);
				swordSoldier.GetComponent<SwapColor>().Show(faction);
				float swordX = UnityEngine.Random.Range(-0.8f,-0.6f);
				float swordY = 0f;
				swordSoldier.transform.localPosition = new Vector3(-7f,swordY,-0.01f);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal(new Vector3(swordX,swordY,-0.01f),0.7f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.7f);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				swordSoldier.transform.localScale = new Vector3(1f,1f,1f);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal(new Vector3(-7f,swordY,-0.01f),0.7f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(swordSoldier,0.7f));
				break;
			case 17://巨钺 近战
				// Larger variant: scaled by 1.5 and lowered to y=-0.2, with 0.8 s travel each way.
				// It takes 0.8+0.4+0.4+0.1 = 1.7 s to reach the break.
				string titanSoldierStr = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
				GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanSoldierStr));
				titanSoldier.transform.SetParent(hitPoint,false);
				titanSoldier.transform.localScale = new Vector3(-1.5f,1.5f,1f);
				titanSoldier.GetComponent<SwapColor>().Show(faction);
				float titanX = UnityEngine.Random.Range(-1.5f,-1.3f);
				float titanY = -0.2f;
				titanSoldier.transform.localPosition = new Vector3(-7f,titanY,-0.01f);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal(new Vector3(titanX,titanY,-0.01f),0.8f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				titanSoldier.transform.localScale = new Vector3(1.5f,1.5f,1f);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal(new Vector3(-7f,titanY,-0.01f),0.8f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
				break;
			case 19://冲角 近战
				// Ship ram. A whole fight unit prefab is loaded and given the enemy troop through
				// SetTroop. It is scaled by 2, mirrored, and started 20 units out. Its first child
				// must contain a "lastFire" child and a "weapon1" child that has a child of its
				// own, or Find returns null and the following call throws.
				string ramShipStr = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
				GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramShipStr));
				ramShip.transform.SetParent(hitPoint,false);
				ramShip.transform.localScale = new Vector3(-2f,2f,1f);
				ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
				float ramShipX = UnityEngine.Random.Range(-1.6f,-1.4f);
				float ramShipY = 0.25f;
				ramShip.transform.localPosition = new Vector3(-20f,ramShipY,-0.01f);
				ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
				foreach(Animator anim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()){
					anim.Play("lastFireBig");
				}
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				ramShip.transform.MoveToLocal(new Vector3(ramShipX,ramShipY,-0.01f),0.8f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
				// The ram effect is parented under the ship's weapon, so it moves with the ship
				// and is destroyed along with it.
				ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds(0.1f);
				// Ship impacts use the larger blast in place of the point blast that the other
				// cases use.
				StartCoroutine(HitEffectBig(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				// The ship leaves only to x=-12, not back to -20, and is removed after the same
				// 0.6 s.
				ramShip.transform.MoveToLocal(new Vector3(-12f,ramShipY,-0.01f),0.6f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
				break;
			case 20://钻击 近战
				// Same sequence as the ram case, with a drill effect, a farther stop range between
				// -2.2 and -1.8, and 0.2 s between the effect and the impact.
				string drillShipStr = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
				GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillShipStr));
				drillShip.transform.SetParent(hitPoint,false);
				drillShip.transform.localScale = new Vector3(-2f,2f,1f);
				drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
				float drillShipX = UnityEngine.Random.Range(-2.2f,-1.8f);
				float drillShipY = 0.25f;
				drillShip.transform.localPosition = new Vector3(-20f,drillShipY,-0.01f);
				drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
				foreach(Animator anim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()){
					anim.Play("lastFireBig");
				}
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal(new Vector3(drillShipX,drillShipY,-0.01f),0.8f,EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
				drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(HitEffectBig(hitPoint));
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
				if(!dead){
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal(new Vector3(-12f,drillShipY,-0.01f),0.6f,EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
				break;
		}
		
		// On a kill, a large blast is placed on the hit point and the soldier plays "dead". This
		// runs after the case's own steps, so the blast follows the impact.
		if(dead){
			GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint,false);
			blust.transform.localScale = new Vector3(1.5f,1.5f,1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnims[hitSoldier].Play("dead");
			// Waiting here means the caller sees the soldier disabled before its next step.
			yield return StartCoroutine(ActiveFalse(hitSoldier));
		}
	}
	
	/// <summary>
	/// The 1.5 s delay lets the "dead" state play before the soldier is hidden. Once hidden, the
	/// slot is skipped by Move, Stand and Attack and cannot be chosen again by EnemyHit, though
	/// soldierCount is left unchanged.
	/// </summary>
	private IEnumerator ActiveFalse(int num){
		yield return new WaitForSeconds(1.5f);
		soldiers[num].SetActive(false);
	}
	
	/// <summary>
	/// A soldier hidden by an earlier kill is shown again here, since all three are reactivated
	/// before the count is recomputed.
	/// </summary>
	public void SetTroop(Troop t){
		this.troop = t;
		// All three are switched on first, then the surplus is hidden.
		soldiers[0].SetActive(true);
		soldiers[1].SetActive(true);
		soldiers[2].SetActive(true);
		// With MaxPower 100, power 70 gives 3 soldiers (70 > 66.7), 50 gives 2 (50 > 33.4) and 30
		// gives 1. Exactly 66.7 gives 2 because the test is strict, and power 0 still gives 1.
		if(t.currentPower > t.MaxPower*0.667){
			soldierCount = 3;
		}else if(t.currentPower > t.MaxPower*0.334){
			soldierCount = 2;
			soldiers[2].SetActive(false);
		}else{
			soldierCount = 1;
			soldiers[1].SetActive(false);
			soldiers[2].SetActive(false);
		}
		// Recolours all three bodies, hidden ones included. This assumes bodys holds three entries.
		for(int i=0;i<3;i++){
			bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
		}
	}
	
	public int SoldierNum(){
		// Uses the same thresholds as SetTroop but reads the troop's current power at call time.
		// Its result can therefore differ from soldierCount, or from the number of active
		// soldiers, if power changed or a soldier was killed after SetTroop; the two sets of
		// thresholds must be changed together.
		if(troop.currentPower > troop.MaxPower*0.667){
			return 3;
		}else if(troop.currentPower > troop.MaxPower*0.334){
			return 2;
		}else{
			return 1;
		}
	}
	
	//点状爆炸
	private IEnumerator HitEffect(Transform hitPoint){
		// A small blast placed at a random offset of up to 0.1 in x and y from the hit point, so
		// repeated hits do not stack exactly. Callers start it without waiting, so it plays
		// alongside the soldier's "hit" state. The coroutine itself ends when SelfDestroy finishes
		// after 0.7 s.
		GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		blust.transform.SetParent(hitPoint,false);
		blust.transform.localScale = new Vector3(1.5f,1.5f,1f);
		float x = UnityEngine.Random.Range(-0.1f,0.1f);
		float y = UnityEngine.Random.Range(-0.1f,0.1f);
		blust.transform.localPosition = new Vector3(x,y,0f);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(blust,0.7f));
	}
	
	//黑色爆炸
	private IEnumerator HitEffectBig(Transform hitPoint){
		// Same placement and lifetime as HitEffect, but with the blustS prefab and its "blust"
		// state; only the ship cases use it.
		GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		blust.transform.SetParent(hitPoint,false);
		blust.transform.localScale = new Vector3(1.5f,1.5f,1f);
		float x = UnityEngine.Random.Range(-0.1f,0.1f);
		float y = UnityEngine.Random.Range(-0.1f,0.1f);
		blust.transform.localPosition = new Vector3(x,y,0f);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(blust,0.7f));
	}
	
	/// <summary>
	/// Begin points share y and z with the stand points, so Move changes only x. The travel
	/// distances per slot are 6, 7.5 and 5 units, all covered in the same second.
	/// </summary>
	private Vector3[] beginPoints = {
		new Vector3(6f,-0.03f,0f),
		new Vector3(6.8f,-0.46f,-0.2f),
		new Vector3(4.4f,0.43f,0.2f),
	};
	
	
	/// <summary>
	/// Used as the target of Move, by Stand, and by the reset at the start of EnemyHit.
	/// </summary>
	private Vector3[] standPoints = {
		new Vector3(0f,-0.03f,0f),
		new Vector3(-0.7f,-0.46f,-0.2f),
		new Vector3(-0.6f,0.43f,0.2f),
	};
	
	/// <summary>
	/// Shares each slot's y and z with the two tables above, with x far out on the negative side.
	/// </summary>
	private Vector3[] leavePoints = {
		new Vector3(-12f,-0.03f,0f),
		new Vector3(-15.7f,-0.46f,-0.2f),
		new Vector3(-10.6f,0.43f,0.2f),
	};
	
	/// <summary>
	/// Being public, an array assigned in the inspector replaces this three-null default. Each
	/// entry needs a SwapColor component for SetTroop.
	/// </summary>
	public SpriteRenderer[] bodys = new SpriteRenderer[3];
	
}
