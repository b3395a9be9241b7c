/*
 * A battle unit that stages its own entrance, its idle pose and the way it reacts to being hit,
 * and has no attack animation of its own. Move and Stand restart the lastFire animators and place
 * the unit at standPoint. EnemyHit picks a sequence from the attacking weapon's id: a projectile,
 * a beam, a close-combat soldier or a ramming ship, each parented to one random hit point, then it
 * plays "hit" and "normal" on commonAnim. When dead is true it then runs a death sequence and
 * deactivates the object 1.5 s later. Awake keeps breakPart disabled until that death sequence
 * enables it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// SoldierNum always reports one soldier, and SetTroop is the only place the faction tint of the
/// body is applied.
/// </summary>
public class FightUnit57 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Disables the breakPart animators so their damage animation cannot play until the dead branch
	/// of EnemyHit enables them. Enables the lastFire animators and commonAnim so the idle states
	/// can run at once.
	/// </summary>
	private void Awake()
	{
		for (int i = 0; i < this.breakPart.Length; i++)
		{
			this.breakPart[i].enabled = false;
		}
		for (int j = 0; j < this.lastFire.Length; j++)
		{
			this.lastFire[j].enabled = true;
		}
		this.commonAnim.enabled = true;
	}

	/// <summary>
	/// Entry coroutine: the unit jumps to beginPoint and slides linearly to standPoint. The 1 s
	/// wait matches the 1 s duration passed to MoveToLocal, so a caller that yields on Move resumes
	/// when the slide should be done.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < this.lastFire.Length; i++)
		{
			this.lastFire[i].Play("lastFire");
		}
		// The position is reset before the tween, so every entrance starts from the same offset
		// wherever the unit was left.
		base.transform.localPosition = this.beginPoint;
		base.transform.MoveToLocal(this.standPoint, 1f, EasingEquations.Linear);
		yield return new WaitForSeconds(1f);
		yield break;
	}

	/// <summary>
	/// Places the unit at standPoint with no motion. The yield of 0 waits a single frame before the
	/// coroutine ends.
	/// </summary>
	public IEnumerator Stand()
	{
		for (int i = 0; i < this.lastFire.Length; i++)
		{
			this.lastFire[i].Play("lastFire");
		}
		base.transform.localPosition = this.standPoint;
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Waits a single frame and ends, so a caller yielding on it continues on the next frame;
	/// weaponOrder is not read.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Coroutine that plays the reaction to one incoming attack. enemy supplies the faction colour
	/// and unit.Mold, which builds the prefab paths for soldiers and ships, and enemyWeapon.id
	/// selects the branch. Ids with no case, such as 2 to 5 or 18, skip straight to the dead check.
	/// shield and dodge are not read here.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		for (int i = 0; i < this.lastFire.Length; i++)
		{
			this.lastFire[i].Play("lastFire");
		}
		// Random.Range with int arguments excludes the upper bound, so this picks an index from 0
		// to Length-1; hitPoints must hold at least one entry.
		Transform hitPoint = this.hitPoints[Random.Range(0, this.hitPoints.Length)];
		int factionColorCode = enemy.Faction;
		// Faction codes above 16 are replaced by 0 before they reach SwapColor for spawned
		// soldiers. For example, faction 20 becomes 0 and faction 16 stays 16.
		if (factionColorCode > 16)
		{
			factionColorCode = 0;
		}
		switch (enemyWeapon.id)
		{
		// Beam hit: the effect is squashed to half height, and the impact burst starts in the same
		// frame. After 0.1 s the beam is scheduled for removal 1 s later, and the unit holds "hit"
		// for 0.3 s, so the branch takes 0.4 s in total.
		case 1:
		{
			GameObject spear = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
			spear.transform.SetParent(hitPoint, false);
			spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
			spear.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			base.StartCoroutine(this.HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			base.StartCoroutine(FightController.SelfDestroy(spear, 1f));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnim.Play("normal");
			break;
		}
		// Cannon shell: it starts 10 units to the left, mirrored by the negative x scale, and
		// travels for 0.5 s. The impact burst and the removal of the shell happen only after that
		// wait, so they coincide with its arrival.
		case 6:
		{
			GameObject cannon = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint, false);
			cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			// The same random y is used for the start and the end point, so the shell flies level.
			// It lands between 0.5 and 0.7 units left of the hit point.
			float x = Random.Range(-0.7f, -0.5f);
			float y = Random.Range(-0.1f, 0.1f);
			cannon.transform.localPosition = new Vector3(-10f, y, 0f);
			cannon.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(cannon);
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnim.Play("normal");
			break;
		}
		// Same timing as the cannon branch, but the missile lands closer, between 0.2 units left
		// and the hit point itself, and plays its "fly" animation in flight.
		case 7:
		{
			GameObject missle = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint, false);
			missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x2 = Random.Range(-0.2f, 0f);
			float y2 = Random.Range(-0.1f, 0.1f);
			missle.transform.localPosition = new Vector3(-10f, y2, 0f);
			missle.GetComponent<Animator>().Play("fly");
			missle.transform.MoveToLocal(new Vector3(x2, y2, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(missle);
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnim.Play("normal");
			break;
		}
		// Same path, timing and landing range as the cannon branch, with a different shell prefab.
		case 8:
		{
			GameObject fort = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint, false);
			fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x3 = Random.Range(-0.7f, -0.5f);
			float y3 = Random.Range(-0.1f, 0.1f);
			fort.transform.localPosition = new Vector3(-10f, y3, 0f);
			fort.transform.MoveToLocal(new Vector3(x3, y3, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(fort);
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnim.Play("normal");
			break;
		}
		// Same path, timing and landing range as the cannon branch, with a different shell prefab.
		case 9:
		{
			GameObject rail = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			rail.transform.SetParent(hitPoint, false);
			rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x4 = Random.Range(-0.7f, -0.5f);
			float y4 = Random.Range(-0.1f, 0.1f);
			rail.transform.localPosition = new Vector3(-10f, y4, 0f);
			rail.transform.MoveToLocal(new Vector3(x4, y4, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			UnityEngine.Object.Destroy(rail);
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnim.Play("normal");
			break;
		}
		// Same pattern as the beam branch: a half-height effect, an immediate burst, removal
		// scheduled after 0.1 s and a 0.3 s "hit" hold, with a different prefab and sound.
		case 10:
		{
			GameObject wave = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
			wave.transform.SetParent(hitPoint, false);
			wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
			wave.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			base.StartCoroutine(this.HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			base.StartCoroutine(FightController.SelfDestroy(wave, 1f));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			this.commonAnim.Play("normal");
			break;
		}
		// Close-combat soldier, with the prefab chosen by enemy.unit.Mold; for example, Mold 3
		// loads "Prefabs/Battle/FightEffect/CloseSoldiers/unit3". It runs in from x = -7 for 0.8
		// s, attacks, and the impact lands 0.4 s later. The unit holds "hit" for 0.3 s, and after
		// 0.1 s more the soldier turns and runs back. The steps before the retreat take 0.8 + 0.4
		// + 0.3 + 0.1 = 1.6 s.
		case 11:
		{
			string bladeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = UnityEngine.Object.Instantiate(Resources.Load(bladeSoldierPath)) as GameObject;
			bladeSoldier.transform.SetParent(hitPoint, false);
			bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			// The soldier is tinted with the clamped faction code, not the raw one.
			bladeSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x5 = Random.Range(-0.3f, -0.2f);
			float y5 = 0f;
			// z stays at -0.01 on both legs of the run, so only x changes while the soldier moves.
			bladeSoldier.transform.localPosition = new Vector3(-7f, y5, -0.01f);
			// The prefab's first child must carry the Animator that holds the "assault" and
			// "attack" states.
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(x5, y5, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			yield return new WaitForSeconds(0.4f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			// When the unit is dying, it stays in "hit" until the dead block after the switch
			// plays "dead".
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			// Turning the x scale positive flips the soldier to face away before it retreats to
			// its starting x.
			bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(-7f, y5, -0.01f), 0.8f, EasingEquations.Linear);
			// Removal is timed to the 0.8 s retreat, so the soldier disappears as it reaches x =
			// -7.
			base.StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
			break;
		}
		// Same as the previous soldier branch, but the impact comes 0.3 s after the attack starts
		// and "hit" is held for 0.4 s. The total before the retreat is still 1.6 s.
		case 12:
		{
			string axeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = UnityEngine.Object.Instantiate(Resources.Load(axeSoldierPath)) as GameObject;
			axeSoldier.transform.SetParent(hitPoint, false);
			axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			axeSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x6 = Random.Range(-0.3f, -0.2f);
			float y6 = 0f;
			axeSoldier.transform.localPosition = new Vector3(-7f, y6, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(x6, y6, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(-7f, y6, -0.01f), 0.8f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
			break;
		}
		// Same timing as the first soldier branch (0.4 s to impact, 0.3 s hold), with a blade
		// sound and a stop point 0.2 to 0.4 units left of the hit point.
		case 13:
		{
			string spearSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = UnityEngine.Object.Instantiate(Resources.Load(spearSoldierPath)) as GameObject;
			spearSoldier.transform.SetParent(hitPoint, false);
			spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			spearSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x7 = Random.Range(-0.4f, -0.2f);
			float y7 = 0f;
			spearSoldier.transform.localPosition = new Vector3(-7f, y7, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(x7, y7, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(-7f, y7, -0.01f), 0.8f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
			break;
		}
		// Same timing as the previous branch, with a stop point 0.2 to 0.35 units left of the hit
		// point.
		case 14:
		{
			string daggerSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = UnityEngine.Object.Instantiate(Resources.Load(daggerSoldierPath)) as GameObject;
			daggerSoldier.transform.SetParent(hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			daggerSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x8 = Random.Range(-0.35f, -0.2f);
			float y8 = 0f;
			daggerSoldier.transform.localPosition = new Vector3(-7f, y8, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(x8, y8, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(-7f, y8, -0.01f), 0.8f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
			break;
		}
		// Same timing as the axe branch (0.3 s to impact, 0.4 s hold), but the soldier stops
		// farther out, 0.6 to 0.75 units left, to suit a longer reach.
		case 15:
		{
			string halberdSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = UnityEngine.Object.Instantiate(Resources.Load(halberdSoldierPath)) as GameObject;
			halberdSoldier.transform.SetParent(hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			halberdSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x9 = Random.Range(-0.75f, -0.6f);
			float y9 = 0f;
			halberdSoldier.transform.localPosition = new Vector3(-7f, y9, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(x9, y9, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(-7f, y9, -0.01f), 0.8f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
			break;
		}
		// Same timing as the axe branch, with a stop point 0.25 to 0.45 units left of the hit
		// point.
		case 16:
		{
			string swordSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = UnityEngine.Object.Instantiate(Resources.Load(swordSoldierPath)) as GameObject;
			swordSoldier.transform.SetParent(hitPoint, false);
			swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			swordSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x10 = Random.Range(-0.45f, -0.25f);
			float y10 = 0f;
			swordSoldier.transform.localPosition = new Vector3(-7f, y10, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(x10, y10, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(-7f, y10, -0.01f), 0.8f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
			break;
		}
		// Larger soldier: scale 0.75 and 0.1 lower. Both the wait to impact and the hit hold are
		// 0.4 s, so the steps before the retreat take 1.7 s.
		case 17:
		{
			string titanSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = UnityEngine.Object.Instantiate(Resources.Load(titanSoldierPath)) as GameObject;
			titanSoldier.transform.SetParent(hitPoint, false);
			titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
			titanSoldier.GetComponent<SwapColor>().Show(factionColorCode);
			float x11 = Random.Range(-0.6f, -0.5f);
			float y11 = -0.1f;
			titanSoldier.transform.localPosition = new Vector3(-7f, y11, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(x11, y11, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			base.StartCoroutine(this.HitEffect(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(-7f, y11, -0.01f), 0.8f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
			break;
		}
		case 19:
		{
			// Ramming ship, built from a full fight-unit prefab chosen by Mold and mirrored by the
			// -1 x scale. SetTroop on its own IFightUnit tints it with the enemy's faction. It
			// closes from x = -10 to a point 0.8 to 1 unit left of the hit point in 0.8 s.
			string ramShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = UnityEngine.Object.Instantiate(Resources.Load(ramShipPath)) as GameObject;
			ramShip.transform.SetParent(hitPoint, false);
			ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float x12 = Random.Range(-1f, -0.8f);
			float y12 = 0.16f;
			ramShip.transform.localPosition = new Vector3(-10f, y12, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// The ship's first child must have a child named "lastFire"; every Animator under it
			// switches to "lastFireBig" while the ship charges.
			Animator[] components = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			for (int search = 0; search < components.Length; search++)
			{
				components[search].Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(x12, y12, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			// Ships use the larger blast instead of the small impact burst.
			base.StartCoroutine(this.HitEffectBig(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship backs off only to x = -6, keeping its mirrored scale, and is removed as
			// that 0.6 s move ends.
			ramShip.transform.MoveToLocal(new Vector3(-6f, y12, -0.01f), 0.6f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
			break;
		}
		// Same sequence as the ram ship, with a drill effect. It stops 1 to 1.2 units left of the
		// hit point, and the impact comes 0.2 s after the effect instead of 0.1 s.
		case 20:
		{
			string drillShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = UnityEngine.Object.Instantiate(Resources.Load(drillShipPath)) as GameObject;
			drillShip.transform.SetParent(hitPoint, false);
			drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float x13 = Random.Range(-1.2f, -1f);
			float y13 = 0.16f;
			drillShip.transform.localPosition = new Vector3(-10f, y13, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] components2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			for (int search2 = 0; search2 < components2.Length; search2++)
			{
				components2[search2].Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(x13, y13, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.2f);
			base.StartCoroutine(this.HitEffectBig(hitPoint));
			this.commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if (!dead)
			{
				this.commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(-6f, y13, -0.01f), 0.6f, EasingEquations.Linear);
			base.StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
			break;
		}
		}
		// Runs only after the chosen branch's waits, so the destruction follows the last hit. The
		// death coroutines are started without being awaited, which means EnemyHit returns before
		// the death visuals and the deactivation finish.
		if (dead)
		{
			// The large blast goes on the same hit point that took the final blow.
			GameObject blust = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			this.commonAnim.Play("dead");
			// The breakPart animators were disabled in Awake; enabling them here lets "hurt" play
			// only on death.
			for (int j = 0; j < this.breakPart.Length; j++)
			{
				this.breakPart[j].enabled = true;
				this.breakPart[j].Play("hurt");
			}
			base.StartCoroutine(this.DeadEffect());
			base.StartCoroutine(this.DeadBlust());
			// Stopping lastFire means later calls to Play on these animators from Move, Stand or
			// EnemyHit have no visible effect until they are enabled again.
			for (int k = 0; k < this.lastFire.Length; k++)
			{
				this.lastFire[k].enabled = false;
			}
			base.StartCoroutine(this.ActiveFalse());
		}
		yield break;
	}

	/// <summary>
	/// Hides the unit after 1.5 s. DeadEffect spawns its last burst at 1.25 s and DeadBlust at 1.2
	/// s, so all of their bursts are created before the object is deactivated.
	/// </summary>
	private IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		base.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Stores the troop and tints the body sprite with the faction code, unclamped. body must carry
	/// a SwapColor component. The ram and drill branches call this on the ships they spawn.
	/// </summary>
	public void SetTroop(Troop t)
	{
		this.troop = t;
		this.body.GetComponent<SwapColor>().Show(this.troop.Faction);
	}

	public int SoldierNum()
	{
		return 1;
	}

	/// <summary>
	/// Small impact burst on the given hit point, jittered by up to 0.1 units on each axis.
	/// Yielding on SelfDestroy makes this coroutine end only when the 0.7 s removal does.
	/// </summary>
	private IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject hitEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		hitEffect.transform.SetParent(hitPoint, false);
		hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float randomX = Random.Range(-0.1f, 0.1f);
		float randomY = Random.Range(-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(randomX, randomY, 0f);
		hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return base.StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
		yield break;
	}

	/// <summary>
	/// Same as HitEffect, but with the larger blast prefab and sound; used for ship impacts.
	/// </summary>
	private IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject hit = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		hit.transform.SetParent(hitPoint, false);
		hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float randomX = Random.Range(-0.1f, 0.1f);
		float randomY = Random.Range(-0.1f, 0.1f);
		hit.transform.localPosition = new Vector3(randomX, randomY, 0f);
		hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return base.StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
		yield break;
	}

	/// <summary>
	/// Five small bursts 0.25 s apart, at 0.25, 0.5, 0.75, 1.0 and 1.25 s, each on a freshly chosen
	/// random hit point.
	/// </summary>
	private IEnumerator DeadEffect()
	{
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.25f);
			base.StartCoroutine(this.HitEffect(this.hitPoints[Random.Range(0, this.hitPoints.Length)]));
		}
		yield break;
	}

	/// <summary>
	/// Three large blasts 0.4 s apart, at 0.4, 0.8 and 1.2 s, on random hit points. Removal is
	/// started without waiting, so the spacing between blasts stays fixed.
	/// </summary>
	private IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = this.hitPoints[Random.Range(0, this.hitPoints.Length)];
			GameObject hitEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			hitEffect.transform.SetParent(hitPoint, false);
			hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float randomX = Random.Range(-0.1f, 0.1f);
			float randomY = Random.Range(-0.1f, 0.1f);
			hitEffect.transform.localPosition = new Vector3(randomX, randomY, 0f);
			hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			base.StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
		}
		yield break;
	}

	/// <summary>
	/// Move starts the unit 5 units along local +x from standPoint.
	/// </summary>
	private Vector3 beginPoint = new Vector3(5f, 0f, 0f);

	private Vector3 standPoint = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Every spawned effect is parented to one of these points; at least one is required.
	/// </summary>
	public Transform[] hitPoints;

	/// <summary>
	/// Damage animators that stay disabled until the unit dies.
	/// </summary>
	public Animator[] breakPart;

	/// <summary>
	/// Idle animators that Move, Stand and EnemyHit restart on "lastFire"; they are disabled on
	/// death.
	/// </summary>
	public Animator[] lastFire;

	/// <summary>
	/// Main animator, using the states "normal", "hit" and "dead".
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Set by SetTroop; this class reads it only there.
	/// </summary>
	private Troop troop;

	public SpriteRenderer body;
}
