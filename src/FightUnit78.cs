/*
 * Animates a unit of up to three soldiers in a battle scene: walking in, standing, and reacting
 * when an enemy attacks it. SetTroop must run first, because it stores the troop and sets
 * soldierCount from the troop's remaining power. Move, Stand and EnemyHit loop only over that many
 * soldier slots and skip any soldier that is inactive. EnemyHit picks one active soldier at random
 * and plays an incoming effect at that soldier's hit point, chosen by the enemy weapon id. When
 * the hit is fatal, it plays an explosion and then deactivates that soldier. The arrays are
 * matched by index, so soldiers, commonAnims, hitPoints, beginPoints and standPoints must all line
 * up for slots 0 to 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightUnit78 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Starting spots for the walk-in, one per soldier slot. Each lies to the right of the matching
	/// standPoints entry by a different amount: slot 0 by 6 units on x, slot 1 by 7.5 (6.8 minus
	/// -0.7), slot 2 by 5 (4.4 minus -0.6). All three soldiers therefore cover different distances
	/// in the same one-second move.
	/// </summary>
	private Vector3[] beginPoints = new Vector3[]
	{
		new Vector3(6f, -0.03f, 0f),
		new Vector3(6.8f, -0.46f, -0.2f),
		new Vector3(4.4f, 0.43f, 0.2f)
	};

	/// <summary>
	/// Resting spots, in the same slot order as beginPoints. Each slot has its own z (0, -0.2,
	/// 0.2), while x and y set the formation.
	/// </summary>
	private Vector3[] standPoints = new Vector3[]
	{
		new Vector3(0f, -0.03f, 0f),
		new Vector3(-0.7f, -0.46f, -0.2f),
		new Vector3(-0.6f, 0.43f, 0.2f)
	};

	/// <summary>
	/// Renderers whose SwapColor component receives the troop's faction in SetTroop; nothing else
	/// here reads them.
	/// </summary>
	public SpriteRenderer[] bodys = new SpriteRenderer[3];

	public GameObject[] soldiers;

	public Transform[] weaponPoints;

	public Transform[] hitPoints;

	/// <summary>
	/// One Animator per soldier slot; the states played on them here are "move", "hit", "dodge" and
	/// "dead".
	/// </summary>
	public Animator[] commonAnims;

	/// <summary>
	/// Set only by SetTroop. SoldierNum reads it, so a call to SoldierNum before SetTroop finds it
	/// null.
	/// </summary>
	private Troop troop;

	/// <summary>
	/// Number of slots the loops visit, 1 to 3, fixed when SetTroop runs. A soldier hidden by
	/// ActiveFalse does not lower it; the loops skip that slot through activeSelf instead.
	/// </summary>
	private int soldierCount;

	/// <summary>
	/// Walks each active soldier from its beginPoints spot to its standPoints spot.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < this.soldierCount; i++)
		{
			if (this.soldiers[i].activeSelf)
			{
				this.commonAnims[i].Play("move");
				// The position is reset before the move starts, so the walk always begins from the
				// same spot, even when the soldier was already standing.
				this.soldiers[i].transform.localPosition = this.beginPoints[i];
				TransformAnimationExtensions.MoveToLocal(this.soldiers[i].transform, this.standPoints[i], 1f, new Func<float, float, float, float>(EasingEquations.Linear));
			}
		}
		// This wait equals the 1-second duration handed to MoveToLocal, so a caller that yields on
		// Move resumes once the walk time has passed. MoveToLocal itself is not awaited.
		yield return new WaitForSeconds(1f);
		yield break;
	}

	/// <summary>
	/// Places active soldiers straight on their standing spots, with no tween.
	/// </summary>
	public IEnumerator Stand()
	{
		for (int i = 0; i < this.soldierCount; i++)
		{
			if (this.soldiers[i].activeSelf)
			{
				this.commonAnims[i].Play("move");
				this.soldiers[i].transform.localPosition = this.standPoints[i];
			}
		}
		// Yielding 0 lets the coroutine resume on the next frame.
		yield return 0;
		yield break;
	}

	public IEnumerator Attack(int weaponOrder)
	{
		yield return 0;
		yield break;
	}

	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		// Indexes of the soldiers that are active at this moment; only these can be chosen as the
		// target.
		List<int> canHitSoldiers = new List<int>();
		for (int i = 0; i < this.soldierCount; i++)
		{
			if (this.soldiers[i].activeSelf)
			{
				this.commonAnims[i].Play("move");
				this.soldiers[i].transform.localPosition = this.standPoints[i];
				canHitSoldiers.Add(i);
			}
		}
		// Faction values above 16 become 0 before the melee attackers are tinted with them. For
		// example, 20 becomes 0 while 16 stays 16; lower values, negatives included, pass through
		// unchanged.
		int faction = enemy.Faction;
		if (faction > 16)
		{
			faction = 0;
		}
		// Random.Range with ints excludes its upper bound, so with three active soldiers the pick
		// is list index 0, 1 or 2. At least one soldier must be active: with none, the list is
		// empty, Range(0, 0) returns 0, and indexing the empty list throws.
		int hitSoldier = canHitSoldiers[UnityEngine.Random.Range(0, canHitSoldiers.Count)];
		Transform hitPoint = this.hitPoints[hitSoldier];
		// Weapon ids without a case here play no incoming effect, and the method goes straight to
		// the dead check.
		switch (enemyWeapon.id)
		{
		// Instant-hit effects (ids 1 and 10) appear on the hit point at once, with no travel. They
		// do not consult dodge and always show the hit. The soldier returns to "move" even when
		// dead is true, before the dead block plays "dead" over it.
		case 1:
		{
			GameObject spear = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
			spear.transform.SetParent(hitPoint, false);
			spear.transform.localScale = new Vector3(1f, 1f, 1f);
			spear.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			// HitEffect runs alongside this coroutine rather than being waited on, so the
			// 0.1-second pause below starts right away.
			base.StartCoroutine(this.HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			// The effect object is handed to FightController.SelfDestroy with a 1-second argument;
			// it is not destroyed here.
			base.StartCoroutine(FightController.SelfDestroy(spear, 1f));
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnims[hitSoldier].Play("move");
			break;
		}
		// Shell cases 6, 8 and 9 differ only in prefab, while case 7 also plays "fly" and lands
		// closer. The projectile is mirrored on x, starts 10 units left of the hit point and flies
		// to a random x just left of it. As with ids 1 and 10, dodge is not consulted and "move"
		// is replayed before any death.
		case 6:
		{
			GameObject cannon = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint, false);
			cannon.transform.localScale = new Vector3(-1f, 1f, 1f);
			// y is drawn once and used for both start and end, so the flight stays level. For
			// example, y6 = 0.05 gives a path from (-10, 0.05) to about (-1.1, 0.05).
			float x6 = UnityEngine.Random.Range(-1.2f, -1f);
			float y6 = UnityEngine.Random.Range(-0.1f, 0.1f);
			cannon.transform.localPosition = new Vector3(-10f, y6, 0f);
			TransformAnimationExtensions.MoveToLocal(cannon.transform, new Vector3(x6, y6, 0f), 0.5f, new Func<float, float, float, float>(EasingEquations.Linear));
			// Waits exactly the 0.5-second flight time, then removes the shell and shows the
			// impact in its place.
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(cannon);
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnims[hitSoldier].Play("move");
			break;
		}
		case 7:
		{
			GameObject missle = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint, false);
			missle.transform.localScale = new Vector3(-1f, 1f, 1f);
			// The missile stops nearer the soldier, between -0.6 and -0.4, than the shells' -1.2
			// to -1.
			float x7 = UnityEngine.Random.Range(-0.6f, -0.4f);
			float y7 = UnityEngine.Random.Range(-0.1f, 0.1f);
			missle.transform.localPosition = new Vector3(-10f, y7, 0f);
			missle.GetComponent<Animator>().Play("fly");
			TransformAnimationExtensions.MoveToLocal(missle.transform, new Vector3(x7, y7, 0f), 0.5f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(missle);
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnims[hitSoldier].Play("move");
			break;
		}
		case 8:
		{
			GameObject fort = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint, false);
			fort.transform.localScale = new Vector3(-1f, 1f, 1f);
			float x8 = UnityEngine.Random.Range(-1.2f, -1f);
			float y8 = UnityEngine.Random.Range(-0.1f, 0.1f);
			fort.transform.localPosition = new Vector3(-10f, y8, 0f);
			TransformAnimationExtensions.MoveToLocal(fort.transform, new Vector3(x8, y8, 0f), 0.5f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(fort);
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnims[hitSoldier].Play("move");
			break;
		}
		case 9:
		{
			GameObject rail = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			rail.transform.SetParent(hitPoint, false);
			rail.transform.localScale = new Vector3(-1f, 1f, 1f);
			float x9 = UnityEngine.Random.Range(-1.2f, -1f);
			float y9 = UnityEngine.Random.Range(-0.1f, 0.1f);
			rail.transform.localPosition = new Vector3(-10f, y9, 0f);
			TransformAnimationExtensions.MoveToLocal(rail.transform, new Vector3(x9, y9, 0f), 0.5f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(rail);
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnims[hitSoldier].Play("move");
			break;
		}
		case 10:
		{
			GameObject wave = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
			wave.transform.SetParent(hitPoint, false);
			wave.transform.localScale = new Vector3(1f, 1f, 1f);
			wave.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			base.StartCoroutine(this.HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			base.StartCoroutine(FightController.SelfDestroy(wave, 1f));
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnims[hitSoldier].Play("move");
			break;
		}
		case 11:
		{
			// Melee attackers (ids 11 to 17) load a prefab named by the enemy's Mold; for example,
			// Mold 5 gives "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". The prefab must have
			// a SwapColor component and an Animator on its first child.
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			bladeSoldier.transform.SetParent(hitPoint, false);
			// The negative x scale mirrors the attacker toward the soldier. It starts 7 units left
			// at z -0.01 and runs in over 0.7 seconds.
			bladeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
			bladeSoldier.GetComponent<SwapColor>().Show(faction);
			float x11 = UnityEngine.Random.Range(-0.5f, -0.3f);
			float y11 = 0f;
			bladeSoldier.transform.localPosition = new Vector3(-7f, y11, -0.01f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(bladeSoldier.transform, new Vector3(x11, y11, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.7f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			// With dodge, the soldier plays "dodge" for 0.9 seconds and no hit effect is shown.
			// Otherwise the hit lands 0.4 seconds into the swing and the hit pose holds for 0.3
			// seconds, 0.7 in all.
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.4f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			// A dying soldier stays in its hit or dodge pose, so the dead block after the switch
			// can play "dead" over it.
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			// Setting the scale back to +1 turns the attacker around before it runs back to x -7.
			bladeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(bladeSoldier.transform, new Vector3(-7f, y11, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			// The retreat is started but not awaited. The 0.7-second SelfDestroy argument equals
			// the run time, and EnemyHit moves on to the dead check at once.
			base.StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
			break;
		}
		case 12:
		{
			string path2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = UnityEngine.Object.Instantiate(Resources.Load(path2)) as GameObject;
			axeSoldier.transform.SetParent(hitPoint, false);
			axeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
			axeSoldier.GetComponent<SwapColor>().Show(faction);
			// Same sequence as case 11 with a different stop range and sound. Here the hit comes
			// 0.3 seconds into the swing and holds for 0.4.
			float x12 = UnityEngine.Random.Range(-0.6f, -0.45f);
			float y12 = 0f;
			axeSoldier.transform.localPosition = new Vector3(-7f, y12, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(axeSoldier.transform, new Vector3(x12, y12, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.7f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.3f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
			}
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			axeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(axeSoldier.transform, new Vector3(-7f, y12, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
			break;
		}
		case 13:
		{
			string path3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = UnityEngine.Object.Instantiate(Resources.Load(path3)) as GameObject;
			spearSoldier.transform.SetParent(hitPoint, false);
			spearSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
			spearSoldier.GetComponent<SwapColor>().Show(faction);
			// Same timing as case 11: 0.4 seconds before the hit and 0.3 after it.
			float x13 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float y13 = 0f;
			spearSoldier.transform.localPosition = new Vector3(-7f, y13, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(spearSoldier.transform, new Vector3(x13, y13, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.7f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.4f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			spearSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(spearSoldier.transform, new Vector3(-7f, y13, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
			break;
		}
		case 14:
		{
			string path4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = UnityEngine.Object.Instantiate(Resources.Load(path4)) as GameObject;
			daggerSoldier.transform.SetParent(hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
			daggerSoldier.GetComponent<SwapColor>().Show(faction);
			// Same timing as case 11, with a stop range of -0.65 to -0.5.
			float x14 = UnityEngine.Random.Range(-0.65f, -0.5f);
			float y14 = 0f;
			daggerSoldier.transform.localPosition = new Vector3(-7f, y14, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(daggerSoldier.transform, new Vector3(x14, y14, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.7f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.4f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(daggerSoldier.transform, new Vector3(-7f, y14, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
			break;
		}
		case 15:
		{
			string path5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = UnityEngine.Object.Instantiate(Resources.Load(path5)) as GameObject;
			halberdSoldier.transform.SetParent(hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
			halberdSoldier.GetComponent<SwapColor>().Show(faction);
			// The widest stop distance of the infantry cases, -1.3 to -1; the timing matches case
			// 12.
			float x15 = UnityEngine.Random.Range(-1.3f, -1f);
			float y15 = 0f;
			halberdSoldier.transform.localPosition = new Vector3(-7f, y15, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(halberdSoldier.transform, new Vector3(x15, y15, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.7f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.3f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
			}
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(halberdSoldier.transform, new Vector3(-7f, y15, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
			break;
		}
		case 16:
		{
			string path6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = UnityEngine.Object.Instantiate(Resources.Load(path6)) as GameObject;
			swordSoldier.transform.SetParent(hitPoint, false);
			swordSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
			swordSoldier.GetComponent<SwapColor>().Show(faction);
			// The timing matches case 12, with a stop range of -0.8 to -0.6.
			float x16 = UnityEngine.Random.Range(-0.8f, -0.6f);
			float y16 = 0f;
			swordSoldier.transform.localPosition = new Vector3(-7f, y16, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(swordSoldier.transform, new Vector3(x16, y16, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.7f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.3f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
			}
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			swordSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(swordSoldier.transform, new Vector3(-7f, y16, -0.01f), 0.7f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
			break;
		}
		case 17:
		{
			string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = UnityEngine.Object.Instantiate(Resources.Load(path7)) as GameObject;
			titanSoldier.transform.SetParent(hitPoint, false);
			// Drawn 1.5 times larger and 0.2 lower. Its approach, retreat and SelfDestroy delay
			// each take 0.8 seconds instead of 0.7, and the hit comes after a 0.4-second wind-up
			// and holds for 0.4.
			titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
			titanSoldier.GetComponent<SwapColor>().Show(faction);
			float x17 = UnityEngine.Random.Range(-1.5f, -1.3f);
			float y17 = -0.2f;
			titanSoldier.transform.localPosition = new Vector3(-7f, y17, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(titanSoldier.transform, new Vector3(x17, y17, -0.01f), 0.8f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			if (dodge)
			{
				this.commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.9f);
			}
			else
			{
				yield return new WaitForSeconds(0.4f);
				base.StartCoroutine(this.HitEffect(hitPoint));
				this.commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.4f);
			}
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(titanSoldier.transform, new Vector3(-7f, y17, -0.01f), 0.8f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
			break;
		}
		case 19:
		{
			// Ship attackers (ids 19 and 20) load a fight unit prefab named by Mold; for example,
			// Mold 3 gives "Prefabs/Battle/Fight/fightUnit3". The enemy troop is passed to the
			// IFightUnit component on that prefab.
			string path8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = UnityEngine.Object.Instantiate(Resources.Load(path8)) as GameObject;
			ramShip.transform.SetParent(hitPoint, false);
			// Doubled in size and mirrored, the ship starts 20 units left. The prefab needs a
			// first child holding "lastFire" and "weapon1" children.
			ramShip.transform.localScale = new Vector3(-2f, 2f, 1f);
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float x18 = UnityEngine.Random.Range(-1.6f, -1.4f);
			float y18 = 0.25f;
			ramShip.transform.localPosition = new Vector3(-20f, y18, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			foreach (Animator animator in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
			{
				animator.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(ramShip.transform, new Vector3(x18, y18, -0.01f), 0.8f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.8f);
			(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			// The ram effect just created sits under the first child of weapon1, so it is drawn at
			// the ship's weapon.
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			// Ships use the big blast and never consult dodge, so the soldier is always shown hit.
			base.StartCoroutine(this.HitEffectBig(hitPoint));
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship backs off to x -12 rather than the -20 it started from, keeping its
			// mirrored scale. SelfDestroy gets the same 0.6 seconds as the move.
			TransformAnimationExtensions.MoveToLocal(ramShip.transform, new Vector3(-12f, y18, -0.01f), 0.6f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
			break;
		}
		case 20:
		{
			string path9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = UnityEngine.Object.Instantiate(Resources.Load(path9)) as GameObject;
			drillShip.transform.SetParent(hitPoint, false);
			drillShip.transform.localScale = new Vector3(-2f, 2f, 1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			// The drill stops further out than the ram, between -2.2 and -1.8. It also waits 0.2
			// seconds rather than 0.1 after its effect before the blast.
			float x19 = UnityEngine.Random.Range(-2.2f, -1.8f);
			float y19 = 0.25f;
			drillShip.transform.localPosition = new Vector3(-20f, y19, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			foreach (Animator animator2 in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
			{
				animator2.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(drillShip.transform, new Vector3(x19, y19, -0.01f), 0.8f, new Func<float, float, float, float>(EasingEquations.Linear));
			yield return new WaitForSeconds(0.8f);
			(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.2f);
			base.StartCoroutine(this.HitEffectBig(hitPoint));
			this.commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				this.commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(drillShip.transform, new Vector3(-12f, y19, -0.01f), 0.6f, new Func<float, float, float, float>(EasingEquations.Linear));
			base.StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
			break;
		}
		}
		// The fatal sequence runs after any weapon case, including ids with no case. It shows the
		// big explosion on the chosen soldier and plays "dead".
		if (dead)
		{
			GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			this.commonAnims[hitSoldier].Play("dead");
			// EnemyHit yields on ActiveFalse, so it finishes only after the 1.5-second delay and
			// the soldier being hidden. That slot then drops out of later candidate lists.
			yield return base.StartCoroutine(this.ActiveFalse(hitSoldier));
		}
		yield break;
	}

	/// <summary>
	/// Hides one soldier slot after 1.5 seconds and leaves soldierCount unchanged.
	/// </summary>
	private IEnumerator ActiveFalse(int num)
	{
		yield return new WaitForSeconds(1.5f);
		this.soldiers[num].SetActive(false);
		yield break;
	}

	/// <summary>
	/// Stores the troop, shows one to three soldiers according to its power ratio, and tints them
	/// with its faction. Above two thirds of MaxPower shows three, above a third shows two, and
	/// anything else shows one. With MaxPower 300, currentPower 250 gives 3, 150 gives 2, and 100
	/// gives 1, because 100 is not above 100.2.
	/// </summary>
	public void SetTroop(Troop t)
	{
		this.troop = t;
		// All three are switched on first. The branches below then hide only the ones over the
		// count.
		this.soldiers[0].SetActive(true);
		this.soldiers[1].SetActive(true);
		this.soldiers[2].SetActive(true);
		// Both sides are converted to double before comparing. The tests are strict, so power
		// exactly at 0.667 of the maximum falls to the lower band.
		if ((double)t.currentPower > (double)t.MaxPower * 0.667)
		{
			this.soldierCount = 3;
		}
		else if ((double)t.currentPower > (double)t.MaxPower * 0.334)
		{
			this.soldierCount = 2;
			this.soldiers[2].SetActive(false);
		}
		else
		{
			this.soldierCount = 1;
			this.soldiers[1].SetActive(false);
			this.soldiers[2].SetActive(false);
		}
		for (int i = 0; i < 3; i++)
		{
			// All three bodies are tinted, hidden ones included.
			this.bodys[i].GetComponent<SwapColor>().Show(this.troop.Faction);
		}
	}

	/// <summary>
	/// Recomputes the count from the troop's current power on each call, using the same thresholds
	/// as SetTroop. It can differ from soldierCount and from the active soldiers if power has
	/// changed or a soldier was hidden since SetTroop.
	/// </summary>
	public int SoldierNum()
	{
		if ((double)this.troop.currentPower > (double)this.troop.MaxPower * 0.667)
		{
			return 3;
		}
		if ((double)this.troop.currentPower > (double)this.troop.MaxPower * 0.334)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Spawns the small impact at the hit point, jittered up to 0.1 on x and y and scaled by 1.5;
	/// the prefab needs an Animator on its first child. Yielding on SelfDestroy makes this
	/// coroutine end when that one does, though callers start it without waiting.
	/// </summary>
	private IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject effect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		effect.transform.SetParent(hitPoint, false);
		effect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		float x = UnityEngine.Random.Range(-0.1f, 0.1f);
		float y = UnityEngine.Random.Range(-0.1f, 0.1f);
		effect.transform.localPosition = new Vector3(x, y, 0f);
		effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return base.StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
		yield break;
	}

	/// <summary>
	/// Same as HitEffect but with the blustS prefab and the "blust" state; the ship cases use it.
	/// </summary>
	private IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject effect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		effect.transform.SetParent(hitPoint, false);
		effect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		float x = UnityEngine.Random.Range(-0.1f, 0.1f);
		float y = UnityEngine.Random.Range(-0.1f, 0.1f);
		effect.transform.localPosition = new Vector3(x, y, 0f);
		effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return base.StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
		yield break;
	}
}
