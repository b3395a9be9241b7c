/*
 * Plays the battle animations for one unit: entering, standing, firing, taking incoming attacks
 * and being destroyed. Each step is a Unity coroutine that the caller runs and waits on. SetTroop
 * must run before Move, Stand or Attack, because those read the troop's effect list to choose
 * between a diving look and a normal look with engine fires. EnemyHit picks an incoming-attack
 * sequence by the enemy weapon id and spawns Resources prefabs under a randomly chosen hit point.
 * A fatal hit chains explosion coroutines and hides the unit after 1.5 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class FightUnit85 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Attack fires one railgun launch and shell from each element, in array order, one after
	/// another.
	/// </summary>
	public Transform[] weaponPoints;

	/// <summary>
	/// Anchors for incoming effects, picked at random by EnemyHit and again for each death burst.
	/// The array must hold at least one element: with none, Random.Range(0, 0) returns 0 and the
	/// index throws.
	/// </summary>
	public Transform[] hitPoints;

	/// <summary>
	/// Disabled in Awake so these parts stay in their resting pose; only a fatal hit enables them
	/// and plays "hurt".
	/// </summary>
	public Animator[] breakPart;

	/// <summary>
	/// Engine fire animators: shown in the normal look, hidden while diving, and disabled (frozen)
	/// on death.
	/// </summary>
	public Animator[] lastFire;

	/// <summary>
	/// Body animator, driven through the states "diving", "normal", "hit" and "dead".
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Assigned only by SetTroop; Move, Stand and Attack dereference it, so calling them first
	/// throws.
	/// </summary>
	private Troop troop;

	/// <summary>
	/// Recoloured by SetTroop through its SwapColor component using the troop's faction.
	/// </summary>
	public SpriteRenderer body;

	/// <summary>
	/// Active only in the diving look; EnemyHit always switches it off.
	/// </summary>
	public GameObject dive;

	/// <summary>
	/// Move snaps the unit here, 5 units along local x, and slides it to standPoint.
	/// </summary>
	private Vector3 beginPoint = new Vector3
	{
		x = 5f,
		y = 0f,
		z = 0f
	};

	/// <summary>
	/// Resting local position used by Move as the tween target and by Stand as a direct snap.
	/// </summary>
	private Vector3 standPoint = new Vector3
	{
		x = 0f,
		y = 0f,
		z = 0f
	};

	/// <summary>
	/// Runs on instantiation, before any coroutine, so the break parts start frozen until a fatal
	/// hit.
	/// </summary>
	private void Awake()
	{
		for (int i = 0; i < breakPart.Length; i++)
		{
			breakPart[i].enabled = false;
		}
		commonAnim.enabled = true;
	}

	/// <summary>
	/// Sets the diving or normal look, then slides in from beginPoint. The same look block is
	/// repeated in Stand and Attack, so a change to one should be made in all three.
	/// </summary>
	public IEnumerator Move()
	{
		// While diving, the dive object shows and the engine fires are hidden; otherwise the
		// reverse.
		if (troop.EffectListContain(TroopEffect.DIVING))
		{
			dive.SetActive(true);
			commonAnim.Play("diving");
			for (int k = 0; k < lastFire.Length; k++)
			{
				lastFire[k].gameObject.SetActive(value: false);
			}
		}
		else
		{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for (int l = 0; l < lastFire.Length; l++)
			{
				lastFire[l].gameObject.SetActive(value: true);
			}
		}
		// Snapping first makes every entry start at x = 5, wherever the unit was left.
		base.transform.localPosition = beginPoint;
		base.transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
		// The wait equals the 1 second tween, so the caller resumes once the unit has arrived.
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Same look selection as Move, but places the unit at standPoint at once with no tween.
	/// </summary>
	public IEnumerator Stand()
	{
		if (troop.EffectListContain(TroopEffect.DIVING))
		{
			dive.SetActive(true);
			commonAnim.Play("diving");
			for (int j = 0; j < lastFire.Length; j++)
			{
				lastFire[j].gameObject.SetActive(value: false);
			}
		}
		else
		{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for (int k = 0; k < lastFire.Length; k++)
			{
				lastFire[k].gameObject.SetActive(value: true);
			}
		}
		base.transform.localPosition = standPoint;
		// Yields for one frame, so the caller resumes on the next frame.
		yield return 0;
	}

	/// <summary>
	/// Fires the weapon points sequentially. Each costs 0.6 s between flash and shell, plus a final
	/// 0.3 s. For example, two points take 0.6 + 0.6 + 0.3 = 1.5 s. The last shell still has 0.3 s
	/// of flight left when the caller resumes.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		if (troop.EffectListContain(TroopEffect.DIVING))
		{
			dive.SetActive(true);
			commonAnim.Play("diving");
			for (int j = 0; j < lastFire.Length; j++)
			{
				lastFire[j].gameObject.SetActive(value: false);
			}
		}
		else
		{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for (int k = 0; k < lastFire.Length; k++)
			{
				lastFire[k].gameObject.SetActive(value: true);
			}
		}
		for (int i = 0; i < weaponPoints.Length; i++)
		{
			// The launch flash is removed after 1 s by a SelfDestroy coroutine running on this
			// component.
			GameObject launch = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunLaunch")) as GameObject;
			launch.transform.SetParent(weaponPoints[i], worldPositionStays: false);
			launch.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			launch.GetComponent<Animator>().Play("launch");
			StartCoroutine(FightController.SelfDestroy(launch, 1f));
			// The shell appears only after the flash has played for 0.6 s.
			yield return new WaitForSeconds(0.6f);
			GameObject shell = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			shell.transform.SetParent(weaponPoints[i], worldPositionStays: false);
			shell.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			// The shell starts 0.5 to the left of the weapon point and flies to local x = -10. Its
			// 0.6 s lifetime equals the tween, so it is removed as it arrives.
			shell.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
			shell.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 0.6f, EasingEquations.Linear);
			SoundController.Instance.PlaySound("Effect/Fight/cannon");
			StartCoroutine(FightController.SelfDestroy(shell, 0.6f));
		}
		yield return new WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Forces the normal look with engine fires playing "lastFire", even if the troop is diving,
	/// and then plays one sequence chosen by the weapon id. Ids without a case, such as 18, play no
	/// incoming animation; if dead, only the death block runs. The coroutine ends when the chosen
	/// case's waits end, without waiting for spawned attackers to leave.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		dive.SetActive(value: false);
		commonAnim.Play("normal");
		for (int k = 0; k < lastFire.Length; k++)
		{
			lastFire[k].gameObject.SetActive(value: true);
			lastFire[k].Play("lastFire");
		}
		// The integer Random.Range excludes its maximum, so any index from 0 to Length - 1 can be
		// chosen.
		Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
		int faction = enemy.Faction;
		// Factions above 16 are reset to 0 before tinting spawned soldiers. The ship cases pass
		// the enemy troop to SetTroop instead and do not use this value.
		if (faction > 16)
		{
			faction = 0;
		}
		switch (enemyWeapon.id)
		{
		// Beam: the effect and hit flash appear at once. Its destroy timer starts 0.1 s later, so
		// it lives about 1.1 s. The body shows "hit" for 0.3 s and returns to "normal" even on a
		// fatal hit; the death block then plays "dead".
		case 1:
		{
			GameObject vfx = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
			vfx.transform.SetParent(hitPoint, worldPositionStays: false);
			vfx.transform.localScale = new Vector3(1f, 0.5f, 1f);
			vfx.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(vfx, 1f));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		// Projectile cases 6 to 9 share one pattern. The projectile spawns mirrored at local x =
		// -10, flies for 0.5 s to a point just left of the hit point, then triggers the impact and
		// is destroyed.
		case 6:
		{
			GameObject shell = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			shell.transform.SetParent(hitPoint, worldPositionStays: false);
			shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			// Example: x = -0.6 and y = 0.05 give a flight from (-10, 0.05) to (-0.6, 0.05). Start
			// and end share y, so the flight is horizontal.
			float x = UnityEngine.Random.Range(-0.7f, -0.5f);
			float y = UnityEngine.Random.Range(-0.1f, 0.1f);
			shell.transform.localPosition = new Vector3(-10f, y, 0f);
			shell.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			// Removed immediately on arrival rather than through SelfDestroy, so no shell lingers
			// after impact.
			UnityEngine.Object.Destroy(shell);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 7:
		{
			// Like case 6, but the missile lands closer, at x in [-0.2, 0], and plays its "fly"
			// state during the flight.
			GameObject missile = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missile.transform.SetParent(hitPoint, worldPositionStays: false);
			missile.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x = UnityEngine.Random.Range(-0.2f, 0f);
			float y = UnityEngine.Random.Range(-0.1f, 0.1f);
			missile.transform.localPosition = new Vector3(-10f, y, 0f);
			missile.GetComponent<Animator>().Play("fly");
			missile.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(missile);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 8:
		{
			// Identical to case 6 apart from the fortShell prefab.
			GameObject shell = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			shell.transform.SetParent(hitPoint, worldPositionStays: false);
			shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x = UnityEngine.Random.Range(-0.7f, -0.5f);
			float y = UnityEngine.Random.Range(-0.1f, 0.1f);
			shell.transform.localPosition = new Vector3(-10f, y, 0f);
			shell.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(shell);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 9:
		{
			// Same flight as case 6, using the railgunShell prefab that Attack fires.
			GameObject shell = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			shell.transform.SetParent(hitPoint, worldPositionStays: false);
			shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x = UnityEngine.Random.Range(-0.7f, -0.5f);
			float y = UnityEngine.Random.Range(-0.1f, 0.1f);
			shell.transform.localPosition = new Vector3(-10f, y, 0f);
			shell.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(shell);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		case 10:
		{
			// Same timing as case 1, with the wave prefab and sound.
			GameObject wave = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
			wave.transform.SetParent(hitPoint, worldPositionStays: false);
			wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
			wave.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(wave, 1f));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		}
		// Melee cases 11 to 17 load a soldier prefab named from the enemy unit's Mold, tinted with
		// the clamped faction. The soldier runs from x = -7 to a stopping point, attacks, then
		// flips and runs back, and is destroyed when that 0.8 s run ends. Here that is 0.8 + 0.4 +
		// 0.3 + 0.1 = 1.6 s before the return. The cases differ in stop range, sound and the
		// 0.3/0.4 split around the hit.
		case 11:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			// Negative x scale mirrors the soldier for the approach; the scale is turned positive
			// again before the retreat.
			soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.3f, -0.2f);
			float y = 0f;
			// The -0.01 z offset is kept on both the approach and the return move.
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			// On a fatal hit the body stays in "hit" until the death block plays "dead", so it
			// never flashes back to normal.
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The retreat runs on its own tween; the switch breaks at once, so a death sequence
			// overlaps the soldier leaving.
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Same as case 11 but with the light blade sound, 0.3 s before the hit and 0.4 s after it.
		case 12:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.3f, -0.2f);
			float y = 0f;
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
			soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Stop range [-0.4, -0.2], light blade sound, and the same 0.4/0.3 timing as case 11.
		case 13:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.4f, -0.2f);
			float y = 0f;
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
			soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Stop range [-0.35, -0.2]; otherwise timed like case 13.
		case 14:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.35f, -0.2f);
			float y = 0f;
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
			soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Stops farther out, at [-0.75, -0.6], with the 0.3/0.4 timing of case 12.
		case 15:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.75f, -0.6f);
			float y = 0f;
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
			soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Stop range [-0.45, -0.25] with the 0.3/0.4 timing.
		case 16:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.45f, -0.25f);
			float y = 0f;
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
			soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Uses a larger 0.75 scale, a lowered y of -0.1 and 0.4 s on both sides of the hit. The
		// return scale keeps the 0.75 size when flipping.
		case 17:
		{
			string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject soldier = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			soldier.transform.SetParent(hitPoint, worldPositionStays: false);
			soldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
			soldier.GetComponent<SwapColor>().Show(faction);
			float x = UnityEngine.Random.Range(-0.6f, -0.5f);
			float y = -0.1f;
			soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
			soldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
			break;
		}
		// Ram: spawns the enemy's full fight-unit prefab, another IFightUnit, and gives it the
		// enemy troop. The prefab needs child 0 with an Animator and descendants named "lastFire"
		// and "weapon1"; Transform.Find returns null for a missing name, and the next call then
		// throws. The ship arrives from x = -10 but retreats only to x = -6 before removal.
		case 19:
		{
			string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ship = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			ship.transform.SetParent(hitPoint, worldPositionStays: false);
			ship.transform.localScale = new Vector3(-1f, 1f, 1f);
			// Passing the enemy troop lets the spawned unit colour itself by the enemy faction.
			ship.GetComponent<IFightUnit>().SetTroop(enemy);
			float x = UnityEngine.Random.Range(-1f, -0.8f);
			float y = 0.16f;
			ship.transform.localPosition = new Vector3(-10f, y, -0.01f);
			ship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// GetComponentsInChildren also includes an Animator on the "lastFire" object itself.
			Animator[] fires = ship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach (Animator fire in fires)
			{
				fire.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ship.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			GameObject ram = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
			// Parenting the ram effect to the weapon's child makes it move with the ship and be
			// removed along with it.
			ram.transform.SetParent(ship.transform.GetChild(0).Find("weapon1").GetChild(0), worldPositionStays: false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			// Rams use the large explosion instead of HitEffect.
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ship.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ship, 0.6f));
			break;
		}
		// Same as case 19, but it stops farther out, at [-1.2, -1], uses the drill prefab and
		// waits 0.2 s before the impact.
		case 20:
		{
			string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ship = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			ship.transform.SetParent(hitPoint, worldPositionStays: false);
			ship.transform.localScale = new Vector3(-1f, 1f, 1f);
			ship.GetComponent<IFightUnit>().SetTroop(enemy);
			float x = UnityEngine.Random.Range(-1.2f, -1f);
			float y = 0.16f;
			ship.transform.localPosition = new Vector3(-10f, y, -0.01f);
			ship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] fires = ship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach (Animator fire in fires)
			{
				fire.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ship.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			GameObject drill = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
			drill.transform.SetParent(ship.transform.GetChild(0).Find("weapon1").GetChild(0), worldPositionStays: false);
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
			ship.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ship, 0.6f));
			break;
		}
		}
		// Fatal hit: the big blast, the "dead" body state and the break parts start together.
		// DeadEffect (five small hits) and DeadBlust (three big blasts) then run in parallel, and
		// ActiveFalse hides the unit at 1.5 s.
		if (dead)
		{
			GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, worldPositionStays: false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnim.Play("dead");
			// Enabling each animator here is needed because Awake left every break part disabled.
			for (int part = 0; part < breakPart.Length; part++)
			{
				breakPart[part].enabled = true;
				breakPart[part].Play("hurt");
			}
			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());
			// Disabling rather than deactivating freezes the engine fires in their current frame
			// while they stay visible.
			for (int fire = 0; fire < lastFire.Length; fire++)
			{
				lastFire[fire].enabled = false;
			}
			StartCoroutine(ActiveFalse());
		}
	}

	/// <summary>
	/// Waits 1.5 s after the death starts, then deactivates the whole unit.
	/// </summary>
	private IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Stores the troop that the look selection depends on. Unlike EnemyHit, it passes Faction to
	/// SwapColor without resetting values above 16.
	/// </summary>
	public void SetTroop(Troop t)
	{
		troop = t;
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}

	/// <summary>
	/// Reports a count of one, whatever the troop holds.
	/// </summary>
	public int SoldierNum()
	{
		return 1;
	}

	/// <summary>
	/// Spawns a small explosion jittered by up to 0.1 in x and y around the hit point. It yields on
	/// SelfDestroy, so it completes after about 0.7 s; callers start it without waiting.
	/// </summary>
	private IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject vfx = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		vfx.transform.SetParent(hitPoint, worldPositionStays: false);
		vfx.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float x = UnityEngine.Random.Range(-0.1f, 0.1f);
		float y = UnityEngine.Random.Range(-0.1f, 0.1f);
		vfx.transform.localPosition = new Vector3(x, y, 0f);
		vfx.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(vfx, 0.7f));
	}

	/// <summary>
	/// Same as HitEffect but with the blustS prefab, its "blust" state and the big blast sound.
	/// </summary>
	private IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject vfx = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		vfx.transform.SetParent(hitPoint, worldPositionStays: false);
		vfx.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float x = UnityEngine.Random.Range(-0.1f, 0.1f);
		float y = UnityEngine.Random.Range(-0.1f, 0.1f);
		vfx.transform.localPosition = new Vector3(x, y, 0f);
		vfx.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(vfx, 0.7f));
	}

	/// <summary>
	/// Five small hits at 0.25 s intervals, the first at 0.25 s and the last at 1.25 s, each at an
	/// independently chosen hit point.
	/// </summary>
	private IEnumerator DeadEffect()
	{
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
		}
	}

	/// <summary>
	/// Three large blasts at 0.4, 0.8 and 1.2 s, each built inline the same way as HitEffectBig at
	/// its own random hit point.
	/// </summary>
	private IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform point = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
			GameObject vfx = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			vfx.transform.SetParent(point, worldPositionStays: false);
			vfx.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float x = UnityEngine.Random.Range(-0.1f, 0.1f);
			float y = UnityEngine.Random.Range(-0.1f, 0.1f);
			vfx.transform.localPosition = new Vector3(x, y, 0f);
			vfx.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(vfx, 0.7f));
		}
	}
}
