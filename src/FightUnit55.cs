/*
 * Plays the battle animations for one unit that implements IFightUnit: entering, standing, firing
 * its two weapon groups, and reacting to incoming attacks. Each public coroutine first replays the
 * engine-flame animators. It then loads effect prefabs from Resources, parents them under marker
 * transforms and yields for fixed times, so a caller that yields on the coroutine resumes when the
 * animation ends. EnemyHit picks an impact sequence by the attacker's weapon id and, on a fatal
 * hit, starts break-part animations, repeated blasts and finally hides the unit.
 */
using System;
using System.Collections;
using UnityEngine;

public class FightUnit55 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Local position Move snaps to before sliding in, 5 units to the right of standPoint along x.
	/// </summary>
	private Vector3 beginPoint = new Vector3(5f, 0f, 0f);

	/// <summary>
	/// Resting local position where both Move and Stand leave the unit.
	/// </summary>
	private Vector3 standPoint = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Anchors for Attack(0): one beam launch effect is spawned on every entry at the same moment.
	/// </summary>
	public Transform[] weapon1Points;

	/// <summary>
	/// Anchors for Attack(1): one missile launch per entry, spaced 0.1 s apart.
	/// </summary>
	public Transform[] weapon2Points;

	/// <summary>
	/// Candidate anchors for incoming effects, picked at random. It must hold at least one entry,
	/// because Random.Range(0, 0) returns 0 and indexing an empty array throws.
	/// </summary>
	public Transform[] hitPoints;

	/// <summary>
	/// Anchors for shield effects, used only by weapon ids 1 and 10 when shield is true; the same
	/// non-empty rule as hitPoints applies.
	/// </summary>
	public Transform[] fieldPoints;

	/// <summary>
	/// Damage animators kept disabled from Awake until the death block in EnemyHit enables them and
	/// plays "hurt".
	/// </summary>
	public Animator[] breakPart;

	/// <summary>
	/// Engine-flame animators; every public coroutine replays "lastFire" on them, and the death
	/// block disables them.
	/// </summary>
	public Animator[] lastFire;

	/// <summary>
	/// Body animator that switches between the "normal", "hit" and "dead" states.
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Troop assigned through SetTroop.
	/// </summary>
	private Troop troop;

	/// <summary>
	/// Sprite whose SwapColor component is recoloured with the troop's faction in SetTroop.
	/// </summary>
	public SpriteRenderer body;

	/// <summary>
	/// Sets the starting animator state: damage parts frozen, flames running and the body in
	/// "normal".
	/// </summary>
	private void Awake()
	{
		for (int i = 0; i < breakPart.Length; i++)
		{
			breakPart[i].enabled = false;
		}
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].enabled = true;
		}
		commonAnim.enabled = true;
		commonAnim.Play("normal");
	}

	/// <summary>
	/// Snaps to beginPoint, then tweens to standPoint. The 1 s wait equals the tween duration
	/// passed to MoveToLocal, so the caller resumes when the slide is over.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		base.transform.localPosition = beginPoint;
		base.transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Places the unit at standPoint with no tween; yield return 0 waits a single frame.
	/// </summary>
	public IEnumerator Stand()
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		base.transform.localPosition = standPoint;
		yield return 0;
	}

	/// <summary>
	/// weaponOrder 0 fires every weapon1 point at once and then waits 1 s. weaponOrder 1 fires the
	/// weapon2 points one after another, so four points take 4 × 0.1 + 1 = 1.4 s. Any other value
	/// only replays the flames and returns.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		if (weaponOrder == 0)
		{
			for (int j = 0; j < weapon1Points.Length; j++)
			{
				// A fresh instance is loaded for each point. SetParent with worldPositionStays
				// false keeps the prefab's local transform, so the effect sits at the anchor's
				// origin. A launch sound plays once per point, so several points give overlapping
				// sounds.
				GameObject beamLaunch = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")) as GameObject;
				beamLaunch.transform.SetParent(weapon1Points[j], false);
				beamLaunch.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				beamLaunch.GetComponent<Animator>().Play("launch");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				// The instance is handed to FightController.SelfDestroy with a 1 s delay, which
				// matches the wait below.
				StartCoroutine(FightController.SelfDestroy(beamLaunch, 1f));
			}
			yield return new WaitForSeconds(1f);
		}
		else if (weaponOrder == 1)
		{
			for (int k = 0; k < weapon2Points.Length; k++)
			{
				GameObject missleLaunch = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch")) as GameObject;
				missleLaunch.transform.SetParent(weapon2Points[k], false);
				missleLaunch.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				missleLaunch.GetComponent<Animator>().Play("launch");
				SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
				StartCoroutine(FightController.SelfDestroy(missleLaunch, 1f));
				// The stagger sits inside the loop, so later missiles start 0.1 s after earlier
				// ones.
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Plays the attacker's weapon reaching this unit. enemyWeapon.id chooses the case. shield
	/// changes only ids 1 and 10. Ids without a case skip the switch and go straight to the dead
	/// check. When dead is true, the death sequence starts after the case's timed steps.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		for (int j = 0; j < lastFire.Length; j++)
		{
			lastFire[j].Play("lastFire");
		}
		// Colour index for the melee soldiers' SwapColor. Factions above 16 fall back to 0, so
		// faction 20 becomes 0 while faction 16 is kept; values below 0 pass through unchanged.
		int index = enemy.Faction;
		if (index > 16)
		{
			index = 0;
		}
		// One anchor is chosen per call and shared by the case's effects and the fatal blast, so
		// impact and explosion appear at the same spot.
		Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
		switch (enemyWeapon.id)
		{
		// Beam hit. With shield, a field effect appears at a random fieldPoint and the body never
		// plays "hit" (0.1 + 0.2 = 0.3 s). Without shield, the body flashes "hit" (0.1 + 0.3 = 0.4
		// s). Both branches end by returning the body to "normal".
		case 1:
			if (shield)
			{
				Transform fPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
				GameObject beamField = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField")) as GameObject;
				beamField.transform.SetParent(fPoint, false);
				beamField.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				beamField.GetComponent<Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(beamField, 0.6f));
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				GameObject beamHit = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
				beamHit.transform.SetParent(hitPoint, false);
				// The x scale of 1 against a y scale of 0.5 stretches the hit effect horizontally,
				// unlike the 0.5 × 0.5 launch effects.
				beamHit.transform.localScale = new Vector3(1f, 0.5f, 1f);
				beamHit.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(beamHit, 1f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnim.Play("normal");
			break;
		// Cannon shell. It starts 10 units to the left in the hit point's local space and tweens
		// to just short of the anchor, keeping one random y so the path stays level. The negative
		// x scale mirrors the sprite. The 0.5 s wait equals the tween, so the shell is destroyed
		// on arrival and replaced by the hit effect.
		case 6:
		{
			GameObject cannon = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint, false);
			cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			// For example, r2 = -0.6 and r3 = 0.05 move the shell from (-10, 0.05) to (-0.6,
			// 0.05).
			float r2 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float r3 = UnityEngine.Random.Range(-0.1f, 0.1f);
			cannon.transform.localPosition = new Vector3(-10f, r3, 0f);
			cannon.transform.MoveToLocal(new Vector3(r2, r3, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			// The shell is destroyed at once rather than through SelfDestroy, because the hit
			// effect takes its place.
			UnityEngine.Object.Destroy(cannon);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 7:
		{
			// Same flight as the cannon shell, but the missile plays its "fly" animation and stops
			// closer, between -0.2 and 0 on x.
			GameObject missle = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint, false);
			missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float r = UnityEngine.Random.Range(-0.2f, 0f);
			float r4 = UnityEngine.Random.Range(-0.1f, 0.1f);
			missle.transform.localPosition = new Vector3(-10f, r4, 0f);
			missle.GetComponent<Animator>().Play("fly");
			missle.transform.MoveToLocal(new Vector3(r, r4, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(missle);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 8:
		{
			// Fort and railgun shells (ids 8 and 9) repeat the cannon shell's timing and range
			// with their own prefabs.
			GameObject fort = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint, false);
			fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float hx3 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float ry4 = UnityEngine.Random.Range(-0.1f, 0.1f);
			fort.transform.localPosition = new Vector3(-10f, ry4, 0f);
			fort.transform.MoveToLocal(new Vector3(hx3, ry4, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(fort);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 9:
		{
			GameObject tmpRail = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			tmpRail.transform.SetParent(hitPoint, false);
			tmpRail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float hx2 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float ry3 = UnityEngine.Random.Range(-0.1f, 0.1f);
			tmpRail.transform.localPosition = new Vector3(-10f, ry3, 0f);
			tmpRail.transform.MoveToLocal(new Vector3(hx2, ry3, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(tmpRail);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		// Wave weapon: the same shield and no-shield structure and timings as id 1, using wave
		// prefabs and the wave sound.
		case 10:
			if (shield)
			{
				Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
				GameObject tmpField = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField")) as GameObject;
				tmpField.transform.SetParent(fieldPoint, false);
				tmpField.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				tmpField.GetComponent<Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(tmpField, 0.6f));
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				GameObject tmpHit = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
				tmpHit.transform.SetParent(hitPoint, false);
				tmpHit.transform.localScale = new Vector3(1f, 0.5f, 1f);
				tmpHit.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(tmpHit, 1f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnim.Play("normal");
			break;
		// Melee soldier. The prefab path appends the enemy's Mold, so Mold 3 loads
		// ".../CloseSoldiers/unit3". The soldier is tinted with index, runs from x -7 to a
		// stopping distance set per weapon, and attacks. It then turns around and runs back while
		// SelfDestroy removes it after 0.8 s. Here the timing is 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s
		// before the return starts.
		case 11:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			bladeSoldier.transform.SetParent(hitPoint, false);
			bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			// The prefab needs SwapColor on its root and an Animator on child 0; otherwise
			// GetComponent returns null and the call throws.
			bladeSoldier.GetComponent<SwapColor>().Show(index);
			float hx3 = UnityEngine.Random.Range(-0.3f, -0.2f);
			float hy2 = 0f;
			bladeSoldier.transform.localPosition = new Vector3(-7f, hy2, -0.01f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(hx3, hy2, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			// When dead is true the body is left in "hit", and the death block below switches it
			// to "dead".
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			// A positive x scale turns the soldier back the other way. The return tween and the
			// SelfDestroy delay are both 0.8 s, and the coroutine does not wait for them.
			bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(-7f, hy2, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
			break;
		}
		// Axe soldier: the same flow as id 11, with the "blade" sound and a 0.3 s swing followed
		// by a 0.4 s hit hold.
		case 12:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			axeSoldier.transform.SetParent(hitPoint, false);
			axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			axeSoldier.GetComponent<SwapColor>().Show(index);
			float hx3 = UnityEngine.Random.Range(-0.3f, -0.2f);
			float hy = 0f;
			axeSoldier.transform.localPosition = new Vector3(-7f, hy, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(hx3, hy, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(-7f, hy, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
			break;
		}
		case 13:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			spearSoldier.transform.SetParent(hitPoint, false);
			spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			spearSoldier.GetComponent<SwapColor>().Show(index);
			// The spear soldier stops anywhere from 0.2 to 0.4 left of the anchor.
			float hx3 = UnityEngine.Random.Range(-0.4f, -0.2f);
			float hy3 = 0f;
			spearSoldier.transform.localPosition = new Vector3(-7f, hy3, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(hx3, hy3, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(-7f, hy3, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
			break;
		}
		case 14:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			daggerSoldier.transform.SetParent(hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			daggerSoldier.GetComponent<SwapColor>().Show(index);
			// The dagger soldier stops 0.2 to 0.35 left of the anchor; its timing matches id 13.
			float hx3 = UnityEngine.Random.Range(-0.35f, -0.2f);
			float hy5 = 0f;
			daggerSoldier.transform.localPosition = new Vector3(-7f, hy5, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(hx3, hy5, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(-7f, hy5, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
			break;
		}
		case 15:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			halberdSoldier.transform.SetParent(hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			halberdSoldier.GetComponent<SwapColor>().Show(index);
			// The halberd soldier stops farther out, 0.6 to 0.75 left of the anchor, and uses the
			// 0.3 s swing and 0.4 s hold timing.
			float hx3 = UnityEngine.Random.Range(-0.75f, -0.6f);
			float hy4 = 0f;
			halberdSoldier.transform.localPosition = new Vector3(-7f, hy4, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(hx3, hy4, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(-7f, hy4, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
			break;
		}
		case 16:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			swordSoldier.transform.SetParent(hitPoint, false);
			swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			swordSoldier.GetComponent<SwapColor>().Show(index);
			// The sword soldier stops 0.25 to 0.45 left of the anchor, with the same timing as the
			// halberd.
			float hx3 = UnityEngine.Random.Range(-0.45f, -0.25f);
			float hy6 = 0f;
			swordSoldier.transform.localPosition = new Vector3(-7f, hy6, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(hx3, hy6, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(-7f, hy6, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
			break;
		}
		case 17:
		{
			string soldier3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = UnityEngine.Object.Instantiate(Resources.Load(soldier3)) as GameObject;
			titanSoldier.transform.SetParent(hitPoint, false);
			titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
			titanSoldier.GetComponent<SwapColor>().Show(index);
			float hx3 = UnityEngine.Random.Range(-0.6f, -0.5f);
			float hy7 = -0.1f;
			titanSoldier.transform.localPosition = new Vector3(-7f, hy7, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(hx3, hy7, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(-7f, hy7, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
			break;
		}
		// Ramming ship. A whole fight-unit prefab chosen by Mold is spawned, mirrored, and given
		// the enemy troop through SetTroop so its colours match. It runs from x -10 to about 1
		// unit short of the anchor with large flames, strikes, and then backs off to x -6 as
		// SelfDestroy runs with the same 0.6 s.
		case 19:
		{
			string ship = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = UnityEngine.Object.Instantiate(Resources.Load(ship)) as GameObject;
			ramShip.transform.SetParent(hitPoint, false);
			ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float hx3 = UnityEngine.Random.Range(-1f, -0.8f);
			float hy8 = 0.16f;
			ramShip.transform.localPosition = new Vector3(-10f, hy8, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// The ship's child 0 must contain a "lastFire" child and a "weapon1" child with at
			// least one child of its own; Find returns null otherwise.
			Animator[] fires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			Animator[] ramFires = fires;
			foreach (Animator fire in ramFires)
			{
				fire.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(hx3, hy8, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			// The ram effect is parented under the ship's weapon mount so that it travels with the
			// ship.
			GameObject ramEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
			ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			// Ship impacts use the larger blast instead of HitEffect.
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(-6f, hy8, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
			break;
		}
		case 20:
		{
			string ship = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = UnityEngine.Object.Instantiate(Resources.Load(ship)) as GameObject;
			drillShip.transform.SetParent(hitPoint, false);
			drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			// The drill ship stops farther out, 1 to 1.2 left of the anchor, and holds 0.2 s
			// instead of 0.1 s before the impact.
			float hx3 = UnityEngine.Random.Range(-1.2f, -1f);
			float hy10 = 0.16f;
			drillShip.transform.localPosition = new Vector3(-10f, hy10, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] drillFires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			Animator[] fires2 = drillFires;
			foreach (Animator fire2 in fires2)
			{
				fire2.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(hx3, hy10, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			GameObject drillEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
			drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(-6f, hy10, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
			break;
		}
		}
		// Fatal hit: a large blast appears at the same hit point, the body plays "dead", the
		// damage parts animate and the flames stop. EnemyHit returns right after starting these
		// coroutines, so the caller does not wait for them. DeadEffect takes 5 × 0.25 = 1.25 s and
		// DeadBlust takes 3 × 0.4 = 1.2 s, so both finish before ActiveFalse hides the unit at 1.5
		// s.
		if (dead)
		{
			GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnim.Play("dead");
			for (int i = 0; i < breakPart.Length; i++)
			{
				breakPart[i].enabled = true;
				breakPart[i].Play("hurt");
			}
			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());
			for (int i = 0; i < lastFire.Length; i++)
			{
				lastFire[i].enabled = false;
			}
			StartCoroutine(ActiveFalse());
		}
	}

	/// <summary>
	/// Deactivating the GameObject also stops any coroutines still running on this component, so
	/// the 1.5 s delay must cover the death coroutines started alongside it.
	/// </summary>
	private IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Recolours the body with the raw faction value; unlike index in EnemyHit, values above 16 are
	/// not reset to 0.
	/// </summary>
	public void SetTroop(Troop t)
	{
		troop = t;
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}

	/// <summary>
	/// This unit always counts as a single body.
	/// </summary>
	public int SoldierNum()
	{
		return 1;
	}

	/// <summary>
	/// Small blast at the given anchor, offset by up to ±0.1 on x and y so repeated hits do not
	/// stack exactly. Yielding on SelfDestroy makes this coroutine last as long as that call,
	/// though callers start it without waiting.
	/// </summary>
	private IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		blust.transform.SetParent(hitPoint, false);
		blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float i = UnityEngine.Random.Range(-0.1f, 0.1f);
		float j = UnityEngine.Random.Range(-0.1f, 0.1f);
		blust.transform.localPosition = new Vector3(i, j, 0f);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}

	/// <summary>
	/// Same jittered placement as HitEffect, but it uses the blustS prefab, the "blust" state and
	/// the big blast sound; ship impacts use it.
	/// </summary>
	private IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		blust.transform.SetParent(hitPoint, false);
		blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float i = UnityEngine.Random.Range(-0.1f, 0.1f);
		float j = UnityEngine.Random.Range(-0.1f, 0.1f);
		blust.transform.localPosition = new Vector3(i, j, 0f);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}

	/// <summary>
	/// Five small hits at random anchors, the first one 0.25 s after the start.
	/// </summary>
	private IEnumerator DeadEffect()
	{
		for (int num = 0; num < 5; num++)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
		}
	}

	/// <summary>
	/// Three big blasts 0.4 s apart at random anchors, built the same way as HitEffectBig but not
	/// waiting on their removal.
	/// </summary>
	private IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
			GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float hx = UnityEngine.Random.Range(-0.1f, 0.1f);
			float hy = UnityEngine.Random.Range(-0.1f, 0.1f);
			blust.transform.localPosition = new Vector3(hx, hy, 0f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
		}
	}
}
