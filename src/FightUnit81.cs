/*
 * Plays this unit's battle visuals and sounds: its entry, its idle stance, being struck by an
 * enemy weapon, and its destruction. Awake freezes the break-part animators and turns on the
 * exhaust and body animators. Move and Stand place the unit in local space. EnemyHit picks one
 * random hit point, runs the effect branch chosen by the enemy weapon id and, when the unit dies,
 * starts several overlapping death coroutines that end by deactivating the GameObject. Every
 * effect is loaded from Resources by path, parented to a hit point, and scaled and placed in that
 * point's local space.
 */
using System;
using System.Collections;

using UnityEngine;

using EasingCore;

public class FightUnit81 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Anchors for impact effects, each picked with Random.Range(0, Length); the upper bound is
	/// exclusive for ints, so every index can come up and the array must hold at least one
	/// transform.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Stay disabled from Awake until death, when each is enabled and sent to "hurt", so the
	/// broken-part animation is held until then.
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Exhaust animators: enabled in Awake, sent back to "lastFire" by Move, Stand and EnemyHit,
	/// and disabled on death.
	/// </summary>
	public Animator[] lastFire;

	/// <summary>
	/// Body animator that EnemyHit switches between the "hit", "normal" and "dead" states.
	/// </summary>
	public Animator commonAnim;
	/// <summary>
	/// Set only by SetTroop, where its Faction picks the body tint.
	/// </summary>
	private Troop troop;

	/// <summary>
	/// Its SwapColor component receives the faction tint in SetTroop.
	/// </summary>
	public SpriteRenderer body;

	/// <summary>
	/// Runs before the first frame, so break parts start frozen and the exhaust is already
	/// animating when Move or Stand first plays it.
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < breakPart.Length; i++) {
			breakPart [i].enabled = false;
		}
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].enabled = true;
		}
		commonAnim.enabled = true;
	}

	/// <summary>
	/// Snaps to beginPoint (5, 0, 0) and asks MoveToLocal for a 1.0 s linear move to standPoint;
	/// the matching 1.0 s wait makes a caller yielding on this coroutine resume when that move's
	/// time is up.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		transform.localPosition = beginPoint;
		transform.MoveToLocal (standPoint, 1.0f, EasingEquations.Linear);
		yield return new WaitForSeconds (1.0f);
	}

	/// <summary>
	/// Same placement as Move but with no travel: the unit appears at standPoint, and the coroutine
	/// ends after one frame.
	/// </summary>
	public IEnumerator Stand()
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		transform.localPosition = standPoint;
		yield return 0;
	}

	/// <summary>
	/// This unit plays nothing of its own when attacking; a caller yielding on it waits one frame.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		yield return 0;
	}

	/// <summary>
	/// Local positions relative to the parent; field initializers run before Awake, so they are set
	/// before Move or Stand read them.
	/// </summary>
	private Vector3 beginPoint = new Vector3 (5.0f, 0.0f, 0.0f);
	private Vector3 standPoint = new Vector3 (0.0f, 0.0f, 0.0f);

	/// <summary>
	/// The enemy supplies Faction and unit.Mold, the weapon's id selects the branch, and dead
	/// decides whether the body returns to "normal" and whether the death sequence follows the
	/// branch.
	/// </summary>
	public	IEnumerator 		EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}

		// Chosen once per call, so the impact, any attacker, and the death explosion below all
		// share the same anchor.
		Transform hitPoint = hitPoints [UnityEngine.Random.Range (0, hitPoints.Length)];
		int faction = enemy.Faction;
		// Faction values above 16 become 0 before reaching SwapColor.Show; for example 17 gives 0
		// and 16 stays 16.
		if (faction > 16) {
			faction = 0;
		}

		// Ids that match no case, such as 2 or 18, play no impact, so only the death block below
		// can run for them.
		switch (enemyWeapon.id)
		{
		// Effect spawned directly at the hit point, flattened to half height. The impact starts at
		// once, the body shows "hit" 0.1 s later and "normal" 0.3 s after that, about 0.4 s in
		// all; on death, the "dead" state set below replaces it.
		case 1:	//	长矛
				GameObject spear = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
				spear.transform.SetParent (hitPoint, false);
				spear.transform.localScale = new Vector3 (1.0f, 0.5f, 1.0f);
				spear.GetComponent<Animator> ().Play("hit");
				SoundController.Instance.PlaySound ("Effect/Fight/spear");
				StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds (0.1f);
				// Handed to FightController.SelfDestroy with 1.0 s, run as a coroutine on this
				// component and not waited on.
				StartCoroutine(FightController.SelfDestroy (spear, 1.0f));
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play ("normal");
			break;
		// Projectile flies in from the left. Negative x scale mirrors it; it starts at local x -10
		// with a random y, and the 0.5 s wait equals its 0.5 s move. The impact fires on arrival
		// and the shell is destroyed at once. Example: y 0.05 and x -0.6 give a path from (-10,
		// 0.05) to (-0.6, 0.05).
		case 6:	//	主炮射击
				GameObject cannon = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
				SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
				cannon.transform.SetParent (hitPoint, false);
				cannon.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
				// Switch sections share one scope, so later cases reuse this x and y instead of
				// declaring their own.
				float x = UnityEngine.Random.Range (-0.7f, -0.5f);
				float y = UnityEngine.Random.Range (-0.1f, 0.1f);
				cannon.transform.localPosition = new Vector3 (-10.0f, y, 0.0f);
				cannon.transform.MoveToLocal (new Vector3 (x, y, 0.0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
				StartCoroutine(HitEffect(hitPoint));
				GameObject.Destroy (cannon);
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play ("normal");
			break;
		// Same pattern as case 6, but it lands nearer the hit point, with x in [-0.2, 0], and its
		// "fly" state plays during flight.
		case 7:	//	导弹射击
				GameObject missle = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
				SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
				missle.transform.SetParent (hitPoint, false);
				missle.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
				x = UnityEngine.Random.Range (-0.2f, 0.0f);
				y = UnityEngine.Random.Range (-0.1f, 0.1f);
				missle.transform.localPosition = new Vector3 (-10.0f, y, 0.0f);
				missle.GetComponent<Animator> ().Play("fly");
				missle.transform.MoveToLocal (new Vector3 (x, y, 0.0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
				StartCoroutine(HitEffect(hitPoint));
				GameObject.Destroy (missle);
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play ("normal");
			break;
		// Same path, timing and landing range as case 6; only the prefab differs.
		case 8:	//	火箭弹射击
				GameObject fort = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
				SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
				fort.transform.SetParent (hitPoint, false);
				fort.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
				x = UnityEngine.Random.Range (-0.7f, -0.5f);
				y = UnityEngine.Random.Range (-0.1f, 0.1f);
				fort.transform.localPosition = new Vector3 (-10.0f, y, 0.0f);
				fort.transform.MoveToLocal (new Vector3 (x, y, 0.0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
				StartCoroutine(HitEffect(hitPoint));
				GameObject.Destroy (fort);
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play ("normal");
			break;
		// Same path, timing and landing range as case 6, with the railgunShell prefab.
		case 9:	//	电磁炮射击
				GameObject rail = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
				SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
				rail.transform.SetParent (hitPoint, false);
				rail.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
				x = UnityEngine.Random.Range (-0.7f, -0.5f);
				y = UnityEngine.Random.Range (-0.1f, 0.1f);
				rail.transform.localPosition = new Vector3 (-10.0f, y, 0.0f);
				rail.transform.MoveToLocal (new Vector3 (x, y, 0.0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
				StartCoroutine(HitEffect(hitPoint));
				GameObject.Destroy (rail);
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play ("normal");
			break;
		// Same timing as case 1: impact at once, body reaction 0.1 s later, with the wave prefab
		// and sound.
		case 10:	//	高能过载脉冲
				GameObject wave = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
				wave.transform.SetParent (hitPoint, false);
				wave.transform.localScale = new Vector3 (1.0f, 0.5f, 1.0f);
				wave.GetComponent<Animator> ().Play("hit");
				SoundController.Instance.PlaySound ("Effect/Fight/wave");
				StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds (0.1f);
				StartCoroutine(FightController.SelfDestroy (wave, 1.0f));
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play ("normal");
			break;
		// Melee attacker loaded by the enemy's Mold (Mold 3 gives ".../CloseSoldiers/unit3") and
		// tinted by the faction value above. Timeline: 0.8 s run-in, "attack", 0.4 s, impact, 0.3
		// s, 0.1 s, then retreat, so the branch holds the caller about 1.6 s.
		case 11:	//	光刃双手剑机兵
				GameObject bladeSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				bladeSoldier.transform.SetParent (hitPoint, false);
				bladeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
				// Needs a SwapColor on the prefab root and an Animator on its first child, as the
				// lines below also read.
				bladeSoldier.GetComponent<SwapColor> ().Show (faction);
				x = UnityEngine.Random.Range (-0.3f, -0.2f);
				y = 0.0f;
				bladeSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
				bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
				bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
				SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
			yield return new WaitForSeconds (0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			// A dying unit is left on "hit" so the "dead" state below follows without a flash back
			// to "normal".
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
				// Making x scale positive turns the soldier around to run back out to x -7.
				bladeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
				bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
				// The 0.8 s passed here matches the 0.8 s retreat move, and the coroutine returns
				// without waiting for either.
				StartCoroutine(FightController.SelfDestroy (bladeSoldier, 0.8f));
			break;
		// Same flow as case 11, but the windup before impact is 0.3 s and the hold after it 0.4 s,
		// with the "blade" sound.
		case 12:	//	光刃战斧机兵
			GameObject axeSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
			axeSoldier.transform.SetParent (hitPoint, false);
			axeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
			axeSoldier.GetComponent<SwapColor> ().Show (faction);
			x = UnityEngine.Random.Range (-0.3f, -0.2f);
			y = 0.0f;
			axeSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			axeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (axeSoldier, 0.8f));
			break;
		// Same flow and 0.4 s / 0.3 s timing as case 11, stopping at x in [-0.4, -0.2].
		case 13: //长枪机兵
			GameObject spearSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
			spearSoldier.transform.SetParent (hitPoint, false);
			spearSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
			spearSoldier.GetComponent<SwapColor> ().Show (faction);
			x = UnityEngine.Random.Range (-0.4f, -0.2f);
			y = 0.0f;
			spearSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			spearSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (spearSoldier, 0.8f));
			break;
		// Same flow as case 13, stopping at x in [-0.35, -0.2].
		case 14:	//	匕首机兵
			GameObject daggerSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
			daggerSoldier.transform.SetParent (hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
			daggerSoldier.GetComponent<SwapColor> ().Show (faction);
			x = UnityEngine.Random.Range (-0.35f, -0.2f);
			y = 0.0f;
			daggerSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			daggerSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (daggerSoldier, 0.8f));
			break;
		// Uses the 0.3 s / 0.4 s timing of case 12 and stops farther out, at x in [-0.75, -0.6].
		case 15:	//	大战斧机兵
			GameObject halberdSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
			halberdSoldier.transform.SetParent (hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
			halberdSoldier.GetComponent<SwapColor> ().Show (faction);
			x = UnityEngine.Random.Range (-0.75f, -0.6f);
			y = 0.0f;
			halberdSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			halberdSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (halberdSoldier, 0.8f));
			break;
		// Uses the 0.3 s / 0.4 s timing, stopping at x in [-0.45, -0.25].
		case 16:	//	斩马剑机兵
			GameObject swordSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
			swordSoldier.transform.SetParent (hitPoint, false);
			swordSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1.0f);
			swordSoldier.GetComponent<SwapColor> ().Show (faction);
			x = UnityEngine.Random.Range (-0.45f, -0.25f);
			y = 0.0f;
			swordSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			swordSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (swordSoldier, 0.8f));
			break;
		// Larger attacker at 0.75 scale, set 0.1 lower, with a 0.4 s windup and a 0.4 s hold, so
		// it runs about 0.1 s longer than case 11.
		case 17:	//	泰坦机兵
			GameObject titanSoldier = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
			titanSoldier.transform.SetParent (hitPoint, false);
			titanSoldier.transform.localScale = new Vector3 (-0.75f, 0.75f, 1.0f);
			titanSoldier.GetComponent<SwapColor> ().Show (faction);
			x = UnityEngine.Random.Range (-0.6f, -0.5f);
			y = -0.1f;
			titanSoldier.transform.localPosition = new Vector3 (-7.0f, y, -0.01f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			// The flip keeps the 0.75 size, so the retreating titan stays the size it arrived at.
			titanSoldier.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (-7.0f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (titanSoldier, 0.8f));
			break;

		// A whole fight unit is spawned as the attacker. SetTroop through IFightUnit lets it tint
		// itself from the enemy troop, and its animators under the child "lastFire" play
		// "lastFireBig" while it charges from x -10 to [-1.0, -0.8] at y 0.16.
		case 19:	//	撞角战舰
				GameObject ramShip = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
				ramShip.transform.SetParent (hitPoint, false);
				ramShip.transform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
				ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);
				x = UnityEngine.Random.Range (-1.0f, -0.8f);
				y = 0.16f;
				ramShip.transform.localPosition = new Vector3 (-10.0f, y, -0.01f);
				ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
				// The prefab's first child must have a "lastFire" child and a "weapon1" child with
				// a child of its own, because these lookups are used without checks.
				Animator[] fires = ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
				for (int i = 0; i < fires.Length; i++) {
					fires [i].Play ("lastFireBig");
				}
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
				ramShip.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds (0.8f);
				// The ram effect is parented inside the ship's weapon, so it rides with the ship
				// rather than staying at the hit point.
				GameObject ramEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
				ramEffect.transform.SetParent (ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
				SoundController.Instance.PlaySound ("Effect/Fight/ram");
				yield return new WaitForSeconds (0.1f);
				// The bigger burst lands 0.1 s after the ram effect appears, then the body reacts
				// with the same 0.3 s and 0.1 s holds as the melee cases.
				StartCoroutine (HitEffectBig (hitPoint));
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
				// The retreat goes only to x -6, over 0.6 s, and SelfDestroy gets the same 0.6 s.
				ramShip.transform.MoveToLocal (new Vector3 (-6.0f, y, -0.01f), 0.6f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy (ramShip, 0.6f));
			break;
		// Same as case 19 with the drill effect, a stop at x in [-1.2, -1.0], and a 0.2 s gap
		// before the burst instead of 0.1 s.
		case 20:	//	钻头战舰
			GameObject drillShip = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
			drillShip.transform.SetParent (hitPoint, false);
			drillShip.transform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
			drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);
			x = UnityEngine.Random.Range (-1.2f, -1.0f);
			y = 0.16f;
			drillShip.transform.localPosition = new Vector3 (-10.0f, y, -0.01f);
			drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			Animator[] fireArray = drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			for (int i = 0; i < fireArray.Length; i++) {
				fireArray [i].Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject drillEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drillEffect.transform.SetParent (drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (-6.0f, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy (drillShip, 0.6f));
			break;
		}

		// Runs after the weapon branch has played out. EnemyHit returns right after starting these
		// coroutines, so a caller waiting on it resumes while the death effects keep running for
		// about 1.5 s.
		if (dead)
		{
			// The large explosion uses the same hit point as the impact, chosen at the top of the
			// method.
			GameObject blust2 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			blust2.transform.SetParent (hitPoint, false);
			blust2.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
			blust2.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");

			commonAnim.Play ("dead");
			for (int i = 0; i < breakPart.Length; i++) {
				breakPart [i].enabled = true;
				breakPart [i].Play ("hurt");
			}
			// Both run at the same time: small hits at 0.25 s steps and big bursts at 0.4 s steps
			// overlap at random hit points.
			StartCoroutine (DeadEffect ());
			StartCoroutine (DeadBlust ());
			for (int i = 0; i < lastFire.Length; i++) {
				lastFire [i].enabled = false;
			}
			// The last spawns come at 1.25 s (DeadEffect) and 1.2 s (DeadBlust), before
			// ActiveFalse's 1.5 s deactivation.
			StartCoroutine (ActiveFalse ());
		}
	}

	/// <summary>
	/// Hides the wreck 1.5 s after the death effects start.
	/// </summary>
	IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds (1.5f);
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Called from outside; cases 19 and 20 make the same IFightUnit call on the ship they spawn.
	/// It stores the troop and tints the body, so it must run after body is assigned.
	/// </summary>
	public void SetTroop(Troop t)
	{
		troop = t;
		body.GetComponent<SwapColor> ().Show (troop.Faction);
	}

	/// <summary>
	/// Counts this unit as one soldier.
	/// </summary>
	public int SoldierNum()
	{
		return 1;
	}

	/// <summary>
	/// Small impact jittered up to 0.1 in local x and y around the given point. Yielding on
	/// SelfDestroy makes this coroutine last as long as that one, but every caller starts it
	/// without waiting.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject blust1 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
		blust1.transform.SetParent (hitPoint, false);
		blust1.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
		float randX = UnityEngine.Random.Range (-0.1f, 0.1f);
		float randY = UnityEngine.Random.Range (-0.1f, 0.1f);
		blust1.transform.localPosition = new Vector3 (randX, randY, 0.0f);
		blust1.transform.GetChild(0).GetComponent<Animator> ().Play ("hit");
		yield return StartCoroutine(FightController.SelfDestroy (blust1, 0.7f));
	}

	/// <summary>
	/// Larger variant used by the ship rams: blustS prefab, "blust" state and big-blast sound, with
	/// the same jitter and 0.7 s handoff as HitEffect.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject blust1 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
		blust1.transform.SetParent (hitPoint, false);
		blust1.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
		float randX = UnityEngine.Random.Range (-0.1f, 0.1f);
		float randY = UnityEngine.Random.Range (-0.1f, 0.1f);
		blust1.transform.localPosition = new Vector3 (randX, randY, 0.0f);
		blust1.transform.GetChild(0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine(FightController.SelfDestroy (blust1, 0.7f));
	}

	/// <summary>
	/// Five small hits at 0.25, 0.5, 0.75, 1.0 and 1.25 s, each at a freshly chosen random hit
	/// point.
	/// </summary>
	IEnumerator DeadEffect()
	{
		for(int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds (0.25f);
			StartCoroutine (HitEffect (hitPoints [UnityEngine.Random.Range (0, hitPoints.Length)]));
		}
	}

	/// <summary>
	/// Three large bursts at 0.4, 0.8 and 1.2 s, each at its own random hit point. The effect is
	/// built inline, as in HitEffectBig, and SelfDestroy is not waited on, so the loop keeps its
	/// timing.
	/// </summary>
	IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds (0.4f);
			Transform hitPoint = hitPoints [UnityEngine.Random.Range (0, hitPoints.Length)];
			GameObject blust = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			blust.transform.SetParent (hitPoint, false);
			blust.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
			float randX = UnityEngine.Random.Range (-0.1f, 0.1f);
			float randY = UnityEngine.Random.Range (-0.1f, 0.1f);
			blust.transform.localPosition = new Vector3 (randX, randY, 0.0f);
			blust.transform.GetChild(0).GetComponent<Animator> ().Play ("blust");
			StartCoroutine(FightController.SelfDestroy (blust, 0.7f));
		}
	}
}
