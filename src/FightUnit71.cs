/*
 * Plays the battle visuals for a single-soldier fight unit: a slide-in entry, an idle reset, and a
 * hit reaction for each attacking weapon that spawns the attacker's projectile, close-combat
 * soldier or ramming ship at one of this unit's hit points. Callers drive it through the
 * IFightUnit coroutines. EnemyHit chooses its sequence by the attacking weapon's id and, when the
 * hit is lethal, follows it with explosions, the break-part animation and deactivation after 1.5
 * s. The lastFire animators are replayed at the start of Move, Stand and EnemyHit and are disabled
 * on death. The breakPart animators stay disabled from Awake until death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Attack plays nothing and SoldierNum is a constant 1, so the work of this behaviour lies in
/// reacting to incoming hits.
/// </summary>
public class FightUnit71 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Anchors for effects, picked with the integer Random.Range(0, hitPoints.Length). Its upper
	/// bound is exclusive, so any index it returns is valid, but the array must hold at least one
	/// entry.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Damage animators that Awake disables; only the death branch of EnemyHit enables them and
	/// plays "hurt".
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Animators playing the "lastFire" state: enabled in Awake, restarted by Move, Stand and
	/// EnemyHit, and disabled on death.
	/// </summary>
	public Animator[] lastFire;
	/// <summary>
	/// Body animator switched between the "hit", "normal" and "dead" states.
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Stored by SetTroop and used here only to recolor the body.
	/// </summary>
	Troop troop;
	public SpriteRenderer body;
	/// <summary>
	/// Start offset for Move, five units along x from standPoint at the local origin.
	/// </summary>
	Vector3 beginPoint = new Vector3(5, 0, 0);
	Vector3 standPoint = new Vector3(0, 0, 0);


	/// <summary>
	/// Sets the animator enable states before any coroutine runs, so the damage parts stay still
	/// until EnemyHit reports a death.
	/// </summary>
	void Awake()
	{
		for(int i = 0; i < breakPart.Length; i ++)
		{
			breakPart[i].enabled = false;
		}


		for(int i = 0; i < lastFire.Length; i ++)
		{
			lastFire[i].enabled = true;
		}
		commonAnim.enabled = true;
	}
	/// <summary>
	/// Snaps to beginPoint, then tweens linearly to standPoint with a duration of 1. The 1 s wait
	/// equals that duration, so a caller yielding on Move resumes after 1 s.
	/// </summary>
	public IEnumerator Move()
	{

		for(int i = 0; i < lastFire.Length; i ++)
		{
			lastFire[i].Play("lastFire");
		}

		this.transform.localPosition = beginPoint;	
		this.transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);	
		yield return new WaitForSeconds(1f);
	}
	/// <summary>
	/// Places the unit at standPoint with no tween; yield return 0 hands control back after a
	/// single frame.
	/// </summary>
	public IEnumerator Stand()
	{

		for(int i = 0; i < lastFire.Length; i ++)
		{
			lastFire[i].Play("lastFire");
		}

		this.transform.localPosition = standPoint;	
		yield return 0;
	}
	
	/// <summary>
	/// Plays no attack animation: it yields once, so a caller waiting on it resumes on the next
	/// frame.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{		
		yield return 0;
	}
	
	
	
	
	//受击效果
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		// Runs the full reaction to one incoming attack. It restarts the flames, picks a hit
		// point, plays the weapon-specific sequence while yielding on its timings, and then runs
		// the death effects if dead is true.
		for(int i = 0; i < lastFire.Length; i ++)
		{
			lastFire[i].Play("lastFire");
		}


		// One hit point is chosen per call. The projectile, soldier or ship, the hit effects and,
		// on death, the explosion are all parented to it.
		Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
		int faction = enemy.Faction;
		// Faction values above 16 fall back to 0 before SwapColor tints the attacker's soldiers.
		// For example, faction 20 is shown as 0, while faction 16 is kept.
		if(faction > 16)
		{
			faction = 0;
		}
		
		// Weapon ids fall into four groups. Ids 1 and 10 are instant hit sprites, 6 to 9 are
		// projectiles flown in from the left, 11 to 17 are soldiers that charge and retreat, and
		// 19 and 20 are ships that ram. Any other id, 18 included, plays nothing and reaches the
		// death check at once.
		switch(enemyWeapon.id)
		{
		case 1:
			GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
			// SetParent with false keeps local values, so the beam sits at the hit point's origin
			// with half height from the scale below.
			spear.transform.SetParent(hitPoint, false);
			spear.transform.localScale = new Vector3(1, 0.5f, 1);
			spear.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			// HitEffect runs alongside this coroutine. After the 0.1 s pause the beam is handed to
			// SelfDestroy with 1. In this group "normal" is played even for a dead unit, and the
			// death branch then switches the body to "dead".
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(spear, 1));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;

			
		case 6:
			GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");

			cannon.transform.SetParent(hitPoint, false);
			// Negative x scale mirrors the shell horizontally at half size.
			cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			
			
			
			// The shell starts 10 units left at a random height within ±0.1 and flies in 0.5 s to
			// an x between -0.7 and -0.5 at that same height. For example, with a y of 0.05 it
			// travels from (-10, 0.05) to about (-0.6, 0.05).
			float xCannon = Random.Range(-0.7f, -0.5f);
			float ranYCannon = Random.Range(-0.1f, 0.1f);
			cannon.transform.localPosition = new Vector3(-10, ranYCannon, 0);
			
			cannon.transform.MoveToLocal(new Vector3(xCannon, ranYCannon, 0), 0.5f, EasingEquations.Linear);
			// The wait matches the 0.5 s flight, so the hit effect appears on arrival. The shell
			// is then destroyed immediately instead of being passed to SelfDestroy.
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			
			Destroy(cannon);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		case 7:
			GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint, false);
			missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			
			// Missiles stop closer to the hit point, between -0.2 and 0, than the shells of ids 6,
			// 8 and 9.
			float xm = Random.Range(-0.2f, 0f);
			float ranYm = Random.Range(-0.1f, 0.1f);
			
			
			missle.transform.localPosition = new Vector3(-10, ranYm, 0);
			missle.GetComponent<Animator>().Play("fly");
			
			missle.transform.MoveToLocal(new Vector3(xm, ranYm, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			
			Destroy(missle);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		case 8:
			// Same flight, timing and cleanup as id 6, using the fortShell prefab.
			GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");

			fort.transform.SetParent(hitPoint, false);
			fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			float x1 = Random.Range(-0.7f, -0.5f);
			float ranY1 = Random.Range(-0.1f, 0.1f);
			fort.transform.localPosition = new Vector3(-10, ranY1, 0);
			fort.transform.MoveToLocal(new Vector3(x1, ranY1, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			Destroy(fort);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		case 9:
			// Same flight, timing and cleanup as id 6, using the railgunShell prefab.
			GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");

			rail.transform.SetParent(hitPoint, false);
			rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			float x2 = Random.Range(-0.7f, -0.5f);
			float ranY2 = Random.Range(-0.1f, 0.1f);
			
			
			rail.transform.localPosition = new Vector3(-10, ranY2, 0);
			
			rail.transform.MoveToLocal(new Vector3(x2, ranY2, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			
			Destroy(rail);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		case 10:
			// Same timing as id 1, using the waveHit prefab and the wave sound.
			GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
			wave.transform.SetParent(hitPoint, false);
			wave.transform.localScale = new Vector3(1, 0.5f, 1);
			wave.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine(HitEffect(hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(wave, 1));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		case 11:// 刀兵
			// The soldier prefab is chosen by the attacker's Mold; for example, Mold 3 loads
			// CloseSoldiers/unit3. It is tinted with the clamped faction.
			string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = Instantiate(Resources.Load(bladePath)) as GameObject;
			bladeSoldier.transform.SetParent(hitPoint, false);
			bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			bladeSoldier.GetComponent<SwapColor>().Show(faction);
			
			float xblade = Random.Range(-0.3f, -0.2f);
			float ranYblade = 0;
			// The soldier starts 7 units left and marches in 0.8 s to a random x in [-0.3, -0.2],
			// keeping y at 0.
			bladeSoldier.transform.localPosition = new Vector3(-7, ranYblade, -0.01f);
			// The soldier's animations live on its first child, so the prefab root needs a child
			// carrying an Animator.
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(xblade, ranYblade, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			// The blow lands 0.4 s after the attack animation starts; only then do the hit effect
			// and the body's "hit" state play.
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			// A dead unit keeps the "hit" pose here until the death branch plays "dead".
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			
			
			yield return new WaitForSeconds(0.1f);
			// Setting x scale positive turns the soldier around for the walk back to x = -7. The
			// retreat is not awaited, so EnemyHit reaches the death check 1.6 s in (0.8 + 0.4 +
			// 0.3 + 0.1) while the soldier is still leaving. SelfDestroy is given the same 0.8 as
			// the walk.
			bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranYblade, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));

			break;
		case 12:// 斧兵
			// Same sequence as id 11, but the blow lands after 0.3 s and the hit pose holds 0.4 s,
			// so the total before the death check is still 1.6 s.
			string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = Instantiate(Resources.Load(axePath)) as GameObject;
			axeSoldier.transform.SetParent(hitPoint, false);
			axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			axeSoldier.GetComponent<SwapColor>().Show(faction);
			
			float xaxe = Random.Range(-0.3f, -0.2f);
			float ranYaxe = 0;
			axeSoldier.transform.localPosition = new Vector3(-7, ranYaxe, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(xaxe, ranYaxe, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			
			yield return new WaitForSeconds(0.1f);
			axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(-7, ranYaxe, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));

			break;
		case 13:// 枪兵
			// Same timing as id 11, with a wider stopping range of x in [-0.4, -0.2].
			string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = Instantiate(Resources.Load(spearPath)) as GameObject;
			spearSoldier.transform.SetParent(hitPoint, false);
			spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			spearSoldier.GetComponent<SwapColor>().Show(faction);
			
			float xSpear = Random.Range(-0.4f, -0.2f);
			float ranYSpear = 0;
			spearSoldier.transform.localPosition = new Vector3(-7, ranYSpear, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(xSpear, ranYSpear, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			yield return new WaitForSeconds(0.1f);
			spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(-7, ranYSpear, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));

			break;
		case 14:// 匕首兵
			// Same timing as id 11, stopping at x in [-0.35, -0.2].
			string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = Instantiate(Resources.Load(daggerPath)) as GameObject;
			daggerSoldier.transform.SetParent(hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			daggerSoldier.GetComponent<SwapColor>().Show(faction);
			float xDagger = Random.Range(-0.35f, -0.2f);
			float ranYDagger = 0;
			daggerSoldier.transform.localPosition = new Vector3(-7, ranYDagger, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(xDagger, ranYDagger, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			yield return new WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranYDagger, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));

			break;
		case 15:// 矛兵
			// Same timing as id 12, but the soldier stops farther out, at x in [-0.75, -0.6].
			string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = Instantiate(Resources.Load(halberdPath)) as GameObject;
			halberdSoldier.transform.SetParent(hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			halberdSoldier.GetComponent<SwapColor>().Show(faction);
			
			float xHalberd = Random.Range(-0.75f, -0.6f);
			float ranYHalberd = 0;
			halberdSoldier.transform.localPosition = new Vector3(-7, ranYHalberd, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(xHalberd, ranYHalberd, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			yield return new WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranYHalberd, -0.01f), 0.8f, EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
			break;
		case 16:// 剑兵
			// Same timing as id 12, stopping at x in [-0.45, -0.25].
			string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = Instantiate(Resources.Load(swordPath)) as GameObject;
			swordSoldier.transform.SetParent(hitPoint, false);
			swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			swordSoldier.GetComponent<SwapColor>().Show(faction);
			
			float xSword = Random.Range(-0.45f, -0.25f);
			float ranYSword = 0;
			swordSoldier.transform.localPosition = new Vector3(-7, ranYSword, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(xSword, ranYSword, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			yield return new WaitForSeconds(0.1f);
			swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(-7, ranYSword, -0.01f), 0.8f, EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));

			break;
		case 17:// 泰坦
			string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = Instantiate(Resources.Load(titanPath)) as GameObject;
			titanSoldier.transform.SetParent(hitPoint, false);
			// Drawn at 0.75 instead of 0.5 and slightly lower (y = -0.1). Its hit pose holds 0.4 s
			// after a 0.4 s blow, so it reaches the death check 1.7 s in.
			titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
			titanSoldier.GetComponent<SwapColor>().Show(faction);
			
			float xTitan = Random.Range(-0.6f, -0.5f);
			float ranYTitan = -0.1f;
			titanSoldier.transform.localPosition = new Vector3(-7, ranYTitan, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(xTitan, ranYTitan, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			yield return new WaitForSeconds(0.1f);
			// The scale turns positive at the same 0.75 size, so the figure faces away without
			// shrinking.
			titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(-7, ranYTitan, -0.01f), 0.8f, EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));

			break;
		case 19:// 冲角
			// Ram and drill attacks spawn a full fight-unit prefab for the attacker's Mold instead
			// of an effect prefab, and pass it the attacking troop through IFightUnit.SetTroop.
			string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = Instantiate(Resources.Load(ramPath)) as GameObject;
			ramShip.transform.SetParent(hitPoint, false);
			// Mirrors the ship horizontally at full size. Unlike the soldiers, it stays mirrored
			// for the whole attack.
			ramShip.transform.localScale = new Vector3(-1, 1, 1);
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			
			float xram = Random.Range(-1f, -0.8f);
			float ranYRam = 0.16f;
			ramShip.transform.localPosition = new Vector3(-10, ranYRam, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// The ship's first child must contain a "lastFire" node. Every Animator on or under
			// that node plays "lastFireBig" while the ship charges in from x = -10.
			Animator[] ramFire = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			for(int j = 0; j < ramFire.Length; j ++)
			{
				ramFire[j].Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(xram, ranYRam, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			// The ram effect is attached to the first child of the ship's weapon1 node, so it
			// moves with the ship and goes when the ship is destroyed.
			GameObject eff = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
			eff.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			// Ship impacts use HitEffectBig instead of HitEffect.
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship backs out to x = -6 without turning, in 0.6 s, and SelfDestroy gets the
			// same 0.6. EnemyHit reaches the death check 1.3 s in (0.8 + 0.1 + 0.3 + 0.1).
			ramShip.transform.MoveToLocal(new Vector3(-6, ranYRam, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
			
			break;
		case 20:// 钻头
			// Same as id 19, but with the drill effect, a stop between -1.2 and -1 and a 0.2 s
			// impact delay, giving 1.4 s before the death check.
			string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = Instantiate(Resources.Load(drillPath)) as GameObject;
			drillShip.transform.SetParent(hitPoint, false);
			drillShip.transform.localScale = new Vector3(-1, 1, 1);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			
			float drem = Random.Range(-1.2f, -1f);
			float drel = 0.16f;
			drillShip.transform.localPosition = new Vector3(-10, drel, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] dff = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			for(int j = 0; j < dff.Length; j ++)
			{
				dff[j].Play("lastFireBig");
			}
			
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(drem, drel, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			GameObject drillef = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
			drillef.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.2f); // 碰撞
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
			{
				commonAnim.Play("normal");
			}
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(-6, drel, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));

			break;
		// Unlisted ids skip every animation, so a lethal hit from them goes straight to the death
		// effects.
		default:			
			break;
		}
		// The death effects run after the weapon sequence has finished: a large explosion at the
		// same hit point, the "dead" body state, the breakPart animators enabled with "hurt", and
		// two coroutines that scatter blasts over random hit points.
		if(dead)
		{
			GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;//exposion
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnim.Play("dead");
			
			for(int i = 0; i < breakPart.Length; i ++)
			{
				breakPart[i].enabled = true;
				breakPart[i].Play("hurt");
			}
			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());
			
			
			// The flame animators are disabled so they stop updating once the unit is destroyed.
			for(int i = 0; i < lastFire.Length; i ++)
			{
				lastFire[i].enabled = false;
			}
			// ActiveFalse fires at 1.5 s, after the last DeadEffect spawn at 1.25 s and the last
			// DeadBlust spawn at 1.2 s.
			StartCoroutine(ActiveFalse());
		}
	}
	

	/// <summary>
	/// Hides the whole unit 1.5 s after death. Deactivating the GameObject also stops every
	/// coroutine still running on this behaviour.
	/// </summary>
	IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		this.gameObject.SetActive(false);
	}
	

	public void SetTroop(Troop t)
	{
		troop = t;
		
		// The body is tinted with troop.Faction as given, without the fallback to 0 above 16 that
		// EnemyHit applies to attackers.
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}
	
	public int SoldierNum()
	{
		// Constant: this unit always counts as one soldier, whatever troop is set.
		return 1;
	}
	//被击特效
	IEnumerator HitEffect(Transform hitPoint)
	{
		// Spawns a small hit sprite at a random offset within ±0.1 on x and y around the given
		// point. The coroutine then yields on SelfDestroy with 0.7, so it ends only when that
		// nested coroutine does. All callers here start it without waiting.
		GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		hitEffect.transform.SetParent(hitPoint, false);
		hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
		
		
		float x1 = Random.Range(-0.1f, 0.1f);
		float ranY1 = Random.Range(-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(x1, ranY1, 0);
		hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		
		yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
	}



	IEnumerator HitEffectBig(Transform hitPoint)
	{
		// Larger variant used for ram and drill impacts, with the blustS prefab, the "blust" state
		// and the bigBlust sound. Placement and cleanup are the same as HitEffect.
		GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		hitEffect.transform.SetParent(hitPoint, false);
		hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
		
		
		float x1 = Random.Range(-0.1f, 0.1f);
		float ranY1 = Random.Range(-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(x1, ranY1, 0);
		hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		
		yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
	}



	//死亡特效
	IEnumerator DeadEffect()
	{
		// Spawns five small hits 0.25 s apart, each at a freshly chosen hit point; the last one
		// fires 1.25 s after death.
		for(int i = 0; i < 5; i ++)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
		}
	}
	IEnumerator DeadBlust()
	{
		// Spawns three large blasts 0.4 s apart (at 0.4, 0.8 and 1.2 s). Each repeats
		// HitEffectBig's setup inline at a new random hit point, but starts SelfDestroy without
		// waiting on it.
		for(int i = 0; i < 3; i ++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
			GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			hitEffect.transform.SetParent(hitPoint, false);
			hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			
			
			float x1 = Random.Range(-0.1f, 0.1f);
			float ranY1 = Random.Range(-0.1f, 0.1f);
			hitEffect.transform.localPosition = new Vector3(x1, ranY1, 0);
			hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
		}
	}
}
