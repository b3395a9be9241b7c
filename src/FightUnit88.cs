/*
 * Plays the battle animations of a three-soldier squad: marching in, standing, firing, taking an
 * enemy hit and dying. SetTroop must run first, because it sets troop and soldierCount, which the
 * other methods read. Move, Stand, Attack and EnemyHit are coroutines that loop over indices below
 * soldierCount and act only on soldiers whose GameObject is active, so a soldier hidden after a
 * death drops out of later animations. EnemyHit picks one active soldier and stages an attack on
 * its hit point, chosen by the enemy weapon id. When dead is true it then plays the explosion and
 * hides that soldier.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IFightUnit; every per-soldier array below is parallel, so index i in one array refers
/// to the same soldier in all the others.
/// </summary>
public class FightUnit88 : MonoBehaviour,IFightUnit
{
	/// <summary>
	/// Needs at least three entries, because SetTroop activates and deactivates indices 0, 1 and 2
	/// directly.
	/// </summary>
	public GameObject[] soldiers;

	/// <summary>
	/// Parent transforms for the launch effect that Attack spawns, one per soldier.
	/// </summary>
	public Transform[] weaponPoints;

	/// <summary>
	/// Every incoming effect in EnemyHit is parented here, so the offsets used there (for example x
	/// -10 or -7) are measured from this point.
	/// </summary>
	public Transform[] hitPoints;

	/// <summary>
	/// The states played on these animators are "move", "hit" and "dead".
	/// </summary>
	public Animator[] commonAnims;

	/// <summary>
	/// Start positions for Move; each lies 6, 7.5 and 5 units right of its stand point, so the
	/// three soldiers cover different distances in the same one-second move.
	/// </summary>
	Vector3[] beginPoints=new Vector3[3]{new Vector3(6,-0.03f,0),new Vector3(6.8f,-0.46f,-0.2f),new Vector3(4.4f,0.43f,0.2f)};


	/// <summary>
	/// Resting positions; y and z match beginPoints, so the march in Move changes only x.
	/// </summary>
	Vector3[] standPoints=new Vector3[3]{new Vector3(0,-0.03f,0),new Vector3(-0.7f,-0.46f,-0.2f),new Vector3(-0.6f,0.43f,0.2f)};

	Vector3[] leavePoints=new Vector3[3]{new Vector3(-12,-0.03f,0),new Vector3(-15.7f,-0.46f,-0.2f),new Vector3(-10.6f,0.43f,0.2f)};

	/// <summary>
	/// Set by SetTroop and read by SoldierNum and by the body recolouring; it is null until
	/// SetTroop runs.
	/// </summary>
	Troop troop;

	/// <summary>
	/// Ranges from 1 to 3 and is only written by SetTroop; a death hides a soldier but does not
	/// lower this count.
	/// </summary>
	int soldierCount;

	/// <summary>
	/// Each entry must carry a SwapColor component, since SetTroop fetches it on all three without
	/// a null check.
	/// </summary>
	public SpriteRenderer[] bodys=new SpriteRenderer[3];

	/// <summary>
	/// Places each active soldier at its begin point and moves it to its stand point with the
	/// "move" animation playing.
	/// </summary>
	public IEnumerator Move(){
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf) {
				commonAnims[i].Play ("move");
				soldiers[i].transform.localPosition=beginPoints[i];
				soldiers[i].transform.MoveToLocal (standPoints[i], 1);
			}
		}
		// Waits as long as the one-second move, so a caller that yields on Move resumes once the
		// soldiers have arrived.
		yield return new WaitForSeconds (1f);
	}



	/// <summary>
	/// Snaps active soldiers straight to their stand points with no travel, then yields a single
	/// frame.
	/// </summary>
	public IEnumerator Stand(){
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf) {
				commonAnims[i].Play ("move");
				soldiers[i].transform.localPosition=standPoints[i];
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Fires one launch effect from each active soldier's weapon point, staggered, then waits for
	/// the volley to finish.
	/// </summary>
	public IEnumerator Attack(int weaponOrder){
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf) {
				commonAnims[i].Play ("move");
				GameObject fightEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleLaunch"));
				// Passing false keeps the prefab's local values relative to the new parent, so the
				// effect sits on the weapon point itself.
				fightEffect.transform.SetParent (weaponPoints [i], false);
				fightEffect.transform.localScale = new Vector3 (1, 1, 1);
				fightEffect.GetComponent<Animator> ().Play ("launch");
				SoundController.Instance.PlaySound ("Effect/Fight/missileLaunch");
				StartCoroutine (FightController.SelfDestroy (fightEffect, 1));
				// The delay applies only to active soldiers: with three active, launches happen at
				// 0, 0.1 and 0.2 s, and the final wait brings the total to about 1.3 s.
				yield return new WaitForSeconds (0.1f);
			}
		}
		yield return new WaitForSeconds (1f);
		// Puts every still-active soldier back on "move" after the volley.
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf) {
				commonAnims[i].Play ("move");
			}
		}
	}

	/// <summary>
	/// Resets active soldiers to their stand points, then plays the enemy attack chosen by
	/// enemyWeapon.id against one random active soldier. It finishes with the death sequence when
	/// dead is true. The call lasts until the whole exchange, including any death fade, is over.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){
		// Collects indices of active soldiers so the target is drawn only from visible ones; at
		// least one must be active, or indexing the empty list below throws.
		List<int> aliveIndex=new List<int> ();
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf) {
				commonAnims[i].Play ("move");
				soldiers[i].transform.localPosition=standPoints[i];
				aliveIndex.Add (i);
			}
		}
		int enemyFaction=enemy.Faction;
		// Faction values above 16 fall back to 0 before being passed to SwapColor.Show on the
		// spawned melee soldiers.
		if (enemyFaction > 16) {
			enemyFaction = 0;
		}
		// The integer overload excludes its upper bound: with aliveIndex {0, 2}, Range(0, 2)
		// yields 0 or 1, picking soldier 0 or soldier 2.
		int hitSoldier=aliveIndex[UnityEngine.Random.Range(0,aliveIndex.Count)];
		Transform hitPoint = hitPoints [hitSoldier];
		// An id without a case stages no attack at all, but the dead block after the switch still
		// runs.
		switch (enemyWeapon.id) {
		//光束hit
		case 1:
			// The beam effect appears directly on the hit point with no travel, and the impact
			// flash starts at once.
			GameObject spear = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
			spear.transform.SetParent (hitPoint, false);
			spear.transform.localScale = new Vector3 (1, 1, 1);
			spear.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound ("Effect/Fight/spear");

			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);
			// The effect is handed to FightController.SelfDestroy with a delay of 1 only after the
			// 0.1 s pause.
			StartCoroutine (FightController.SelfDestroy (spear, 1));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		
		//大炮hit
		case 6:
			// Projectile pattern shared by cases 6, 8 and 9: spawn 10 units left of the hit point,
			// mirrored on x, then fly to a random spot 1 to 1.2 units short of the soldier over
			// 0.5 s.
			GameObject cannon = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			cannon.transform.SetParent (hitPoint, false);
			cannon.transform.localScale = new Vector3 (-1, 1, 1);
			float xCannon=UnityEngine.Random.Range (-1.2f,-1f);
			float yCannon=UnityEngine.Random.Range (-0.1f,0.1f);
			cannon.transform.localPosition=new Vector3 (-10,yCannon,0);
			cannon.transform.MoveToLocal(new Vector3(xCannon,yCannon,0),0.5f);
			// Waiting the full flight time means the shell is destroyed exactly when it lands, at
			// the moment the impact flash starts.
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect(hitPoint));
			GameObject.Destroy (cannon);
			// Here "move" is restored even when dead is true; the dead block below then switches
			// the soldier to "dead".
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		//导弹
		case 7:
			// Same as the cannon case, except the missile lands closer (0.4 to 0.6 units short)
			// and plays its own "fly" state.
			GameObject missle = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			missle.transform.SetParent (hitPoint, false);
			missle.transform.localScale = new Vector3 (-1, 1, 1);
			float xMissle=UnityEngine.Random.Range (-0.6f,-0.4f);
			float yMissle=UnityEngine.Random.Range (-0.1f,0.1f);
			missle.transform.localPosition=new Vector3 (-10,yMissle,0);
			missle.GetComponent<Animator>().Play("fly");
			missle.transform.MoveToLocal(new Vector3(xMissle,yMissle,0),0.5f);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect(hitPoint));
			GameObject.Destroy (missle);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		//炮台
		case 8:
			// Identical timing and landing range to the cannon case; only the prefab differs.
			GameObject fort= (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			fort.transform.SetParent (hitPoint, false);
			fort.transform.localScale = new Vector3 (-1, 1, 1);
			float xFort=UnityEngine.Random.Range (-1.2f,-1f);
			float yFort=UnityEngine.Random.Range (-0.1f,0.1f);
			fort.transform.localPosition=new Vector3 (-10,yFort,0);
			fort.transform.MoveToLocal(new Vector3(xFort,yFort,0),0.5f);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect(hitPoint));
			GameObject.Destroy (fort);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		//磁轨炮
		case 9:
			// Identical timing and landing range to the cannon case; only the prefab differs.
			GameObject rail = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			rail.transform.SetParent (hitPoint, false);
			rail.transform.localScale = new Vector3 (-1, 1, 1);
			float xRail=UnityEngine.Random.Range (-1.2f,-1f);
			float yRail=UnityEngine.Random.Range (-0.1f,0.1f);
			rail.transform.localPosition=new Vector3 (-10,yRail,0);
			rail.transform.MoveToLocal(new Vector3(xRail,yRail,0),0.5f);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect(hitPoint));
			GameObject.Destroy (rail);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		//高能波
		case 10:
			// Like the beam case: an effect placed on the hit point, an immediate flash and a
			// delayed hand-off to SelfDestroy.
			GameObject wave = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
			wave.transform.SetParent (hitPoint, false);
			wave.transform.localScale = new Vector3 (1, 1, 1);
			wave.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound ("Effect/Fight/wave");

			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (FightController.SelfDestroy (wave, 1));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		//攻击类type=1（突击兵）nextW 11,12
		//光刃弓步兵
		case 11:
			// Melee pattern for cases 11 to 17: the prefab path is built from the enemy unit's
			// Mold, so a resource with that name must exist, and its first child must hold an
			// Animator.
			string bladeModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (bladeModel));
			bladeSoldier.transform.SetParent (hitPoint, false);
			// A scale of -1 on x mirrors the attacker so it faces the soldier while it charges in
			// from the left.
			bladeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			bladeSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xBlade=UnityEngine.Random.Range (-0.5f,-0.3f);
			float yBlade=0;
			// Starts 7 units left of the hit point; z is offset by -0.01 from the hit point.
			bladeSoldier.transform.localPosition=new Vector3 (-7,yBlade,-0.01f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(xBlade,yBlade,-0.01f),0.7f);
			// The wait matches the 0.7 s charge, so "attack" begins on arrival.
			yield return new WaitForSeconds (0.7f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
			// The windup before the impact is 0.4 s here; the whole approach takes 0.7 + 0.4 + 0.3
			// + 0.1 = 1.5 s before the retreat starts.
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// Skipped when dead, so the soldier stays in "hit" until the dead block plays "dead".
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			// Restoring a positive x scale turns the attacker around for its retreat.
			bladeSoldier.transform.localScale = new Vector3 (1, 1, 1);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(-7,yBlade,-0.01f),0.7f);
			// The SelfDestroy delay equals the 0.7 s retreat, so the attacker is handed off once
			// it is back at x -7.
			StartCoroutine (FightController.SelfDestroy (bladeSoldier ,0.7f));
			break;
		//双手斧弓步兵
		case 12:
			// Same sequence as case 11, with a landing range of 0.45 to 0.6 short, a 0.3 s windup
			// and a 0.4 s hold on "hit".
			string axeModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (axeModel));
			axeSoldier.transform.SetParent (hitPoint, false);
			axeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			axeSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xAxe=UnityEngine.Random.Range (-0.6f,-0.45f);
			float yAxe=0;
			axeSoldier.transform.localPosition=new Vector3 (-7,yAxe,-0.01f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(xAxe,yAxe,-0.01f),0.7f);
			yield return new WaitForSeconds (0.7f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			axeSoldier.transform.localScale = new Vector3 (1, 1, 1);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(-7,yAxe,-0.01f),0.7f);
			StartCoroutine (FightController.SelfDestroy (axeSoldier ,0.7f));
			break;
		//矛枪弓步兵
		case 13:
			// Same sequence as case 11 with a landing range of 0.5 to 0.7 short; the timings match
			// case 11.
			string spearModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = (GameObject)GameObject.Instantiate (Resources.Load (spearModel));
			spearSoldier.transform.SetParent (hitPoint, false);
			spearSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			spearSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xSpear=UnityEngine.Random.Range (-0.7f,-0.5f);
			float ySpear=0;
			spearSoldier.transform.localPosition=new Vector3 (-7,ySpear,-0.01f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(xSpear,ySpear,-0.01f),0.7f);
			yield return new WaitForSeconds (0.7f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			spearSoldier.transform.localScale = new Vector3 (1, 1, 1);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(-7,ySpear,-0.01f),0.7f);
			StartCoroutine (FightController.SelfDestroy (spearSoldier ,0.7f));
			break;
		//匕首弓步兵
		case 14:
			
			// Same sequence as case 12 with a landing range of 0.5 to 0.65 short.
			string daggerModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = (GameObject)GameObject.Instantiate (Resources.Load (daggerModel));
			daggerSoldier.transform.SetParent (hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			daggerSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xDagger=UnityEngine.Random.Range (-0.65f,-0.5f);
			float yDagger=0;
			daggerSoldier.transform.localPosition=new Vector3 (-7,yDagger,-0.01f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(xDagger,yDagger,-0.01f),0.7f);
			yield return new WaitForSeconds (0.7f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			daggerSoldier.transform.localScale = new Vector3 (1, 1, 1);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(-7,yDagger,-0.01f),0.7f);
			StartCoroutine (FightController.SelfDestroy (daggerSoldier ,0.7f));
			break;
		//矛枪弓步兵
		case 15:
			// Same sequence as case 12 but stopping 1 to 1.3 units short.
			string halberdModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = (GameObject)GameObject.Instantiate (Resources.Load (halberdModel));
			halberdSoldier.transform.SetParent (hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			halberdSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xHalberd=UnityEngine.Random.Range (-1.3f,-1f);
			float yHalberd=0;
			halberdSoldier.transform.localPosition=new Vector3 (-7,yHalberd,-0.01f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(xHalberd,yHalberd,-0.01f),0.7f);
			yield return new WaitForSeconds (0.7f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			halberdSoldier.transform.localScale = new Vector3 (1, 1, 1);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(-7,yHalberd,-0.01f),0.7f);
			StartCoroutine (FightController.SelfDestroy (halberdSoldier ,0.7f));
			break;
		//太刀弓步兵
		case 16:
			// Same sequence as case 12 with a landing range of 0.6 to 0.8 short.
			string swordModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = (GameObject)GameObject.Instantiate (Resources.Load (swordModel));
			swordSoldier.transform.SetParent (hitPoint, false);
			swordSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			swordSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xSword=UnityEngine.Random.Range (-0.8f,-0.6f);
			float ySword=0;
			swordSoldier.transform.localPosition=new Vector3 (-7,ySword,-0.01f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(xSword,ySword,-0.01f),0.7f);
			yield return new WaitForSeconds (0.7f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			swordSoldier.transform.localScale = new Vector3 (1, 1, 1);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(-7,ySword,-0.01f),0.7f);
			StartCoroutine (FightController.SelfDestroy (swordSoldier ,0.7f));
			break;
		//大剑弓步兵
		case 17:
			string titanModel = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = (GameObject)GameObject.Instantiate (Resources.Load (titanModel));
			titanSoldier.transform.SetParent (hitPoint, false);
			// This attacker is drawn at 1.5 times size and set 0.2 lower, and every move takes 0.8
			// s instead of 0.7, so its full approach lasts 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s.
			titanSoldier.transform.localScale = new Vector3 (-1.5f, 1.5f, 1);
			titanSoldier.GetComponent<SwapColor> ().Show (enemyFaction);
			float xTitan=UnityEngine.Random.Range (-1.5f,-1.3f);
			float yTitan=-0.2f;
			titanSoldier.transform.localPosition=new Vector3 (-7,yTitan,-0.01f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(xTitan,yTitan,-0.01f),0.8f);
			yield return new WaitForSeconds (0.8f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");

			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			// Keeps the 1.5 size while un-mirroring, so the retreat does not shrink the attacker.
			titanSoldier.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(-7,yTitan,-0.01f),0.8f);
			StartCoroutine (FightController.SelfDestroy (titanSoldier ,0.8f));
			break;
		//攻击类type=2（突击舰）nextW 19，20
		//冲撞舰
		case 19:	
			// Ship pattern for cases 19 and 20: a whole fight unit prefab selected by Mold, shown
			// at double size and mirrored.
			string ramModel = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = (GameObject)GameObject.Instantiate (Resources.Load (ramModel));
			ramShip.transform.SetParent (hitPoint, false);
			ramShip.transform.localScale = new Vector3 (-2, 2, 1);
			// The spawned unit receives the enemy troop, so its own SetTroop decides how many of
			// its soldiers show and how they are coloured.
			ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);
			float ram1=UnityEngine.Random.Range (-1.6f,-1.4f);
			float ram2=0.25f;
			// Starts 20 units left, farther out than the melee attackers, and 0.25 above the hit
			// point.
			ramShip.transform.localPosition=new Vector3 (-20,ram2,-0.01f);
			ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			// The prefab's first child must contain a "lastFire" child; Find returns null
			// otherwise, and the chained call throws.
			Animator[] anims = ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			foreach (Animator a in anims) {
				a.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(ram1,ram2,-0.01f),0.8f);
			yield return new WaitForSeconds (0.8f);
			GameObject ramEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			// The ram effect is parented under the ship's "weapon1" child, so it travels with the
			// ship during the retreat.
			ramEffect.transform.SetParent (ramShip.transform.GetChild (0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.1f);
			// Uses the larger explosion rather than HitEffect.
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			// Retreats only to x -12, not back to the -20 start, over 0.6 s; the SelfDestroy delay
			// matches that move.
			ramShip.transform.MoveToLocal(new Vector3(-12,ram2,-0.01f),0.6f);
			StartCoroutine (FightController.SelfDestroy (ramShip ,0.6f));
			break;
		//钻头舰
		case 20:
			// Same as the ram case, except the ship stops 1.8 to 2.2 units short and waits 0.2 s
			// after the effect before the impact.
			string drillModel = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = (GameObject)GameObject.Instantiate (Resources.Load (drillModel));
			drillShip.transform.SetParent (hitPoint, false);
			drillShip.transform.localScale = new Vector3 (-2, 2, 1);
			drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);
			float drill1=UnityEngine.Random.Range (-2.2f,-1.8f);
			float drill2=0.25f;
			drillShip.transform.localPosition=new Vector3 (-20,drill2,-0.01f);
			drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			Animator[] anims2 = drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			foreach (Animator a in anims2) {
				a.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(drill1,drill2,-0.01f),0.8f);
			yield return new WaitForSeconds (0.8f);
			GameObject drillEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drillEffect.transform.SetParent (drillShip.transform.GetChild (0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(-12,drill2,-0.01f),0.6f);
			StartCoroutine (FightController.SelfDestroy (drillShip ,0.6f));
			break;
		}

		// Runs after every case, including unmatched ids, and uses the same hitPoint and
		// hitSoldier that the attack used.
		if (dead) {
			GameObject blust = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			blust.transform.SetParent (hitPoint, false);
			blust.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			commonAnims[hitSoldier].Play ("dead");
			// Yielding here keeps EnemyHit running until the soldier is hidden, so callers that
			// wait on it see the updated squad.
			yield return StartCoroutine(ActiveFalse (hitSoldier));
		}
	}

	/// <summary>
	/// Gives the "dead" animation and explosion 1.5 s before the soldier is deactivated; from then
	/// on, the activeSelf checks skip it.
	/// </summary>
	IEnumerator ActiveFalse(int num){
		yield return new WaitForSeconds (1.5f);
		soldiers [num].SetActive (false);
	}

	/// <summary>
	/// Sets the troop shown and how many soldiers stand, based on current power. All three are
	/// enabled first.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;
		// All three are reactivated first, so a unit reused after earlier deaths starts with a
		// full squad before the thresholds trim it.
		soldiers [0].SetActive (true);
		soldiers [1].SetActive (true);
		soldiers [2].SetActive (true);
		// Thresholds are strict: with MaxPower 100, a currentPower of 70 gives 3 soldiers, 50
		// gives 2 and 30 gives 1; exactly 66.7 falls to 2.
		if(t.currentPower>t.MaxPower*0.667){
			soldierCount = 3;
		}else if(t.currentPower>t.MaxPower*0.334){
			soldierCount = 2;
			soldiers [2].SetActive (false);
		}else{
			soldierCount = 1;
			soldiers [1].SetActive (false);
			soldiers [2].SetActive (false);
		}
		// All three bodies are recoloured even when hidden.
		for (int i = 0; i < 3; i++) {
			bodys[i].GetComponent<SwapColor> ().Show (troop.Faction);
		}
	}

	/// <summary>
	/// Uses the same thresholds as SetTroop, but is computed from current power, so it can differ
	/// from soldierCount.
	/// </summary>
	public int SoldierNum(){
		// Reads troop, so SetTroop must have run; with MaxPower 90, the cut-offs are about 60.03
		// and 30.06.
		if(troop.currentPower>troop.MaxPower*0.667){
			return 3;
		}else if(troop.currentPower>troop.MaxPower*0.334){
			return 2;
		}else{
			return 1;
		}
	}

	/// <summary>
	/// Spawns the small impact flash on a hit point and plays its sound; callers start it without
	/// waiting, so it runs alongside their own timing.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint){
		GameObject hitEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
		hitEffect.transform.SetParent (hitPoint, false);
		hitEffect.transform.localScale = new Vector3 (1.5f, 1.5f, 1);

		// A random offset of up to 0.1 on each axis places repeated hits at slightly different
		// spots around the hit point.
		float x = UnityEngine.Random.Range (-0.1f, 0.1f);
		float y = UnityEngine.Random.Range (-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3 (x, y,0);

		hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
		// The coroutine lasts as long as the SelfDestroy call with its 0.7 delay.
		yield return StartCoroutine (FightController.SelfDestroy (hitEffect, 0.7f));
	}

	/// <summary>
	/// Same as HitEffect but with the larger explosion prefab, sound and "blust" state; the ship
	/// attacks use it, and it shares its prefab with the death explosion.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject hitEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
		hitEffect.transform.SetParent (hitPoint, false);
		hitEffect.transform.localScale = new Vector3 (1.5f, 1.5f, 1);

		float x = UnityEngine.Random.Range (-0.1f, 0.1f);
		float y = UnityEngine.Random.Range (-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3 (x, y,0);

		hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine (FightController.SelfDestroy (hitEffect, 0.7f));
	}
}
