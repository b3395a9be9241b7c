/*
 * Drives the on-screen animation of a three-soldier squad in a battle scene through coroutines
 * that an outside caller runs in turn. Move marches the visible soldiers in from the right. Attack
 * charges them off to the left and sets isLeave. Stand either brings them back from the right when
 * isLeave is set or simply snaps them to their standing spots. EnemyHit picks one random visible
 * soldier and plays the incoming attack chosen by the enemy weapon id, spawning prefabs under that
 * soldier's hit or weapon point and, when the hit is fatal, hiding the soldier after a delay.
 * SetTroop must run before the others, because it stores the troop and sets how many soldiers are
 * shown from its power ratio, the same rule SoldierNum reports.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each soldier slot 0 to 2 is the same index into soldiers, weaponPoints, hitPoints, commonAnims,
/// bodys and the three point arrays, so these arrays must be kept in the same order.
/// </summary>
public class FightUnit50 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Local start positions for slots 0 to 2, to the right of the stand spots. Each slot keeps the
	/// same y and z in all three point arrays, so moving between them only changes x; for example,
	/// slot 1 goes from x 6.8 to -0.7 to -15.7.
	/// </summary>
	private Vector3[] beginPoints = new Vector3[3]
	{
		new Vector3(6f, -0.03f, 0f),
		new Vector3(6.8f, -0.46f, -0.2f),
		new Vector3(4.4f, 0.43f, 0.2f)
	};

	/// <summary>
	/// Resting positions. Stand and EnemyHit snap active soldiers here, so each sequence starts
	/// from the same place whatever tween was running.
	/// </summary>
	private Vector3[] standPoints = new Vector3[3]
	{
		new Vector3(0f, -0.03f, 0f),
		new Vector3(-0.7f, -0.46f, -0.2f),
		new Vector3(-0.6f, 0.43f, 0.2f)
	};

	/// <summary>
	/// Targets of the Attack charge, off to the left; after it isLeave stays true until Stand or
	/// Move brings the squad back.
	/// </summary>
	private Vector3[] leavePoints = new Vector3[3]
	{
		new Vector3(-12f, -0.03f, 0f),
		new Vector3(-15.7f, -0.46f, -0.2f),
		new Vector3(-10.6f, 0.43f, 0.2f)
	};

	/// <summary>
	/// An inactive GameObject here is how a slot counts as absent, since every animating loop
	/// checks activeSelf rather than relying on soldierCount alone.
	/// </summary>
	public GameObject[] soldiers;

	/// <summary>
	/// Used instead of hitPoints as the parent for incoming effects when the hit is dodged.
	/// </summary>
	public Transform[] weaponPoints;

	/// <summary>
	/// Default parent for the effects spawned by EnemyHit, HitEffect and HitEffectBig.
	/// </summary>
	public Transform[] hitPoints;

	/// <summary>
	/// Per-soldier animators, driven by state name: move, assault, hit, dodge and dead.
	/// </summary>
	public Animator[] commonAnims;

	/// <summary>
	/// Recolored by SetTroop with the troop faction; SetTroop reads exactly three entries, so this
	/// must hold at least three.
	/// </summary>
	public SpriteRenderer[] bodys = new SpriteRenderer[3];

	/// <summary>
	/// Set only by SetTroop; SoldierNum reads it, so SoldierNum cannot be called before SetTroop.
	/// </summary>
	private Troop troop;

	/// <summary>
	/// Number of leading slots the loops visit. It stays 0 until SetTroop runs, so Move, Stand and
	/// Attack do nothing before then. A soldier hidden later by ActiveFalse is still counted but is
	/// skipped by the activeSelf checks.
	/// </summary>
	private int soldierCount;

	/// <summary>
	/// True after Attack has sent the squad off screen; Stand uses it to decide whether to bring
	/// the soldiers back in first.
	/// </summary>
	private bool isLeave;

	/// <summary>
	/// Teleports each active soldier to its begin point and tweens it to its stand point over 1
	/// second, then waits that same second so a caller that yields on this sees the arrival finish.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < soldierCount; i++)
		{
			if (soldiers[i].activeSelf)
			{
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = beginPoints[i];
				soldiers[i].transform.MoveToLocal(standPoints[i], 1f, EasingEquations.Linear);
			}
		}
		// Cleared before the wait, so a Stand started right after this one does not replay the
		// entrance.
		isLeave = false;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// When the squad has left, it re-enters from the begin points in 0.5 seconds, twice the speed
	/// of Move, with the assault animation. In every case the active soldiers then end at their
	/// stand points playing move.
	/// </summary>
	public IEnumerator Stand()
	{
		if (isLeave)
		{
			for (int i = 0; i < soldierCount; i++)
			{
				if (soldiers[i].activeSelf)
				{
					commonAnims[i].Play("assault");
					soldiers[i].transform.localPosition = beginPoints[i];
					soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
				}
			}
			yield return new WaitForSeconds(0.5f);
			// Reset only after the re-entry wait, so the flag is still set while the soldiers are
			// coming back.
			isLeave = false;
		}
		// Snapping to standPoints makes the final position exact even if the tween has not quite
		// landed, and is the whole effect when isLeave was false.
		for (int j = 0; j < soldierCount; j++)
		{
			if (soldiers[j].activeSelf)
			{
				commonAnims[j].Play("move");
				soldiers[j].transform.localPosition = standPoints[j];
			}
		}
		// Yields for one frame so callers can always wait on this coroutine.
		yield return 0;
	}

	/// <summary>
	/// Charges every active soldier from wherever it stands to its leave point over 1 second and
	/// waits that second. The assault sound is started once per active soldier, so up to three
	/// copies overlap.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		for (int i = 0; i < soldierCount; i++)
		{
			if (soldiers[i].activeSelf)
			{
				commonAnims[i].Play("assault");
				soldiers[i].transform.MoveToLocal(leavePoints[i], 1f, EasingEquations.Linear);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
			}
		}
		// Marks the squad as off screen so the next Stand brings it back from the right.
		isLeave = true;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Plays one incoming attack against a single random active soldier, with dead and dodge
	/// shaping how it ends. Its length depends on the weapon id: id 1 takes 0.1 + 0.3 = 0.4
	/// seconds, while id 11 takes 0.7 + 0.4 + 0.3 + 0.1 = 1.5 seconds, plus 1.5 more when dead. An
	/// id with no case goes straight to the dead check.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		List<int> activeNum = new List<int>();
		int i ;
		// Every active soldier is snapped back to standing and its slot recorded, so the victim
		// can only be a visible soldier.
		for (i = 0; i < soldierCount; i++)
		{
			if (soldiers[i].activeSelf)
			{
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = standPoints[i];
				activeNum.Add(i);
			}
		}
		// Faction values above 16 are replaced by 0 before being passed to SwapColor in the
		// close-combat cases; 16 and below pass through unchanged.
		int colorFation = enemy.Faction;
		if (colorFation > 16)
		{
			colorFation = 0;
		}
		// Random.Range with ints excludes the upper bound, so with active slots [0, 2] the index
		// is 0 or 1 and the victim is slot 0 or slot 2.
		int hitSoldier = activeNum[Random.Range(0, activeNum.Count)];
		Transform hitPoint = hitPoints[hitSoldier];
		// A dodged attack lands on the weapon point instead of the hit point. For ids 6 to 9,
		// dodge also swaps the hit animation for dodge and the small effect for the big one.
		if (dodge)
		{
			hitPoint = weaponPoints[hitSoldier];
		}
		switch (enemyWeapon.id)
		{
		// The spawned impact, its sound and the small hit effect start together; the soldier shows
		// hit 0.1 seconds later and returns to move after 0.3 more.
		case 1:
		{
			GameObject beamHitEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
			beamHitEffect.transform.SetParent(hitPoint, false);
			beamHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			beamHitEffect.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			// The impact prefab is handed to FightController.SelfDestroy with a 1-second argument
			// rather than being waited on here.
			StartCoroutine(FightController.SelfDestroy(beamHitEffect, 1f));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");
			break;
		}
		// Same sequence as id 1, using the waveHit prefab and the wave sound.
		case 10:
		{
			GameObject waveHitEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
			waveHitEffect.transform.SetParent(hitPoint, false);
			waveHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			waveHitEffect.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(waveHitEffect, 1f));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");
			break;
		}
		// Projectile path: the shell starts 10 units left of the hit point at a random height and
		// flies for 0.5 seconds to a random x between -1.2 and -1. The negative x scale mirrors
		// the prefab horizontally.
		case 6:
		{
			GameObject canoonHitEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			canoonHitEffect.transform.SetParent(hitPoint, false);
			canoonHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			float x = Random.Range(-1.2f, -1f);
			float y = Random.Range(-0.1f, 0.1f);
			canoonHitEffect.transform.localPosition = new Vector3(-10f, y, 0f);
			canoonHitEffect.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			// On dodge, the soldier starts dodging 0.3 seconds into the 0.5-second flight and the
			// shell is removed on arrival with the big effect, 0.7 seconds in all. Otherwise the
			// shell is removed after the full flight and the soldier plays hit, 0.8 seconds in
			// all.
			if (dodge)
			{
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(HitEffectBig(hitPoint));
				Object.Destroy(canoonHitEffect);
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(canoonHitEffect);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			// Both branches return the soldier to move even when dead is set; the dead block below
			// then replaces it with the dead animation.
			commonAnims[hitSoldier].Play("move");
			break;
		}
		// Same shape as id 6, but the missile stops closer, at an x between -0.6 and -0.4, and
		// plays its fly animation while moving.
		case 7:
		{
			GameObject missleHitEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missleHitEffect.transform.SetParent(hitPoint, false);
			missleHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			float x = Random.Range(-0.6f, -0.4f);
			float y = Random.Range(-0.1f, 0.1f);
			missleHitEffect.transform.localPosition = new Vector3(-10f, y, 0f);
			missleHitEffect.GetComponent<Animator>().Play("fly");
			missleHitEffect.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			if (dodge)
			{
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(HitEffectBig(hitPoint));
				Object.Destroy(missleHitEffect);
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(missleHitEffect);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");
			break;
		}
		// Same timing and landing range as id 6, using the fortShell prefab.
		case 8:
		{
			GameObject fortHitEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fortHitEffect.transform.SetParent(hitPoint, false);
			fortHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			float x = Random.Range(-1.2f, -1f);
			float y = Random.Range(-0.1f, 0.1f);
			fortHitEffect.transform.localPosition = new Vector3(-10f, y, 0f);
			fortHitEffect.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			if (dodge)
			{
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(HitEffectBig(hitPoint));
				Object.Destroy(fortHitEffect);
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(fortHitEffect);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");
			break;
		}
		// Same timing and landing range as id 6, using the railgunShell prefab.
		case 9:
		{
			GameObject railgunHitEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			railgunHitEffect.transform.SetParent(hitPoint, false);
			railgunHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			float x = Random.Range(-1.2f, -1f);
			float y = Random.Range(-0.1f, 0.1f);
			railgunHitEffect.transform.localPosition = new Vector3(-10f, y, 0f);
			railgunHitEffect.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			if (dodge)
			{
				yield return new WaitForSeconds(0.3f);
				commonAnims[hitSoldier].Play("dodge");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(HitEffectBig(hitPoint));
				Object.Destroy(railgunHitEffect);
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(railgunHitEffect);
				commonAnims[hitSoldier].Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnims[hitSoldier].Play("move");
			break;
		}
		// Close-combat attacker: a prefab chosen by enemy.unit.Mold and recolored with colorFation
		// runs in from x -7 over 0.7 seconds to a random stop between -0.5 and -0.3, attacks, then
		// runs back. Cases 12 to 17 follow the same steps with their own stop ranges and strike
		// delays.
		case 11:
		{
			string path2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path2));
			bladeUnitHitEffect.transform.SetParent(hitPoint, false);
			bladeUnitHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			bladeUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-0.5f, -0.3f);
			float y = 0f;
			bladeUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			bladeUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			bladeUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			// When the hit is fatal, the soldier is left in hit so the dead block can take over
			// without a brief switch back to move.
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			// Flipping the x scale back to positive turns the attacker around before it retreats
			// to -7.
			bladeUnitHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			bladeUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.7f, EasingEquations.Linear);
			// The retreat is not waited on, so EnemyHit moves on to the dead check while the
			// attacker leaves; SelfDestroy gets the same 0.7 seconds as the tween.
			StartCoroutine(FightController.SelfDestroy(bladeUnitHitEffect, 0.7f));
			break;
		}
		// Axe timing differs from id 11: the strike lands after 0.3 seconds and hit is held for
		// 0.4, with a stop x between -0.6 and -0.45.
		case 12:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path));
			axeUnitHitEffect.transform.SetParent(hitPoint, false);
			axeUnitHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			axeUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-0.6f, -0.45f);
			float y = 0f;
			axeUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			axeUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			axeUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			axeUnitHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			axeUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeUnitHitEffect, 0.7f));
			break;
		}
		// Same timing as id 11, with the blade sound and a stop x between -0.7 and -0.5.
		case 13:
		{
			string path3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path3));
			spearUnitHitEffect.transform.SetParent(hitPoint, false);
			spearUnitHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			spearUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-0.7f, -0.5f);
			float y = 0f;
			spearUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			spearUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			spearUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			spearUnitHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			spearUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearUnitHitEffect, 0.7f));
			break;
		}
		// Same as id 13, with a stop x between -0.65 and -0.5.
		case 14:
		{
			string path8 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path8));
			daggerUnitHitEffect.transform.SetParent(hitPoint, false);
			daggerUnitHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			daggerUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-0.65f, -0.5f);
			float y = 0f;
			daggerUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			daggerUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			daggerUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			daggerUnitHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			daggerUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerUnitHitEffect, 0.7f));
			break;
		}
		// Timing as id 12, stopping further out at an x between -1.3 and -1.
		case 15:
		{
			string path9 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path9));
			halberdUnitHitEffect.transform.SetParent(hitPoint, false);
			halberdUnitHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			halberdUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-1.3f, -1f);
			float y = 0f;
			halberdUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			halberdUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			halberdUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			halberdUnitHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			halberdUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(halberdUnitHitEffect, 0.7f));
			break;
		}
		// Timing as id 12, stopping at an x between -0.8 and -0.6.
		case 16:
		{
			string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path7));
			swordUnitHitEffect.transform.SetParent(hitPoint, false);
			swordUnitHitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			swordUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-0.8f, -0.6f);
			float y = 0f;
			swordUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			swordUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.7f);
			swordUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			swordUnitHitEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			swordUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(swordUnitHitEffect, 0.7f));
			break;
		}
		// Larger attacker: scale 1.5, lowered to y -0.2, with the approach, retreat and first wait
		// stretched to 0.8 seconds; it stops at an x between -1.5 and -1.3.
		case 17:
		{
			string path6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanUnitHitEffect = (GameObject)Object.Instantiate(Resources.Load(path6));
			titanUnitHitEffect.transform.SetParent(hitPoint, false);
			titanUnitHitEffect.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
			titanUnitHitEffect.GetComponent<SwapColor>().Show(colorFation);
			float x = Random.Range(-1.5f, -1.3f);
			float y = -0.2f;
			titanUnitHitEffect.transform.localPosition = new Vector3(-7f, y, -0.01f);
			titanUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanUnitHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			titanUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			titanUnitHitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			titanUnitHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanUnitHitEffect.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(titanUnitHitEffect, 0.8f));
			break;
		}
		// Ship attacker: a fight unit prefab chosen by enemy.unit.Mold is built and given the
		// enemy troop through its own IFightUnit.SetTroop. It then flies in from x -20 at double
		// size and stops between -1.6 and -1.4.
		case 19:
		{
			string path4 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShipHitEffect = (GameObject)Object.Instantiate(Resources.Load(path4));
			ramShipHitEffect.transform.SetParent(hitPoint, false);
			ramShipHitEffect.transform.localScale = new Vector3(-2f, 2f, 1f);
			ramShipHitEffect.GetComponent<IFightUnit>().SetTroop(enemy);
			float x = Random.Range(-1.6f, -1.4f);
			float y = 0.25f;
			ramShipHitEffect.transform.localPosition = new Vector3(-20f, y, -0.01f);
			ramShipHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// Every animator under the first child's lastFire object is switched to lastFireBig,
			// so the prefab must contain that child.
			Animator[] componentsInChildren = ramShipHitEffect.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach (Animator anim in componentsInChildren)
			{
				anim.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShipHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			// The ram effect is parented under the first child of the ship's weapon1 node, so it
			// moves with the ship instead of being tracked separately.
			Object ramEffect = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			((GameObject)ramEffect).transform.SetParent(ramShipHitEffect.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship retreats only to x -12, not back to -20, over 0.6 seconds, and SelfDestroy
			// is given the same 0.6.
			ramShipHitEffect.transform.MoveToLocal(new Vector3(-12f, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ramShipHitEffect, 0.6f));
			break;
		}
		// Same as id 19, with the drillEffect, a wider stop range of -2.2 to -1.8, and 0.2 seconds
		// before impact instead of 0.1.
		case 20:
		{
			string path5 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShipHitEffect = (GameObject)Object.Instantiate(Resources.Load(path5));
			drillShipHitEffect.transform.SetParent(hitPoint, false);
			drillShipHitEffect.transform.localScale = new Vector3(-2f, 2f, 1f);
			drillShipHitEffect.GetComponent<IFightUnit>().SetTroop(enemy);
			float x = Random.Range(-2.2f, -1.8f);
			float y = 0.25f;
			drillShipHitEffect.transform.localPosition = new Vector3(-20f, y, -0.01f);
			drillShipHitEffect.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] componentsInChildren = drillShipHitEffect.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach (Animator anim2 in componentsInChildren)
			{
				anim2.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShipHitEffect.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			Object drillEffect = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			((GameObject)drillEffect).transform.SetParent(drillShipHitEffect.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShipHitEffect.transform.MoveToLocal(new Vector3(-12f, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(drillShipHitEffect, 0.6f));
			break;
		}
		}
		// Runs after any weapon case, or alone for an unmatched id. It plays a big blast at the
		// victim's point and the dead animation, then waits 1.5 seconds before the soldier is
		// hidden.
		if (dead)
		{
			GameObject blustS = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blustS.transform.SetParent(hitPoint, false);
			blustS.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			blustS.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnims[hitSoldier].Play("dead");
			// Yielding on ActiveFalse makes the caller of EnemyHit wait the extra 1.5 seconds
			// until the soldier disappears.
			yield return StartCoroutine(ActiveFalse(hitSoldier));
		}
	}

	/// <summary>
	/// Hides one soldier after 1.5 seconds. soldierCount is left unchanged, so later loops skip the
	/// slot through activeSelf.
	/// </summary>
	private IEnumerator ActiveFalse(int num)
	{
		yield return new WaitForSeconds(1.5f);
		soldiers[num].SetActive(false);
	}

	/// <summary>
	/// Shows one, two or three soldiers from currentPower against MaxPower, using the same
	/// thresholds as SoldierNum. With MaxPower 100, power 70 is above 66.7, giving 3; power 50 is
	/// above 33.4, giving 2; power 33.4 equals the bound and is not above it, giving 1. Hidden
	/// slots are always the highest indices, which is why the loops can stop at soldierCount.
	/// </summary>
	public void SetTroop(Troop t)
	{
		troop = t;
		// All three soldiers are reactivated first.
		soldiers[0].SetActive(true);
		soldiers[1].SetActive(true);
		soldiers[2].SetActive(true);
		if ((double)troop.currentPower > (double)troop.MaxPower * 0.667)
		{
			soldierCount = 3;
		}
		else if ((double)troop.currentPower > (double)troop.MaxPower * 0.334)
		{
			soldierCount = 2;
			soldiers[2].SetActive(false);
		}
		else
		{
			soldierCount = 1;
			soldiers[1].SetActive(false);
			soldiers[2].SetActive(false);
		}
		// Every body is recolored, including hidden ones.
		for (int i = 0; i < 3; i++)
		{
			bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
		}
	}

	/// <summary>
	/// Recomputes the count from the live troop values rather than returning soldierCount, so it
	/// can differ from the shown squad if currentPower changes without a new SetTroop call. A power
	/// of 0 or less still gives 1.
	/// </summary>
	public int SoldierNum()
	{
		if ((double)troop.currentPower > (double)troop.MaxPower * 0.667)
		{
			return 3;
		}
		if ((double)troop.currentPower > (double)troop.MaxPower * 0.334)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Small impact: spawns hitEffect under the given point, scaled 1.5 and offset up to 0.1 in x
	/// and y, plays its child's hit state, and yields on SelfDestroy with 0.7 seconds. EnemyHit
	/// starts it without waiting, so it runs alongside the main sequence.
	/// </summary>
	private IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject hitEffect = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		hitEffect.transform.SetParent(hitPoint, false);
		hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		float effecR = Random.Range(-0.1f, 0.1f);
		float effecY = Random.Range(-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(effecR, effecY, 0f);
		hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
	}

	/// <summary>
	/// Same as HitEffect but with the blustS prefab, the bigBlust sound and the blust state;
	/// EnemyHit uses it for dodges and ship impacts.
	/// </summary>
	private IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject hitEffect = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		hitEffect.transform.SetParent(hitPoint, false);
		hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		float effecR = Random.Range(-0.1f, 0.1f);
		float effecY = Random.Range(-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(effecR, effecY, 0f);
		hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
	}
}
