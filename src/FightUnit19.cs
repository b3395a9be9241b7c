/*
 * Drives the on-screen animations of one battle unit that implements IFightUnit: its entrance,
 * idle pose, its own volley, its reaction to each enemy weapon, and its destruction. Each public
 * coroutine first replays the lastFire animators. It then positions the unit, or spawns prefabs
 * from Resources under one of its anchor transforms, moves them with MoveToLocal and waits fixed
 * WaitForSeconds delays, so a caller yielding on it resumes when the sequence ends. commonAnim is
 * the shared state: reactions switch it between "normal", "hit" and "dead". When EnemyHit reports
 * a kill, helper coroutines scatter blasts over hitPoints and the object is deactivated 1.5
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class FightUnit19 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle anchors for weaponOrder 1. One smoke and one shell are spawned per entry, so the
    /// volley lasts 0.1 s longer for each entry.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchors where incoming hits land when there is no shield. EnemyHit, DeadEffect and DeadBlust
    /// pick one with the int Random.Range(0, Length), which excludes Length, so every index is
    /// reachable and the array must not be empty.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors used instead of hitPoints when EnemyHit is called with shield true; the array must
    /// be non-empty in that case.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Kept disabled from Awake until the unit dies; then each one is enabled and sent to its
    /// "hurt" state.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Replayed at the start of every public coroutine and disabled in the death branch of
    /// EnemyHit.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator that EnemyHit switches between "normal", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Local position that Move starts from, 5 units along x from standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5.0f, 0.0f, 0.0f);
    /// <summary>
    /// Resting local position: Move ends here and Stand snaps here.
    /// </summary>
    Vector3 standPoint = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Troop given to SetTroop, whose Faction picks the body colours.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component receives the troop's Faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;
    
    /// <summary>
    /// Puts the animators in their starting state before any coroutine runs: damage parts frozen,
    /// trails running, body on "normal". Unity calls Awake when the object is instantiated, so
    /// every copy of this prefab starts the same way.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            // Disabled so the damage animations stay still until the death branch of EnemyHit
            // enables them.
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
    /// Entrance: the unit snaps to beginPoint and is sent to standPoint with a 1.0 s duration. The
    /// coroutine then waits the same 1.0 s, so the caller resumes after the move's duration.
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
    /// Places the unit directly at standPoint with no movement. yield return 0 waits a single
    /// frame.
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
    /// Plays the unit's own attack. Only weaponOrder 1 has a sequence; any other value just replays
    /// the trails and ends at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        switch (weaponOrder)
        {
            case 1:
                // Worked timing: with three weapon2Points the loop takes 3 × 0.1 = 0.3 s, plus the
                // 0.3 s after it, so the caller waits 0.6 s. Each shell still has its 1.0 s path
                // running when the coroutine returns.
                for (int i = 0; i < weapon2Points.Length; i++)
                {
                    // The smoke is parented with worldPositionStays false, so it sits at the
                    // muzzle's local origin and inherits the muzzle's transform.
                    GameObject effect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                    effect.transform.SetParent(weapon2Points[i], false);
                    effect.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                    effect.GetComponentInChildren<Animator>().Play("fog");
                    StartCoroutine(FightController.SelfDestroy(effect, 0.5f));
                    GameObject shell = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                    shell.transform.SetParent(weapon2Points[i], false);
                    shell.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                    // The shell starts at local x -0.5 and is sent to -10 over 1.0 s. That is the
                    // same delay passed to SelfDestroy for it.
                    shell.transform.localPosition = new Vector3(-0.5f, 0, 0);
                    shell.transform.MoveToLocal(new Vector3(-10f, 0, 0), 1.0f, EasingEquations.Linear);
                    SoundController.Instance.PlaySound("Effect/Fight/cannon");
                    StartCoroutine(FightController.SelfDestroy(shell, 1.0f));
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0.3f);
                break;
        }
    }

    /// <summary>
    /// Plays the reaction to one incoming attack, chosen by enemyWeapon.id. An unknown id plays no
    /// strike but still reaches the death check. Each case spawns its projectile or attacker under
    /// the chosen anchor, times the impact with WaitForSeconds, and flashes commonAnim to "hit".
    /// The coroutine ends when the impact sequence does, not when spawned attackers have left. If
    /// dead is true, the explosion and teardown run after the case.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Faction values above 16 become 0 before they reach SwapColor.Show on the melee soldiers.
        // For example, 20 becomes 0 and 16 is kept.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        // A shielded hit lands on a fieldPoints anchor, overwriting the hitPoints pick above.
        if (shield)
        {
            hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
        }
        switch (enemyWeapon.id)
        {
            // Immediate hit. The effect and hit spark start at once, then after 0.1 s commonAnim
            // shows "hit" for 0.3 s, for 0.4 s in total. This case uses the shield flag only for
            // the anchor choice.
            case 1://spear
				GameObject spear = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
				spear.transform.SetParent(hitPoint, false);
				spear.transform.localScale = new Vector3(1.0f, 0.5f, 1.0f);
				spear.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(spear, 1.0f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnim.Play("normal");
                break;
			// Cases 6 to 9 share one shape. The shell starts 10 units out on local x, travels for
			// 0.5 s to a random x just short of the anchor, and is destroyed as the hit spark
			// starts. With shield, the etherField plays for 0.5 s and commonAnim never shows
			// "hit"; without it, "hit" lasts 0.3 s. Either way commonAnim returns to "normal".
			case 6://canoon
				GameObject cannon = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				cannon.transform.SetParent(hitPoint, false);
				// The negative x scale mirrors the shell horizontally.
				cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				// x is the landing offset, here between -0.7 and -0.5. z is a jitter of ±0.1 used
				// as the local y of both the start and the end points, so the path stays level.
				float x = Random.Range(-0.7f, -0.5f);
				float z = Random.Range(-0.1f, 0.1f);
				cannon.transform.localPosition = new Vector3(-10.0f, z, 0f);
				cannon.transform.MoveToLocal(new Vector3(x, z, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				// Removed outright at impact, right after HitEffect starts at the same anchor.
				Object.Destroy(cannon);
				if (shield)
				{
					GameObject field = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			        field.GetComponent<Animator>().Play("field");
					SoundController.Instance.PlaySound("Effect/Fight/beamField");
					StartCoroutine(FightController.SelfDestroy(field, 0.5f));
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					commonAnim.Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
			    commonAnim.Play("normal");
				break;
            case 7://missle
				GameObject missle = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				missle.transform.SetParent(hitPoint, false);
				missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				// The missile lands closer than the shells, between -0.2 and 0 on local x, and its
				// Animator plays "fly" during the approach.
				x = Random.Range(-0.2f, 0f);
				z = Random.Range(-0.1f, 0.1f);
				missle.transform.localPosition = new Vector3(-10.0f, z, 0f);
				missle.GetComponent<Animator>().Play("fly");
				missle.transform.MoveToLocal(new Vector3(x, z, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(missle);
				if (shield)
				{
					GameObject field = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			        field.GetComponent<Animator>().Play("field");
					SoundController.Instance.PlaySound("Effect/Fight/beamField");
					StartCoroutine(FightController.SelfDestroy(field, 0.5f));
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					commonAnim.Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
			    commonAnim.Play("normal");
				break;
            case 8://fort
				GameObject fort = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				fort.transform.SetParent(hitPoint, false);
				fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				x = Random.Range(-0.7f, -0.5f);
				z = Random.Range(-0.1f, 0.1f);
				fort.transform.localPosition = new Vector3(-10.0f, z, 0f);
				fort.transform.MoveToLocal(new Vector3(x, z, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(fort);
				if (shield)
				{
					GameObject field = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			        field.GetComponent<Animator>().Play("field");
					SoundController.Instance.PlaySound("Effect/Fight/beamField");
					StartCoroutine(FightController.SelfDestroy(field, 0.5f));
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					commonAnim.Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
			    commonAnim.Play("normal");
				break;
            case 9://railgun
				GameObject rail = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				rail.transform.SetParent(hitPoint, false);
				rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
				x = Random.Range(-0.7f, -0.5f);
				z = Random.Range(-0.1f, 0.1f);
				rail.transform.localPosition = new Vector3(-10.0f, z, 0f);
				rail.transform.MoveToLocal(new Vector3(x, z, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Object.Destroy(rail);
				if (shield)
				{
					GameObject field = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			        field.GetComponent<Animator>().Play("field");
					SoundController.Instance.PlaySound("Effect/Fight/beamField");
					StartCoroutine(FightController.SelfDestroy(field, 0.5f));
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					commonAnim.Play("hit");
					yield return new WaitForSeconds(0.3f);
				}
			    commonAnim.Play("normal");
				break;
            // Same timing as case 1: the effect and hit spark start at once, then "hit" plays
            // after 0.1 s for 0.3 s.
            case 10://magic wave
				GameObject wave = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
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
            // Cases 11 to 17 bring in a soldier prefab picked by the attacker's Mold and
            // recoloured with the clamped faction. The soldier runs in from local x -7 over 0.8 s
            // and attacks. After the hit it turns round by flipping its x scale and runs back to
            // -7. The retreat is not awaited: SelfDestroy gets the same 0.8 s, and the coroutine
            // goes on to the death check.
            case 11://blade
                {
					// Resources.Load returns null when no prefab exists at this path, so each Mold
					// that reaches these cases needs a matching prefab under CloseSoldiers.
					GameObject bladeSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    bladeSoldier.transform.SetParent(hitPoint, false);
	                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
	                bladeSoldier.GetComponent<SwapColor>().Show(faction);
	                x = Random.Range(-0.3f, -0.2f);
	                z =0;
	                bladeSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                // The prefab's first child must carry the Animator with the "assault" and
	                // "attack" states.
	                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					bladeSoldier.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
					// This wait matches the 0.8 s approach before the strike starts.
					yield return new WaitForSeconds(0.8f);
					bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
					SoundController.Instance.PlaySound("Effect/Fight/bigBlade"); 
					yield return new WaitForSeconds(0.4f);
					// Worked timing: 0.8 approach + 0.4 swing + 0.3 hit + 0.1 = 1.6 s before
					// EnemyHit moves on. Cases 12, 15 and 16 swap the middle waits to 0.3 and 0.4,
					// which still totals 1.6 s. Case 17 uses 0.4 and 0.4, for 1.7 s.
					StartCoroutine(HitEffect(hitPoint));
					commonAnim.Play("hit");
					yield return new WaitForSeconds(0.3f);
					// On a killing blow commonAnim stays on "hit", so the death branch switches it
					// straight to "dead".
					if (!dead)
					{
						commonAnim.Play("normal");
					}
					yield return new WaitForSeconds(0.1f);
	                // Flipping the x scale from -0.5 to 0.5 turns the soldier round for the run
	                // back to -7.
	                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
	                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault");
				    bladeSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear);
					StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                }
                break;
            case 12://axe
                {
					GameObject axeSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    axeSoldier.transform.SetParent(hitPoint, false);
	                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
	                axeSoldier.GetComponent<SwapColor>().Show(faction);
	                x = Random.Range(-0.3f, -0.2f);
	                z =0;
	                axeSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					axeSoldier.transform.MoveToLocal( new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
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
				    axeSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                }
                break;
            case 13://spear
                {
				    GameObject spearSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    spearSoldier.transform.SetParent(hitPoint, false);
	                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
	                spearSoldier.GetComponent<SwapColor>().Show(faction);
	                x = Random.Range(-0.4f, -0.2f);
	                z =0;
	                spearSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					spearSoldier.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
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
				    spearSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                }
                break;
            case 14://dagger
                {
					GameObject daggerSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    daggerSoldier.transform.SetParent(hitPoint, false);
	                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
	                daggerSoldier.GetComponent<SwapColor>().Show(faction);
	                x = Random.Range(-0.35f, -0.2f);
	                z =0;
	                daggerSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					daggerSoldier.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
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
				    daggerSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                }
                break;
            case 15://halberd
                {
					GameObject halberdSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    halberdSoldier.transform.SetParent(hitPoint, false);
	                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
	                halberdSoldier.GetComponent<SwapColor>().Show(faction);
	                // The halberd soldier stops furthest out of the melee cases, at -0.75 to -0.6
	                // on local x.
	                x = Random.Range(-0.75f, -0.6f);
	                z =0;
	                halberdSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					halberdSoldier.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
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
				    halberdSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                }
                break;
            case 16://sword
                {
					GameObject swordSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    swordSoldier.transform.SetParent(hitPoint, false);
	                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
	                swordSoldier.GetComponent<SwapColor>().Show(faction);
	                x = Random.Range(-0.45f, -0.25f);
	                z =0;
	                swordSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					swordSoldier.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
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
				    swordSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                }
                break;
            case 17://titan
                {
					GameObject titanSoldier = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
				    titanSoldier.transform.SetParent(hitPoint, false);
	                // Larger soldier: the scale is 0.75 instead of 0.5, and z of -0.1 lowers both
	                // its run-in and its retreat on local y.
	                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1.0f);
	                titanSoldier.GetComponent<SwapColor>().Show(faction);
	                x = Random.Range(-0.6f, -0.5f);
	                z = -0.1f;
	                titanSoldier.transform.localPosition = new Vector3(-7.0f, z, -0.01f);
	                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					titanSoldier.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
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
	                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
	                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				    SoundController.Instance.PlaySound("Effect/Fight/assault");
				    titanSoldier.transform.MoveToLocal(new Vector3(-7.0f, z, -0.01f), 0.8f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                }
                break;
            // Cases 19 and 20 spawn a full fight unit prefab for the attacker's Mold, mirrored and
            // given the enemy troop through IFightUnit.SetTroop. It flies in from local x -10 with
            // its trail animators on "lastFireBig". After the strike effect attaches to its weapon
            // anchor, the big blast plays here. The ship then backs off only to -6 over 0.6 s,
            // while SelfDestroy gets the same 0.6 s.
            case 19://ram ship
                {
					GameObject ramShip = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
				    ramShip.transform.SetParent(hitPoint, false);
	                ramShip.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
	                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
	                x = Random.Range(-1.0f, -0.8f);
	                z =0.16f;
	                ramShip.transform.localPosition = new Vector3(-10.0f, z, -0.01f);
	                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
					// The prefab's first child must contain a "lastFire" child and a "weapon1"
					// child that has a child of its own. Transform.Find returns null when a name
					// is absent, and these chained calls then fail.
					foreach (Animator bigFire in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
					{
						bigFire.Play("lastFireBig");
					}
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					ramShip.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
					yield return new WaitForSeconds(0.8f);
					GameObject ramEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
					// The effect is parented under the ship's weapon anchor, so it travels with
					// the ship.
					ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
					SoundController.Instance.PlaySound("Effect/Fight/ram");
					yield return new WaitForSeconds(0.1f);
					// Timing: 0.8 s approach, 0.1 s, 0.3 s of "hit" and 0.1 s give 1.3 s before
					// the death check. Case 20 waits 0.2 s instead of 0.1 s, for 1.4 s.
					StartCoroutine(HitEffectBig(hitPoint));
					commonAnim.Play("hit");
					yield return new WaitForSeconds(0.3f);
					if (!dead)
					{
						commonAnim.Play("normal");
					}
					yield return new WaitForSeconds(0.1f);
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
				    ramShip.transform.MoveToLocal(new Vector3(-6, z, -0.01f), 0.6f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                }
                break;
            case 20://drill ship
                {
					GameObject drillShip = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
				    drillShip.transform.SetParent(hitPoint, false);
	                drillShip.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
	                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
	                // The drill ship stops slightly further out than the ram ship: -1.2 to -1.0
	                // against -1.0 to -0.8.
	                x = Random.Range(-1.2f, -1.0f);
	                z =0.16f;
	                drillShip.transform.localPosition = new Vector3(-10.0f, z, -0.01f);
	                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
					foreach (Animator bigFire in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
					{
						bigFire.Play("lastFireBig");
					}
				    SoundController.Instance.PlaySound("Effect/Fight/assault"); 
					drillShip.transform.MoveToLocal(new Vector3(x, z, -0.01f), 0.8f, EasingEquations.Linear);
					yield return new WaitForSeconds(0.8f);
					GameObject drillEffect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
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
				    drillShip.transform.MoveToLocal(new Vector3(-6, z, -0.01f), 0.6f, EasingEquations.Linear); 
					StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                }
                break;
        }
        // Runs after any case, so a kill from an unknown weapon id still gets the full death
        // sequence. The large blast, the "dead" state and the breakPart "hurt" animations start
        // together. DeadEffect fires five small hits 0.25 s apart (the last at 1.25 s) and
        // DeadBlust three blasts 0.4 s apart (the last at 1.2 s). Both finish before ActiveFalse
        // hides the object at 1.5 s, and this coroutine returns without waiting for any of them.
        if (dead)
		{
			GameObject expositions = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			expositions.transform.SetParent(hitPoint, false);
			expositions.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
			expositions.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnim.Play("dead");
			for (int i = 0; i < breakPart.Length; i++)
			{
				breakPart[i].enabled = true;
				breakPart[i].Play("hurt");
			}
			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());
			// The trail animators are disabled, which freezes them for the rest of the death
			// sequence.
			for (int i = 0; i < lastFire.Length; i++)
			{
				lastFire[i].enabled = false;
			}
			StartCoroutine(ActiveFalse());
		}
    }

	/// <summary>
	/// Deactivates the whole object after 1.5 s. Unity stops coroutines on an inactive object, so
	/// this delay must stay longer than DeadEffect's 1.25 s and DeadBlust's 1.2 s for all their
	/// blasts to spawn.
	/// </summary>
	IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Stores the troop and recolours the body for its Faction. Unlike the melee soldiers in
    /// EnemyHit, the faction is not clamped here.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always reports one soldier for this unit.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small hit spark at a random offset of up to 0.1 units on local x and y around the anchor.
    /// Yielding on the SelfDestroy coroutine keeps this coroutine running until that one finishes.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }
	/// <summary>
	/// Same as HitEffect, but with the blustS prefab, its "blust" state and the bigBlust sound.
	/// EnemyHit uses it for the ship impacts.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject effect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		effect.transform.SetParent(hitPoint, false);
		effect.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
		float x = Random.Range(-0.1f, 0.1f);
		float y = Random.Range(-0.1f, 0.1f);
		effect.transform.localPosition = new Vector3(x, y, 0f);
		effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
	}

	/// <summary>
	/// Five small hits at random hitPoints, 0.25 s apart. The first comes after a 0.25 s wait, not
	/// at once.
	/// </summary>
	IEnumerator DeadEffect()
	{
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
		}
	}

	/// <summary>
	/// Three big blasts at random hitPoints, 0.4 s apart. Each is built inline the same way as
	/// HitEffectBig, and its SelfDestroy is not yielded on, so the loop keeps its own pace.
	/// </summary>
	IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
			GameObject effect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			effect.transform.SetParent(hitPoint, false);
			effect.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
			float x = Random.Range(-0.1f, 0.1f);
			float y = Random.Range(-0.1f, 0.1f);
			effect.transform.localPosition = new Vector3(x, y, 0f);
			effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
		}
	}
}
