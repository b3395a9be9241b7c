/*
 * Drives the battle animations of a squad of up to three soldiers: entering, standing, charging
 * off screen and being struck. SetTroop has to run first, because it stores the troop, decides how
 * many soldiers are shown and tints them. Move, Stand, Attack and EnemyHit then loop only over
 * indices below that count and skip any soldier already hidden. Attack moves the squad off to the
 * left and sets isLeave, which Stand reads to bring it back in from the right. EnemyHit picks one
 * active soldier, plays the incoming weapon's effect against it, and on a kill hides that soldier
 * after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit, the same interface through which the ram cases below call SetTroop on a
/// spawned attacker.
/// </summary>
public class FightUnit62 : MonoBehaviour,IFightUnit {

	/// <summary>
	/// soldiers, hitPoints, shieldPoints and commonAnims are all read with the same soldier index,
	/// so each needs an entry for every index below soldierCount, which is at most three.
	/// </summary>
	public GameObject[] soldiers;
	public Transform[] weaponPoints;
	public Transform[] hitPoints;
	public Transform[] shieldPoints;
	public Animator[] commonAnims;
	/// <summary>
	/// Sized for three because SetTroop tints indices 0 to 2 whatever the squad size is.
	/// </summary>
	public SpriteRenderer[] bodys = new SpriteRenderer[3];
	Troop troop;
	/// <summary>
	/// Number of leading soldiers in use, 1 to 3, set by SetTroop; every loop stops here even if a
	/// later soldier is still active.
	/// </summary>
	int soldierCount;
	/// <summary>
	/// Start positions lie to the right of the stand spots (x 4.4 to 6.8 against 0 to -0.7). Each
	/// soldier keeps the same y and z in the begin, stand and leave arrays, for example soldier 1
	/// is always at y -0.46, z -0.2, so it stays in its own row while moving.
	/// </summary>
	Vector3[] beginPoints = {new Vector3 (6, -0.03f, 0),new Vector3 (6.8f, -0.46f, -0.2f),new Vector3 (4.4f, 0.43f, 0.2f)};
	Vector3[] standPoints = {new Vector3 (0, -0.03f, 0),new Vector3 (-0.7f, -0.46f, -0.2f),new Vector3 (-0.6f, 0.43f, 0.2f)};
	//离场点
	Vector3[] leavePoints = {new Vector3 (-12, -0.03f, 0),new Vector3 (-15.7f, -0.46f, -0.2f),new Vector3 (-10.6f, 0.43f, 0.2f)};
	/// <summary>
	/// Set by Attack once the squad is sent to leavePoints; Stand then replays the entry before
	/// standing, and both Move and Stand clear it.
	/// </summary>
	bool isLeave = false;

	/// <summary>
	/// Entry: each active soldier is snapped to its begin point and given a 1 s linear move to its
	/// stand point. All moves start in the same frame, so the single 1 s wait after the loop covers
	/// all of them for a caller that yields on this coroutine.
	/// </summary>
	public IEnumerator Move(){
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers [i].activeSelf) {
				commonAnims [i].Play ("move");
				//重叠部分瞬移
				soldiers[i].transform.localPosition = beginPoints[i];
				soldiers [i].transform.MoveToLocal(standPoints[i] , 1f, EasingEquations.Linear);
			}
		}
		//离场复原
		isLeave = false;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Returns the squad to a standing pose. If Attack left it off screen, active soldiers first
	/// run back in from their begin points over 0.5 s. Either way every active soldier ends snapped
	/// to its stand point and playing move.
	/// </summary>
	public IEnumerator Stand(){
		//离场回归
		if (isLeave) {
			for (int i = 0; i < soldierCount; i++) {
				if (soldiers [i].activeSelf) {
					commonAnims [i].Play ("assault");
					//重叠部分瞬移
					soldiers [i].transform.localPosition = beginPoints[i];
					soldiers [i].transform.MoveToLocal (standPoints [i], 0.5f, EasingEquations.Linear);
				}
			}
			// Waits out the 0.5 s return moves before the flag is cleared and positions are
			// snapped below.
			yield return new WaitForSeconds(0.5f);
			isLeave = false;
		}
		// Runs on both paths, so a Stand without a prior Attack only resets the pose and position.
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers [i].activeSelf) {
				commonAnims [i].Play ("move");
				soldiers [i].transform.localPosition = standPoints[i];
			}

		}
		// Yielding 0 waits one frame, so even the path without a return takes a frame.
		yield return 0;
	}

	/// <summary>
	/// Charge that leaves the frame: each active soldier runs to its leave point (x -12 to -15.7)
	/// over 1 s, and the assault sound plays once for every active soldier. isLeave records that
	/// the squad is off screen so the next Stand brings it back.
	/// </summary>
	public IEnumerator Attack(int weaponOrder){
		//离场
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers [i].activeSelf) {
				commonAnims [i].Play ("assault");
				soldiers [i].transform.MoveToLocal (leavePoints[i] , 1f, EasingEquations.Linear);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
			}
		}
		isLeave = true;
		yield return new WaitForSeconds(1f);
	}

	//攻击处理
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead,bool shield,bool dodge ){
		//攻击对象
		List<int> aliveSoldiers = new List<int> ();
		// Resets each active soldier to its stand pose and spot before the hit, and collects their
		// indices as possible targets.
		for(int i = 0;i < soldierCount; i++){
			if (soldiers [i].activeSelf) {
				commonAnims [i].Play ("move");
				soldiers [i].transform.localPosition = standPoints[i];
				aliveSoldiers.Add (i);
			}
		}

		// The faction doubles as the tint index for melee attackers, and any value above 16 falls
		// back to 0; for example, faction 20 is shown with tint 0.
		int weaponColor = enemy.Faction;
		if (weaponColor > 16) {
			weaponColor = 0;
		}

		// Unity's integer Random.Range excludes the upper bound, so any collected index can be
		// picked; with soldiers 0 and 1 active, Range(0, 2) yields 0 or 1. At least one soldier
		// must be active, since an empty list leaves nothing to index.
		int hitSoldier = aliveSoldiers [UnityEngine.Random.Range (0, aliveSoldiers.Count)];

		Transform hitPoint = hitPoints [hitSoldier];
		// A shielded hit aims all effects at the soldier's shield point instead of its body point,
		// and the death explosion below reuses the same point.
		if (shield) {
			hitPoint = shieldPoints [hitSoldier];
		}

		//武器效果
		switch(enemyWeapon.id){
		case 1:{
				// The effect spawns directly on the hit point. The hit flash starts at once, and
				// after a 0.1 s wait the effect is handed to SelfDestroy with a 1 s delay.
				GameObject spear = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
				spear.transform.SetParent (hitPoint, false);
				spear.transform.localScale = new Vector3 (1, 1, 1);
				spear.GetComponent<Animator> ().Play ("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				//受击
				StartCoroutine(HitEffect(hitPoint));
				//延迟消失
				yield return new WaitForSeconds (0.1f);
				StartCoroutine (FightController.SelfDestroy (spear, 1f));

				// The shield reaction holds 0.5 s and a plain hit 0.3 s before the soldier goes
				// back to move.
				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnims [hitSoldier].Play ("move");
			}
			break;

		case 6:{
				// Shell flight: the -1 x scale mirrors the shell, which starts 10 units left of
				// the hit point at a random height within ±0.1. It moves over 0.5 s to a random
				// stop 1.0 to 1.2 units short of the target, and the impact flash and destroy wait
				// for that 0.5 s.
				GameObject cannon = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				cannon.transform.SetParent (hitPoint, false);
				cannon.transform.localScale = new Vector3 (-1, 1, 1);
				float des = UnityEngine.Random.Range (-1.2f, -1.0f);
				float ranY = UnityEngine.Random.Range (-0.1f, 0.1f);
				cannon.transform.localPosition = new Vector3 (-10, ranY, 0);
				cannon.transform.MoveToLocal (new Vector3 (des,ranY, 0), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds (0.5f);
				//受击效果
				StartCoroutine(HitEffect(hitPoint));
				//销毁炮弹
				UnityEngine.Object.Destroy (cannon);

				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnims [hitSoldier].Play ("move");
			}

			break;

		case 7:{
				// Same flight as the shell case, but with an animated projectile that stops
				// closer, 0.4 to 0.6 units short.
				GameObject missle = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				missle.transform.SetParent (hitPoint, false);
				missle.transform.localScale = new Vector3 (-1, 1, 1);
				float des = UnityEngine.Random.Range (-0.6f, -0.4f);
				float ranY = UnityEngine.Random.Range (-0.1f, 0.1f);
				missle.transform.localPosition = new Vector3 (-10, ranY, 0);
				missle.GetComponent<Animator> ().Play ("fly");
				missle.transform.MoveToLocal (new Vector3 (des,ranY, 0), 0.5f, EasingEquations.Linear);
				//受击效果
				yield return new WaitForSeconds (0.5f);
				StartCoroutine(HitEffect(hitPoint));
				//销毁炮弹
				UnityEngine.Object.Destroy (missle);


				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnims [hitSoldier].Play ("move");
			}
			break;

		case 8:{
				// Same range and timing as the shell case, with a different projectile prefab.
				GameObject fort = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				fort.transform.SetParent (hitPoint, false);
				fort.transform.localScale = new Vector3 (-1, 1, 1);
				float des = UnityEngine.Random.Range (-1.2f, -1.0f);
				float ranY = UnityEngine.Random.Range (-0.1f, 0.1f);
				fort.transform.localPosition = new Vector3 (-10, ranY, 0);
				fort.transform.MoveToLocal (new Vector3 (des,ranY, 0), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds (0.5f);
				//受击效果
				StartCoroutine(HitEffect(hitPoint));
				//销毁炮弹
				UnityEngine.Object.Destroy (fort);

				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnims [hitSoldier].Play ("move");

			}
			break;

		case 9:{
				// Same range and timing as the shell case, with the railgun prefab.
				GameObject rail = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				rail.transform.SetParent (hitPoint, false);
				rail.transform.localScale = new Vector3 (-1, 1, 1);
				float des = UnityEngine.Random.Range (-1.2f, -1.0f);
				float ranY = UnityEngine.Random.Range (-0.1f, 0.1f);
				rail.transform.localPosition = new Vector3 (-10, ranY, 0);
				rail.transform.MoveToLocal (new Vector3 (des,ranY, 0), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds (0.5f);
				//受击效果
				StartCoroutine(HitEffect(hitPoint));
				UnityEngine.Object.Destroy (rail);

				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnims [hitSoldier].Play ("move");
			}
			break;

		case 10:
			{//波动

				// Same pattern as case 1, with the wave prefab and sound.
				GameObject wave = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
				wave.transform.SetParent (hitPoint, false);
				wave.transform.localScale = new Vector3 (1, 1, 1);
				wave.GetComponent<Animator> ().Play ("hit");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				//受击
				StartCoroutine(HitEffect(hitPoint));
				//延迟消失
				yield return new WaitForSeconds (0.1f);
				StartCoroutine (FightController.SelfDestroy (wave, 1f));

				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnims [hitSoldier].Play ("move");
			}
			break;
		case 11:{
				//大剑
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject bladeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				bladeSoldier.transform.SetParent(hitPoint,false);
				// The -1 x scale turns the attacker to face the squad while it approaches from x
				// -7.
				bladeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
				bladeSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				// The random stop keeps the attacker just short of the target, 0.3 to 0.5 units
				// here; each melee case uses its own range.
				float posX = UnityEngine.Random.Range (-0.5f, -0.3f);
				float ranY = 0f;
				bladeSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.7f, EasingEquations.Linear );
				// Timeline for this case: a 0.7 s approach, a 0.4 s swing, then a 0.5 s shield or
				// 0.3 s hit reaction and 0.1 s more. The retreat therefore starts 1.5 s after the
				// approach without a shield, or 1.7 s with one.
				yield return new WaitForSeconds (0.7f);
				bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				//受击
				SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
				yield return new WaitForSeconds (0.4f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				// Restoring the positive scale turns the attacker around for its 0.7 s run back to
				// x -7. SelfDestroy gets the same 0.7 s, and this coroutine does not wait for the
				// retreat.
				bladeSoldier.transform.localScale = new Vector3 (1, 1, 1);
				bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.7f, EasingEquations.Linear );
				//延迟消失
				StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.7f));
			}
			break;

		case 12:
			{//双斧
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject axeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				axeSoldier.transform.SetParent (hitPoint, false);
				axeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
				axeSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				// Same sequence as case 11, with a stop 0.45 to 0.6 units short and a 0.3 s swing.
				float posX = UnityEngine.Random.Range (-0.6f, -0.45f);
				float ranY = 0f;
				axeSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.7f, EasingEquations.Linear );
				yield return new WaitForSeconds (0.7f);
				axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds (0.3f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				axeSoldier.transform.localScale = new Vector3 (1, 1, 1);
				axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.7f, EasingEquations.Linear );
				StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.7f));
			}
			break;
		case 13:
			{//长矛
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject spearSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				spearSoldier.transform.SetParent (hitPoint, false);
				spearSoldier.transform.localScale = new Vector3 (-1, 1, 1);
				spearSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				// Same as case 11 apart from the stop range, 0.5 to 0.7 units short, and the blade
				// sound.
				float posX = UnityEngine.Random.Range (-0.7f, -0.5f);
				float ranY = 0f;
				spearSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.7f, EasingEquations.Linear );
				yield return new WaitForSeconds (0.7f);
				spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds (0.4f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				spearSoldier.transform.localScale = new Vector3 (1, 1, 1);
				spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.7f, EasingEquations.Linear );
				StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.7f));
			}
			break;
		case 14:
			{//短剑
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject daggerSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				daggerSoldier.transform.SetParent (hitPoint, false);
				daggerSoldier.transform.localScale = new Vector3 (-1, 1, 1);
				daggerSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				// Same as case 11 apart from the stop range, 0.5 to 0.65 units short.
				float posX = UnityEngine.Random.Range (-0.65f, -0.5f);
				float ranY = 0f;
				daggerSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.7f, EasingEquations.Linear );
				yield return new WaitForSeconds (0.7f);
				daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds (0.4f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				daggerSoldier.transform.localScale = new Vector3 (1, 1, 1);
				daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.7f, EasingEquations.Linear );
				StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.7f));
			}
			break;
		case 15:
			{//长戟
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject halberdSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				halberdSoldier.transform.SetParent (hitPoint, false);
				halberdSoldier.transform.localScale = new Vector3 (-1, 1, 1);
				halberdSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				// The halberd stops further out, 1.0 to 1.3 units short, and its swing is 0.3 s.
				float posX = UnityEngine.Random.Range (-1.3f, -1.0f);
				float ranY = 0f;
				halberdSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.7f, EasingEquations.Linear );
				yield return new WaitForSeconds (0.7f);
				halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds (0.3f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				halberdSoldier.transform.localScale = new Vector3 (1, 1, 1);
				halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.7f, EasingEquations.Linear );
				StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.7f));
			}
			break;
		case 16:
			{//长剑
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject swordSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				swordSoldier.transform.SetParent (hitPoint, false);
				swordSoldier.transform.localScale = new Vector3 (-1, 1, 1);
				swordSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				// Same as the halberd case apart from the stop range, 0.5 to 0.7 units short.
				float posX = UnityEngine.Random.Range (-0.7f, -0.5f);
				float ranY = 0f;
				swordSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.7f, EasingEquations.Linear );
				yield return new WaitForSeconds (0.7f);
				swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds (0.3f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				swordSoldier.transform.localScale = new Vector3 (1, 1, 1);
				swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.7f, EasingEquations.Linear );
				StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.7f));
			}
			break;
		case 17:
			{//泰坦剑
				string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject titanSoldier = (GameObject)GameObject.Instantiate (Resources.Load (soldierPath));
				titanSoldier.transform.SetParent (hitPoint, false);
				// Larger attacker: scaled by 1.5, placed lower at y -0.2, and every approach,
				// retreat and destroy time is 0.8 s instead of 0.7 s.
				titanSoldier.transform.localScale = new Vector3 (-1.5f, 1.5f, 1f);
				titanSoldier.GetComponent<SwapColor> ().Show (weaponColor);
				float posX = UnityEngine.Random.Range (-1.5f, -1.3f);
				float ranY = -0.2f;
				titanSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
				titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal (new Vector3 (posX, ranY, -0.01f), 0.8f, EasingEquations.Linear );
				yield return new WaitForSeconds (0.8f);
				titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds (0.4f);
				StartCoroutine(HitEffect(hitPoint));
				if(shield){
					commonAnims[hitSoldier].Play("shield");
					yield return new WaitForSeconds(0.5f);
				}else{
					commonAnims[hitSoldier].Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
				if (!dead) {
					commonAnims[hitSoldier].Play("move");
				}
				yield return new WaitForSeconds (0.1f);
				// Keeps the 1.5 size while flipping to face away for the retreat.
				titanSoldier.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
				titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal (new Vector3 (-7,ranY, -0.01f), 0.8f, EasingEquations.Linear );
				StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));
			}
			break;
		case 19:
			{//破舰撞
				// Ram attacks spawn a whole fight unit prefab of the attacker's Mold.
				// SetTroop(enemy) then sizes and tints its squad from the enemy troop before it
				// flies in.
				string soldierPath = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
				GameObject ramShip = (GameObject)GameObject.Instantiate(Resources.Load(soldierPath));
				ramShip.transform.SetParent (hitPoint, false);
				// Mirrored and doubled in size, starting 20 units left of the hit point at y 0.25.
				ramShip.transform.localScale = new Vector3 (-2, 2, 1f);
				ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);
				float posX = UnityEngine.Random.Range (-1.6f, -1.4f);
				float ranY = 0.25f;
				ramShip.transform.localPosition = new Vector3(-20,ranY,-0.01f);
				ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
				// Every animator under lastFire plays lastFireBig while the ship charges in.
				foreach (Animator temp in ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator>()){
					temp.Play("lastFireBig");
				}
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				ramShip.transform.MoveToLocal (new Vector3 (posX,ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds (0.8f);
				//粒子效果
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
				go.transform.SetParent(ramShip.transform.GetChild (0).Find("weapon1").GetChild(0),false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds (0.1f);
				// Ram impacts use the large blast instead of the small hit flash.
				StartCoroutine(HitEffectBig(hitPoint));
				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				if (!dead) {
					commonAnims [hitSoldier].Play ("move");
				}

				yield return new WaitForSeconds (0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				// The retreat goes only to x -12, over 0.6 s, and SelfDestroy gets the same delay.
				ramShip.transform.MoveToLocal (new Vector3 (-12,ranY, -0.01f), 0.6f, EasingEquations.Linear);
				StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));
			}
			break;
		case 20:
			{//钻头
				// Same as the ram case, with a stop 1.8 to 2.2 units short, drill particles and a
				// 0.2 s wait before impact.
				string soldierPath = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
				GameObject drillShip = (GameObject)GameObject.Instantiate(Resources.Load(soldierPath));
				drillShip.transform.SetParent (hitPoint, false);
				drillShip.transform.localScale = new Vector3 (-2, 2, 1f);
				drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);
				float posX = UnityEngine.Random.Range (-2.2f, -1.8f);
				float ranY = 0.25f;
				drillShip.transform.localPosition = new Vector3(-20,ranY,-0.01f);
				drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
				foreach (Animator temp in drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator>()){
					temp.Play("lastFireBig");
				}
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal (new Vector3 (posX,ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds (0.8f);
				//粒子效果
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
				go.transform.SetParent(drillShip.transform.GetChild (0).Find("weapon1").GetChild(0),false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds (0.2f);
				StartCoroutine(HitEffectBig(hitPoint));
				if (shield) {
					commonAnims [hitSoldier].Play ("shield");
					yield return new WaitForSeconds (0.5f);
				} else {
					commonAnims [hitSoldier].Play ("hit");
					yield return new WaitForSeconds (0.3f);
				}
				if (!dead) {
					commonAnims [hitSoldier].Play ("move");
				}

				yield return new WaitForSeconds (0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal (new Vector3 (-12,ranY, -0.01f), 0.6f, EasingEquations.Linear);
				StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));
			}
			break;
		}
		// Runs after whichever effect played, including for ids with no case. It places the
		// explosion on the hit point, plays the dead animation and waits the full 1.5 s until the
		// soldier is hidden. soldierCount is not lowered here, so it stays the same until SetTroop
		// runs again.
		if(dead){
			GameObject blust = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent (hitPoint, false);
			blust.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			commonAnims[hitSoldier].Play("dead");
			yield return StartCoroutine(ActiveFalse(hitSoldier));
		}

	}

	/// <summary>
	/// The 1.5 s delay leaves time for the death animation and the explosion before the soldier
	/// disappears.
	/// </summary>
	IEnumerator ActiveFalse(int num){
		yield return new WaitForSeconds (1.5f);
		soldiers[num].SetActive (false);
	}

	/// <summary>
	/// Sets the squad size from the troop's strength. All three soldiers are re-enabled first.
	/// Soldiers are dropped from the highest index down, which keeps the active ones at indices
	/// 0..soldierCount-1, the range every loop in this class walks.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;
		soldiers [0].SetActive (true);
		soldiers [1].SetActive (true);
		soldiers [2].SetActive (true);
		// With MaxPower 100, currentPower 80 gives 3 soldiers, 50 gives 2 (50 > 33.4) and 20 gives
		// 1. A value of exactly 66.7 is not above the first threshold and gives 2.
		if (t.currentPower > t.MaxPower * 0.667){
			soldierCount = 3;
		}else if(t.currentPower > t.MaxPower * 0.334){
			soldierCount = 2;
			soldiers [2].SetActive (false);
		}else{
			soldierCount = 1;
			soldiers [1].SetActive (false);
			soldiers [2].SetActive (false);
		}
		// Tints all three bodies, hidden ones included.
		for (int i = 0; i < 3; i++) {
			bodys [i].GetComponent<SwapColor> ().Show (troop.Faction);
		}
	}

	/// <summary>
	/// Recomputes the count from the stored troop with the same thresholds as SetTroop, without
	/// touching the soldiers. troop is set only by SetTroop, so that must run first.
	/// </summary>
	public int SoldierNum(){
		if (troop.currentPower > troop.MaxPower * 0.667){
			return 3;
		}else if(troop.currentPower > troop.MaxPower * 0.334){
			return 2;
		}else{
			return 1;
		}
	}

	/// <summary>
	/// Small hit flash at a random offset within ±0.1 of the hit point. This coroutine lasts until
	/// SelfDestroy's 0.8 s completes, but EnemyHit starts it without waiting.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint){
		GameObject hitEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		hitEffect.transform.SetParent (hitPoint,false);
		hitEffect.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
		float rangeX = UnityEngine.Random.Range (-0.1f, 0.1f);
		float rangeY = UnityEngine.Random.Range (-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3 (rangeX,rangeY,0);
		hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
		yield return StartCoroutine (FightController.SelfDestroy (hitEffect, 0.8f));
	}

	/// <summary>
	/// Large-blast version used by the ram attacks, handed to SelfDestroy with a 0.7 s delay.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject hitEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		hitEffect.transform.SetParent (hitPoint, false);
		hitEffect.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
		float rangeX = UnityEngine.Random.Range (-0.1f, 0.1f);
		float rangeY = UnityEngine.Random.Range (-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3 (rangeX,rangeY,0);
		hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine (FightController.SelfDestroy (hitEffect, 0.7f));
	}
}
