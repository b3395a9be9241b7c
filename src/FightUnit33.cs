/*
 * Animates one ship-type unit in the battle scene: its entrance, standing, firing its two weapon
 * groups, and its reaction when an enemy weapon hits it. Each public coroutine first replays the
 * lastFire animators. It then loads effect prefabs from Resources, parents them to marker
 * transforms assigned in the inspector, and paces them with WaitForSeconds. EnemyHit picks one
 * marker, using a shield marker when shield is true, and plays the incoming effect chosen by the
 * enemy weapon id. When dead is set, EnemyHit also starts the death sequence, which ends with
 * ActiveFalse hiding the object, and SetTroop supplies the faction colour used to tint body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightUnit33 : MonoBehaviour, IFightUnit
{
	//視錯專用,戰鬥中船後方的的炮管
	public Transform[] weapon1Points;
	/// <summary>
	/// Mount points for Attack case 1. Each entry gets a muzzle-smoke effect and a shell, so the
	/// number of entries sets how many shells fire, 0.1 s apart.
	/// </summary>
	public Transform[] weapon2Points;

	//受傷特效
	public Transform[] hitPoints;
    /// <summary>
    /// Markers used instead of hitPoints when EnemyHit is called with shield true, so they must be
    /// non-empty in that case, because Random.Range(0, 0) returns 0.
    /// </summary>
    public Transform[] fieldPoints;

    /// <summary>
    /// Disabled in Awake and enabled only in EnemyHit's dead branch, where each one plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Every public coroutine replays "lastFire" on each of these, and the dead branch disables
    /// them.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Main body animator, switched between "normal", "hit" and "dead" by EnemyHit.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Set by SetTroop. Only its Faction is read, to tint body.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Recoloured through its SwapColor component with the troop faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;

	// Use this for initialization
	void Awake ()
    {
        //breakpart的死亡動畫再外面
        for (int i = 0; i < breakPart.Length; i++)
        {
            // Kept off so the pieces hold still until the dead branch of EnemyHit enables them.
            breakPart[i].enabled = false;
        }

        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].enabled = true;
        }

        commonAnim.enabled = true;
        // Starts the body in the idle state that EnemyHit returns to after each survived hit.
        commonAnim.Play("normal");
	}

    /// <summary>
    /// Where Move's slide begins, 5 units along local x from standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5.0f, 0.0f, 0.0f);
    /// <summary>
    /// Resting position that both Move and Stand leave the unit at.
    /// </summary>
    Vector3 standPoint = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Entrance animation that snaps the unit to beginPoint and slides it to standPoint. The
    /// one-second wait matches the 1.0 passed to MoveToLocal, so a caller yielding on Move resumes
    /// when the slide has had its full time.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1.0f, EasingEquations.Linear);
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Places the unit at standPoint with no slide. yield return 0 lets one frame pass, so callers
    /// can yield on it the same way they yield on Move.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Plays this unit's own firing effects: weaponOrder 0 fires from weapon1Points and 1 fires
    /// from weapon2Points. Any other value only replays lastFire and then ends at once. With three
    /// weapon1Points, case 0 lasts 3 × 0.01 + 1.0 = 1.03 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

		switch (weaponOrder)
		{
			//光矛
			case 0:
				for (int i = 0; i < weapon1Points.Length; i++)
				{
					// One beam-launch effect per point. SetParent with false keeps its local
					// values, so it sits at the point's local origin.
					var spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
					spear.transform.SetParent(weapon1Points[i], false);
					spear.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
					spear.GetComponent<Animator>().Play("launch");

                    // The 0.01 s wait staggers each launch and its sound. The effect is handed to
                    // SelfDestroy with 1.0 only after this wait.
                    yield return new WaitForSeconds(0.01f);
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(FightController.SelfDestroy(spear, 1.0f));
				}
                // Tail wait so the caller resumes after the last beam's 1.0 delay has passed.
                yield return new WaitForSeconds(1.0f);
                break;
			//炮
			case 1:
				for (int i = 0; i < weapon2Points.Length; i++)
				{
					// Muzzle smoke for this mount, handed to SelfDestroy with a 0.5 delay.
					var fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
					fog.transform.SetParent(weapon2Points[i], false);
					fog.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
					// The smoke's Animator sits on a child, which is why GetComponentInChildren is
					// used instead of GetComponent.
					var foganim = fog.GetComponentInChildren<Animator>();
					foganim.Play("fog");
					StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

					var shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
					shell.transform.SetParent(weapon2Points[i], false);
					shell.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
					// The shell starts 0.5 out along local -x and travels to -10 over one second,
					// away from the ship.
					shell.transform.localPosition = new Vector3(-0.5f, 0.0f, 0.0f);
					shell.transform.MoveToLocal(new Vector3(-10.0f, 0.0f, 0.0f), 1.0f, EasingEquations.Linear);
					SoundController.Instance.PlaySound("Effect/Fight/cannon");
					StartCoroutine(FightController.SelfDestroy(shell, 1.0f));

					// Wait of 0.1 s between mounts. For example, two weapon2Points give 2 × 0.1 +
					// 0.3 = 0.5 s in total.
					yield return new WaitForSeconds(0.1f);
				}
                yield return new WaitForSeconds(0.3f);
                break;
		}

    }

	//被x特效
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
        // Shows how an incoming attack looks on this unit, with the effect chosen by
        // enemyWeapon.id. Ids with no case below show no incoming effect but still reach the dead
        // check. Projectile and beam cases always return the body to "normal". Melee and ramming
        // cases leave "hit" showing when dead is true, so the dead branch can switch straight to
        // "dead".
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

		// Random.Range with int bounds excludes the maximum, so any index from 0 to Length-1 can
		// be picked. hitPoints must not be empty.
		Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
		int faction = enemy.Faction;
		// Factions above 16 fall back to 0 before they reach SwapColor.Show for melee soldiers.
		// For example, 20 becomes 0, while 16 stays 16.
		if (faction > 16)
		{
			faction = 0;
		}
        // A shielded hit is redrawn on a field marker, replacing the pick from hitPoints.
        if (shield)
        {
            hitPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
        }

		switch (enemyWeapon.id)
		{
			// Beam hit: the spark and the beam effect start together, then the body shows "hit"
			// from 0.1 s to 0.4 s.
			case 1:
				var spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
				spear.transform.SetParent(hitPoint, false);
				spear.transform.localScale = new Vector3(1.0f, 0.5f, 1.0f);
				spear.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // Handed to SelfDestroy only after the 0.1 s wait, so the beam's 1.0 delay is
                // counted from there.
                StartCoroutine(FightController.SelfDestroy(spear, 1.0f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Incoming shell that starts 10 units out on local -x at a random height within ±0.1.
            // It flies in 0.5 s to a random stop between -0.7 and -0.5, and is destroyed as the
            // spark starts. The negative x scale mirrors the same shell prefab that Attack fires
            // the other way.
            case 6:
				var cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				cannon.transform.SetParent(hitPoint, false);
				cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				var pos1 = UnityEngine.Random.Range(-0.7f, -0.5f);
				var pos2 = UnityEngine.Random.Range(-0.1f, 0.1f);
				cannon.transform.localPosition = new Vector3(-10.0f, pos2, 0.0f);
				cannon.transform.MoveToLocal(new Vector3(pos1, pos2, 0.0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);

                // With a shield, the field effect plays for 0.5 s and the body never shows "hit".
                // Without one, the body shows "hit" for 0.3 s.
                if (shield)
                {
                    var effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    effect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(effect, 0.5f));

                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }

				commonAnim.Play("normal");
				break;
            // Same flight and shield branch as case 6. The missile plays its own "fly" animation
            // and stops closer, between -0.2 and 0.
            case 7:
				var missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				missle.transform.SetParent(hitPoint, false);
				missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				var ranposx2 = UnityEngine.Random.Range(-0.2f, 0.0f);
				var ranposy2 = UnityEngine.Random.Range(-0.1f, 0.1f);
				missle.transform.localPosition = new Vector3(-10.0f, ranposy2, 0.0f);
				missle.GetComponent<Animator>().Play("fly");
				missle.transform.MoveToLocal(new Vector3(ranposx2, ranposy2, 0.0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                if (shield)
                {
                    var effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    effect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(effect, 0.5f));

                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }

                commonAnim.Play("normal");
                break;
            // Same flight, stop range and shield branch as case 6, using the fort shell prefab.
            case 8:
				var fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				fort.transform.SetParent(hitPoint, false);
				fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				var pos3 = UnityEngine.Random.Range(-0.7f, -0.5f);
				var pos4 = UnityEngine.Random.Range(-0.1f, 0.1f);
				fort.transform.localPosition = new Vector3(-10.0f, pos4, 0.0f);
				fort.transform.MoveToLocal(new Vector3(pos3, pos4, 0.0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                if (shield)
                {
                    var effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    effect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(effect, 0.5f));

                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }

				commonAnim.Play("normal");
                break;
            // Same flight, stop range and shield branch as case 6, using the railgun shell prefab.
            case 9:
				var rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				rail.transform.SetParent(hitPoint, false);
				rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				var ranx2 = UnityEngine.Random.Range(-0.7f, -0.5f);
				var ran2 = UnityEngine.Random.Range(-0.1f, 0.1f);
				rail.transform.localPosition = new Vector3(-10.0f, ran2, 0.0f);
				rail.transform.MoveToLocal(new Vector3(ranx2, ran2, 0.0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                if (shield)
                {
                    var effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    effect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(effect, 0.5f));

                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }

                commonAnim.Play("normal");
                break;
            // Same timing as case 1: the spark starts at once and the body shows "hit" from 0.1 s
            // to 0.4 s.
            case 10:
				var wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
				wave.transform.SetParent(hitPoint, false);
				wave.transform.localScale = new Vector3(1.0f, 0.5f, 1.0f);
				wave.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1.0f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Melee assault. A soldier prefab chosen by the enemy unit's Mold is tinted by
            // faction, runs in from x = -7 to a random stop in 0.8 s, attacks, then runs back. The
            // wait before the retreat is 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s, and EnemyHit does not wait
            // for the 0.8 s retreat itself.
            case 11:
				var bladeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				bladeSoldier.transform.SetParent(hitPoint, false);
				bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				bladeSoldier.GetComponent<SwapColor>().Show(faction);
				var bsrpos21 = UnityEngine.Random.Range(-0.3f, -0.2f);
				var bsrpos22 = 0.0f;
				bladeSoldier.transform.localPosition = new Vector3(-7.0f, bsrpos22, -0.01f);
				// The soldier's Animator is on its first child. It plays "assault" while moving
				// and "attack" once stopped.
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal(new Vector3(bsrpos21, bsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
				yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, "hit" is left playing so the dead branch below replaces it with
                // "dead".
                if (!dead)
                {
					commonAnim.Play("normal");
				}

				yield return new WaitForSeconds(0.1f);
				// A positive x scale turns the soldier around for the run back to -7.
				bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal(new Vector3(-7.0f, bsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                // The delay handed to SelfDestroy equals the 0.8 s retreat time.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same sequence as case 11 with a different attack sound. The spark comes 0.3 s after
            // the attack and "hit" lasts 0.4 s, so the total before the retreat is still 0.8 + 0.3
            // + 0.4 + 0.1 = 1.6 s.
            case 12:
				var axeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				axeSoldier.transform.SetParent(hitPoint, false);
				axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				axeSoldier.GetComponent<SwapColor>().Show(faction);
				var asrpos21 = UnityEngine.Random.Range(-0.3f, -0.2f);
				var asrpos22 = 0.0f;
				axeSoldier.transform.localPosition = new Vector3(-7.0f, asrpos22, -0.01f);
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal(new Vector3(asrpos21, asrpos22, -0.01f), 0.8f, EasingEquations.Linear);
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
				axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal(new Vector3(-7.0f, asrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same timing as case 11, with a stop drawn between -0.4 and -0.2.
            case 13:
				var spearSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				spearSoldier.transform.SetParent(hitPoint, false);
				spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				spearSoldier.GetComponent<SwapColor>().Show(faction);
				var ssrpos21 = UnityEngine.Random.Range(-0.4f, -0.2f);
				var ssrpos22 = 0.0f;
				spearSoldier.transform.localPosition = new Vector3(-7.0f, ssrpos22, -0.01f);
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal(new Vector3(ssrpos21, ssrpos22, -0.01f), 0.8f, EasingEquations.Linear);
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
				spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal(new Vector3(-7.0f, ssrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
			//短刀
            case 14:
				// Same timing as case 11 (0.8 + 0.4 + 0.3 + 0.1 s), stopping between -0.35 and
				// -0.2.
				var daggerSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				daggerSoldier.transform.SetParent(hitPoint, false);
				daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				daggerSoldier.GetComponent<SwapColor>().Show(faction);
				var dsrpos21 = UnityEngine.Random.Range(-0.35f, -0.2f);
				var dsrpos22 = 0.0f;
                daggerSoldier.transform.localPosition = new Vector3(-7.0f, dsrpos22, -0.01f);
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal(new Vector3(dsrpos21, dsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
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
				daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal(new Vector3(-7.0f, dsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Timing as in case 12, with the stop drawn further out, between -0.75 and -0.6.
            case 15:
				var halberdSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				halberdSoldier.transform.SetParent(hitPoint, false);
				halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				halberdSoldier.GetComponent<SwapColor>().Show(faction);
				var hsrpos21 = UnityEngine.Random.Range(-0.75f, -0.6f);
				var hsrpos22 = 0.0f;
				halberdSoldier.transform.localPosition = new Vector3(-7.0f, hsrpos22, -0.01f);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal(new Vector3(hsrpos21, hsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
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
				halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal(new Vector3(-7.0f, hsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Timing as in case 12, stopping between -0.45 and -0.25.
            case 16:
				var swordSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				swordSoldier.transform.SetParent(hitPoint, false);
				swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				swordSoldier.GetComponent<SwapColor>().Show(faction);
				var ssrpos212 = UnityEngine.Random.Range(-0.45f, -0.25f);
				var ssrpos222 = 0.0f;
				swordSoldier.transform.localPosition = new Vector3(-7.0f, ssrpos222, -0.01f);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal(new Vector3(ssrpos212, ssrpos222, -0.01f), 0.8f, EasingEquations.Linear);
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
				swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal(new Vector3(-7.0f, ssrpos222, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger soldier at 0.75 scale, placed 0.1 lower. Its wait before the retreat is 0.8 +
            // 0.4 + 0.4 + 0.1 = 1.7 s.
            case 17:
				var titanSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				titanSoldier.transform.SetParent(hitPoint, false);
				titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1.0f);
				titanSoldier.GetComponent<SwapColor>().Show(faction);
				var tsrpos21 = UnityEngine.Random.Range(-0.6f, -0.5f);
				var tsrpos22 = -0.1f;
				titanSoldier.transform.localPosition = new Vector3(-7.0f, tsrpos22, -0.01f);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal(new Vector3(tsrpos21, tsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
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
				// Positive 0.75 turns it around while keeping the larger size.
				titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal(new Vector3(-7.0f, tsrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming. Spawns a full fight unit of the enemy's Mold and passes it the enemy troop
            // through IFightUnit.SetTroop, which tints it. It is then mirrored with x scale -1.
            // Its first child must contain a "lastFire" node and a "weapon1" node with at least
            // one child, because the Find and GetChild results are used directly.
            case 19:
				var ramShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
				ramShip.transform.SetParent(hitPoint, false);
				ramShip.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
				var ramrpos21 = UnityEngine.Random.Range(-1.0f, -0.8f);
				var ramrpos22 = 0.16f;
				ramShip.transform.localPosition = new Vector3(-10.0f, ramrpos22, -0.01f);
				ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
				// Every Animator under the spawned unit's lastFire node plays the larger trail
				// during the charge.
				foreach(var lastfire in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
				{
					lastfire.Play("lastFireBig");
				}
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				ramShip.transform.MoveToLocal(new Vector3(ramrpos21, ramrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
				// The ram effect is parented under the spawned unit's weapon1 node, so it travels
				// with the ship.
				var ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
				ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the large burst instead of the small spark.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
					commonAnim.Play("normal");
				}

                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				// Backs off only to -6, not all the way to -10, over the same 0.6 s handed to
				// SelfDestroy.
				ramShip.transform.MoveToLocal(new Vector3(-6.0f, ramrpos22, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as case 19, but with the drill effect, a stop between -1.2 and -1.0, and a 0.2
            // s wait before impact instead of 0.1.
            case 20:
				var drillShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
				drillShip.transform.SetParent(hitPoint, false);
				drillShip.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
				var drillrpos21 = UnityEngine.Random.Range(-1.2f, -1.0f);
				var drillrpos22 = 0.16f;
				drillShip.transform.localPosition = new Vector3(-10.0f, drillrpos22, -0.01f);
				drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
				foreach (var lastfire in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
				{
					lastfire.Play("lastFireBig");
				}
                SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal(new Vector3(drillrpos21, drillrpos22, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
				var drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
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
				drillShip.transform.MoveToLocal(new Vector3(-6.0f, drillrpos22, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

		// Runs after whichever case played, including ids with no case, so the death sequence
		// always follows the hit.
		if (dead)
		{
			// Large explosion at the same marker chosen for the incoming attack.
			var blustL = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustL.transform.SetParent(hitPoint, false);
            blustL.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
            blustL.transform.GetChild(0).GetComponent<Animator>().Play("blust");

			commonAnim.Play("dead");
            // Break parts have been disabled since Awake, and are enabled here so "hurt" can play.
            for(int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // Runs alongside the other coroutines. DeadEffect adds five sparks 0.25 s apart (the
            // last at 1.25 s) and DeadBlust adds three bursts 0.4 s apart (the last at 1.2 s),
            // both before ActiveFalse hides the object at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            // Trail animators are switched off so they stop on the wreck.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // EnemyHit returns without waiting for the hide, so the caller resumes as soon as
            // these coroutines start.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 s after the death sequence starts. SetActive(false) also stops coroutines
    /// still running on this MonoBehaviour.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Also called by EnemyHit cases 19 and 20 on the ships they spawn. body must carry a SwapColor
	/// component, and it receives the faction as given, with no fallback to 0.
	/// </summary>
	public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

	/// <summary>
	/// Counts this unit as a single soldier for IFightUnit.
	/// </summary>
	public int SoldierNum()
	{
		return 1;
	}

	//命中火花
	IEnumerator HitEffect(Transform hitPoint)
	{
		// Places the spark at a random offset within ±0.1 on x and y around the marker. The
		// coroutine ends only when SelfDestroy with 0.7 finishes, because it yields on it.
		var bud = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		bud.transform.SetParent(hitPoint, false);
		bud.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
		var posx = UnityEngine.Random.Range(-0.1f, 0.1f);
		var posy = UnityEngine.Random.Range(-0.1f, 0.1f);
		bud.transform.localPosition = new Vector3(posx, posy, 0.0f);
		bud.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(bud, 0.7f));
	}

	//命中爆炸
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		// Same placement and timing as HitEffect, using the blustS prefab and its "blust"
		// animation.
		var bud = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		bud.transform.SetParent(hitPoint, false);
		bud.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
		var posx = UnityEngine.Random.Range(-0.1f, 0.1f);
		var posy = UnityEngine.Random.Range(-0.1f, 0.1f);
		bud.transform.localPosition = new Vector3(posx, posy, 0.0f);
		bud.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(bud, 0.7f));
	}

    //死亡火花
    IEnumerator DeadEffect()
    {
        // The wait comes before each spark, so the first one appears at 0.25 s. Each spark draws
        // its own random hitPoints entry.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    //死亡爆炸
    IEnumerator DeadBlust()
    {
        // Builds each burst here instead of calling HitEffectBig, so the loop does not wait on
        // their lifetimes and the 0.4 s waits alone set the pace.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            var hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            var bluts = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bluts.transform.SetParent(hitPoint, false);
            bluts.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
            var posx = UnityEngine.Random.Range(-0.1f, 0.1f);
            var posy = UnityEngine.Random.Range(-0.1f, 0.1f);
            bluts.transform.localPosition = new Vector3(posx, posy, 0.0f);
            bluts.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(bluts, 0.7f));
        }
    }
}
