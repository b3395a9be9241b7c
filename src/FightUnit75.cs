/*
 * Animates one combat unit in a Unity battle scene through the IFightUnit coroutines Move, Stand,
 * Attack and EnemyHit, which a caller starts and waits on. Awake puts the unit in its idle state:
 * damage animators off, thruster animators on, and the main Animator on "normal". EnemyHit picks
 * an impact point, then branches on the attacker's weapon id to spawn projectile, beam or
 * close-combat visuals and sounds under that point. The branch flashes commonAnim to "hit" and,
 * for most ids, back to "normal". On a killing blow it hands off to the death coroutines, and the
 * object is deactivated 1.5 seconds later. The transform arrays and animators are wired in the
 * Inspector and shared by every coroutine here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class FightUnit75 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Local start position for Move. The unit is snapped here and then sent to standPoint, so it
    /// enters from 5 units along +x.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5,0,0);
    /// <summary>
    /// Resting local position. Stand snaps straight to it, and Move ends its slide there.
    /// </summary>
    private Vector3 standPoint = new Vector3(0,0,0);
    /// <summary>
    /// Muzzles used by Attack. Each entry gets one smoke puff and one shell, so the salvo size
    /// equals this array's length.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Places where incoming hits and death explosions land. EnemyHit, DeadEffect and DeadBlust
    /// index it with Random.Range(0, Length), so it must hold at least one entry. With an empty
    /// array, Range(0,0) gives 0 and the index is out of range.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Alternative impact points used when the incoming hit is shielded. EnemyHit needs at least
    /// one entry only when shield is true.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators. Awake keeps them disabled, and only the death branch of EnemyHit turns
    /// them on and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Thruster animators. Every public coroutine replays "lastFire" on them, and death disables
    /// them so the flames stop.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator, cycled between "normal", "hit" and "dead" by EnemyHit.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set only by SetTroop; the shown methods read it nowhere else.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component is tinted by SetTroop with the owning troop's faction.
    /// </summary>
    public SpriteRenderer body;
    // Use this for initialization
    void Awake () {
        // Damage overlays stay frozen until death, because EnemyHit's dead branch is the only
        // place that re-enables them.
        for(int i = 0;i<breakPart.Length;i++)
        {
            breakPart[i].enabled = false;
        }
        // Thrusters are enabled here explicitly, because death disables them, and the coroutines'
        // Play calls only animate enabled animators.
        for(int i = 0;i<lastFire.Length;i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        // Starts the body in its idle clip, which EnemyHit returns to after each non-fatal hit.
        commonAnim.Play("normal");
    }
	
    /// <summary>
    /// Entry animation: restarts the thruster clips, teleports to beginPoint, and slides to
    /// standPoint.
    /// </summary>
    public IEnumerator Move()
    {
		// Each public coroutine restarts the thruster clip first, so the flames are running
		// whichever coroutine the caller starts.
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
        // Snapping to beginPoint first makes the slide start from the same place even if the unit
        // was left elsewhere.
        transform.localPosition = beginPoint;
        // MoveToLocal is given standPoint and 1f, and the coroutine then waits the same 1 second.
        // The caller therefore resumes when the slide's duration is over.
        transform.MoveToLocal (standPoint, 1f);
        yield return new WaitForSeconds (1f);
    }
	/// <summary>
	/// Places the unit at standPoint with no slide, for cases where the entry animation is skipped.
	/// </summary>
	public IEnumerator Stand () {
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
        transform.localPosition = standPoint;
        // Yielding 0 suspends for one frame, so a caller that yields on Stand resumes on the next
        // frame.
        yield return 0;	
    }
    /// <summary>
    /// Fires one shell per weaponPoints entry, 0.1 s apart, then holds for 0.3 s. With three
    /// muzzles the caller waits 3×0.1 + 0.3 = 0.6 s. weaponOrder is not read, so every call fires
    /// the whole salvo.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
        //攻击敌方
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            // Smoke puff at the muzzle. It is parented with worldPositionStays false, so it sits
            // at the muzzle's local origin, shrunk to 0.75.
            var fogHit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            fogHit.transform.SetParent(weaponPoints[i],false);
            fogHit.transform.localScale = new Vector3(0.75f,0.75f,1);
            fogHit.GetComponentInChildren<Animator>().Play("fog");
            // The puff is handed to FightController.SelfDestroy with 0.5f, started as a separate
            // coroutine so the salvo loop does not wait on it.
            StartCoroutine(FightController.SelfDestroy(fogHit,0.5f));
            // The shell starts 0.5 units along -x from the muzzle, at half scale, and is sent to x
            // = -10 in muzzle-local space over 1f.
            var canoon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            canoon.transform.SetParent(weaponPoints[i],false);
            canoon.transform.localScale = new Vector3(0.5f,0.5f,1f);
            canoon.transform.localPosition = new Vector3(-0.5f,0f,0f);
            canoon.transform.MoveToLocal(new Vector3(-10,0,0),1f);
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            // The shell's SelfDestroy delay of 1 matches its 1f flight time to -10.
            StartCoroutine(FightController.SelfDestroy(canoon,1));
            // The 0.1 s stagger between muzzles is the only wait inside the loop. Without it,
            // every shell and cannon sound would fire on the same frame.
            yield return new WaitForSeconds(0.1f);
        }
        // Extra hold after the last shell, before control returns to the caller.
        yield return new WaitForSeconds(0.3f);

    }
    /// <summary>
    /// Plays this unit taking one hit from enemy's weapon. enemyWeapon.id picks the visual, shield
    /// moves the impact to a shield point (and, for ids 6–9, shows a field instead of the flinch),
    /// and dead adds the destruction sequence. Ids not listed in the switch show no attack at all
    /// and go straight to the dead check. dodge is not read.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
    {
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
        //受到攻击
        int faceValues = enemy.Faction;
        if(faceValues>16)
        {
            faceValues = 0;
        }
        // Random.Range with int arguments excludes the upper bound, so this picks any index from 0
        // to Length-1 of hitPoints.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)];
        // A shielded hit lands on a fieldPoints entry instead. The dead branch later explodes at
        // this same chosen point.
        if (shield)
        {
            hitPoint = fieldPoints [UnityEngine.Random.Range (0, fieldPoints.Length)];
        }
        switch(enemyWeapon.id)
        {
            // Beam hit (id 1): an instant strike at the impact point. It flinches 0.1 s after
            // impact, holds 0.3 s, and returns to "normal" even when dead is true.
            case 1:
                var spear = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint,false);
                spear.transform.localScale = new Vector3(1,0.5f,1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // HitEffect runs on its own; the 0.1 s wait below is what delays the flinch
                // relative to the beam.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear,1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Cannon shell (id 6). The shell is spawned 10 units along -x from the impact point
            // and flown in over 0.5 s to a random spot 0.5–0.7 left and ±0.1 vertical. It is
            // destroyed on arrival, when the impact flash starts.
            case 6:
                var cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint,false);
                // Negative x scale mirrors the shell so it faces the direction it flies, in from
                // -x.
                cannon.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                float cx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float cy = UnityEngine.Random.Range(-0.1f, 0.1f);
                // The start and the end share the same random y, so the shell travels in a
                // straight horizontal line.
                cannon.transform.localPosition = new Vector3(-10f,cy,0f);
                cannon.transform.MoveToLocal(new Vector3(cx,cy,0f),0.5f);
                // Waiting the full 0.5 s flight time keeps the explosion and the Destroy below in
                // step with arrival.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                // Shielded: a field flash plays for 0.5 s and the body never plays "hit".
                // Unshielded: a 0.3 s flinch. A cannon hit therefore lasts 1.0 s shielded or 0.8 s
                // unshielded.
                if(shield)
                {
                    var field = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint,false);
                    field.transform.localScale = new Vector3(0.5f,0.5f,1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field,0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Back to idle for ids 6–9, whether or not dead; the dead branch below then
                // overrides it with "dead".
                commonAnim.Play("normal");
				break;
            // Missile (id 7): same flow as id 6 with a different prefab. It plays its "fly" clip
            // while travelling and lands closer in, 0–0.2 left of the impact point.
            case 7:
                var missle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint,false);
                missle.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                float mx = UnityEngine.Random.Range(-0.2f, 0f);
                float my = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f,my,0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(mx,my,0f),0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                // Same shield-or-flinch choice and timing as the cannon case.
                if(shield)
                {
                    var field = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint,false);
                    field.transform.localScale = new Vector3(0.5f,0.5f,1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field,0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
				break;
            // Fortress shell (id 8): the cannon flow with the fortShell prefab and the same
            // 0.5–0.7 landing band.
            case 8:
                var fort = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint,false);
                fort.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                float fx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float fy = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f,fy,0f);
                fort.transform.MoveToLocal(new Vector3(fx,fy,0f),0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                // Shielded hits show the field for 0.5 s instead of the flinch.
                if(shield)
                {
                    var field = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint,false);
                    field.transform.localScale = new Vector3(0.5f,0.5f,1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field,0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
				break;
            // Railgun shell (id 9): the cannon flow again, using the railgunShell prefab.
            case 9:
                var rail = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint,false);
                rail.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                float rx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float ry = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f,ry,0f);
                rail.transform.MoveToLocal(new Vector3(rx,ry,0f),0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                // The shield field replaces the flinch here as in ids 6–8.
                if(shield)
                {
                    var field = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint,false);
                    field.transform.localScale = new Vector3(0.5f,0.5f,1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field,0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
				break;
            // Wave hit (id 10): same timing as the beam case, 0.1 s to the flinch and 0.3 s held,
            // with the waveHit prefab and its own sound.
            case 10:
                var wave = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint,false);
                wave.transform.localScale = new Vector3(1f,0.5f,1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave,1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Close-combat soldier (id 11). A prefab named from the attacker's Mold charges from x
            // = -7 to 0.2–0.3 left of the impact point, and swings after 0.8 s. The hit lands 0.4
            // s later, with 0.3 s of flinch, then a 0.1 s pause. The coroutine returns after 1.6
            // s, without waiting for the 0.8 s retreat.
            case 11:
                // The prefab path is "…/CloseSoldiers/unit" plus the attacker unit's Mold value. A
                // Mold with no matching prefab leaves Resources.Load with nothing to instantiate.
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var bladeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(bladePath));
                bladeSoldier.transform.SetParent(hitPoint,false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                // Tints the soldier with the clamped faction from above, so factions over 16 show
                // colour 0.
                bladeSoldier.GetComponent<SwapColor>().Show(faceValues);
                float bx = UnityEngine.Random.Range(-0.3f, -0.2f);
                float by = 0f;
                // z = -0.01 draws the soldier slightly in front of the impact point's plane.
                bladeSoldier.transform.localPosition = new Vector3(-7f,by,-0.01f);
                // The soldier prefab's animator sits on its first child, not on the root.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bx,by,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When the hit is fatal the body stays on "hit" instead of "normal", until the
                // dead branch sets "dead".
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping x scale to positive turns the soldier around before it runs back to -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f,by,-0.01f),0.8f);
                // The SelfDestroy delay of 0.8f equals the retreat duration, and the switch exits
                // without waiting for it.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.8f));
                break;
            // Axe soldier (id 12): the id 11 flow, but the swing takes 0.3 s and the flinch is
            // held 0.4 s. The total before the retreat is still 0.8 + 0.3 + 0.4 + 0.1 = 1.6 s.
            case 12:
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var axeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(axePath));
                axeSoldier.transform.SetParent(hitPoint,false);
                axeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                axeSoldier.GetComponent<SwapColor>().Show(faceValues);
                float ax = UnityEngine.Random.Range(-0.3f, -0.2f);
                float ay = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f,ay,-0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ax,ay,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                // Idle is restored only for survivors, as in every close-combat case.
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f,ay,-0.01f),0.8f);
                StartCoroutine(FightController.SelfDestroy(axeSoldier,0.8f));
                break;
            // Spear soldier (id 13): id 11 timing, with a wider stop band of 0.2–0.4 left of the
            // impact point.
            case 13:
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var spearSoldier = (GameObject)GameObject.Instantiate(Resources.Load(spearPath));
                spearSoldier.transform.SetParent(hitPoint,false);
                spearSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                spearSoldier.GetComponent<SwapColor>().Show(faceValues);
                float sx = UnityEngine.Random.Range(-0.4f, -0.2f);
                float sy = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f,sy,-0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(sx,sy,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A fatal hit leaves the body on "hit" here too.
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f,0.5f,1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f,sy,-0.01f),0.8f);
                StartCoroutine(FightController.SelfDestroy(spearSoldier,0.8f));
                break;
            // Dagger soldier (id 14): id 11 timing, stopping 0.2–0.35 left.
            case 14:
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var daggerSoldier = (GameObject)GameObject.Instantiate(Resources.Load(daggerPath));
                daggerSoldier.transform.SetParent(hitPoint,false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faceValues);
                float dax = UnityEngine.Random.Range(-0.35f, -0.2f);
                float day = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f,day,-0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(dax,day,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Survivors return to "normal" before the dagger soldier withdraws.
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f,0.5f,1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f,day,-0.01f),0.8f);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.8f));
                break;
            // Halberd soldier (id 15): id 12 timing, 0.3 s swing and 0.4 s flinch. It stops
            // farther out, 0.6–0.75 left, matching a longer reach.
            case 15:
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var halberdSoldier = (GameObject)GameObject.Instantiate(Resources.Load(halberdPath));
                halberdSoldier.transform.SetParent(hitPoint,false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faceValues);
                float hax = UnityEngine.Random.Range(-0.75f, -0.6f);
                float hay = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f,hay,-0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(hax,hay,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                // The body is reset only when dead is false.
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f,0.5f,1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f,hay,-0.01f),0.8f);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.8f));
                break;
            // Sword soldier (id 16): id 12 timing, stopping 0.25–0.45 left.
            case 16:
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var swordSoldier = (GameObject)GameObject.Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint,false);
                swordSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1f);
                swordSoldier.GetComponent<SwapColor>().Show(faceValues);
                float swx = UnityEngine.Random.Range(-0.45f, -0.25f);
                float swy = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f,swy,-0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swx,swy,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                // On a killing blow the "normal" reset is skipped.
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f,0.5f,1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f,swy,-0.01f),0.8f);
                StartCoroutine(FightController.SelfDestroy(swordSoldier,0.8f));
                break;
            // Titan soldier (id 17): larger at 0.75 scale, 0.1 below the impact point, stopping
            // 0.5–0.6 left. Timing is 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s before the retreat.
            case 17:
				string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                var titanSoldier = (GameObject)GameObject.Instantiate(Resources.Load(titanPath));
                titanSoldier.transform.SetParent(hitPoint,false);
                titanSoldier.transform.localScale = new Vector3(-0.75f,0.75f,1f);
                titanSoldier.GetComponent<SwapColor>().Show(faceValues);
                float tix = UnityEngine.Random.Range(-0.6f, -0.5f);
                float tiy = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f,tiy,-0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(tix,tiy,-0.01f),0.8f);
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
                // The retreat flip keeps the larger 0.75 magnitude so the titan does not shrink
                // when it turns.
                titanSoldier.transform.localScale = new Vector3(0.75f,0.75f,1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f,tiy,-0.01f),0.8f);
                StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
                break;
            // Ramming ship (id 19). A full fight-unit prefab for the attacker's Mold enters from x
            // = -10 and stops 0.8–1.0 left of the impact point. After 0.8 s the ram effect spawns,
            // and 0.1 s later a big explosion hits. The hold is 0.3 + 0.1 s before it backs off to
            // x = -6 over 0.6 s.
            case 19:
                string ramPath = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
                var ramShip = (GameObject)GameObject.Instantiate(Resources.Load(ramPath));
                ramShip.transform.SetParent(hitPoint,false);
                ramShip.transform.localScale = new Vector3(-1,1,1f);
                // SetTroop on the spawned ship applies the attacker's faction colour through that
                // unit's own SetTroop. Its Faction is passed unclamped, unlike the soldiers'
                // faceValues.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float rax = UnityEngine.Random.Range(-1f, -0.8f);
                float ray = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10,ray,-0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The ship prefab must have a "lastFire" object under its first child. Every
                // thruster animator beneath it is switched to the larger "lastFireBig" clip while
                // it charges.
                var lastFires6 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for(int i = 0;i<lastFires6.Length;i++)
                {
                    lastFires6[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(rax,ray,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use HitEffectBig, the larger explosion, rather than HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship withdraws only to x = -6, not back to -10, and the SelfDestroy delay
                // matches the 0.6 s move.
                ramShip.transform.MoveToLocal(new Vector3(-6,ray,-0.01f),0.6f);
                StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
				break;
            // Drilling ship (id 20): the id 19 flow with the drill effect. It stops 1.0–1.2 left,
            // and waits 0.2 s instead of 0.1 s before the explosion.
            case 20:
                string drillPath = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
                var drillShip = (GameObject)GameObject.Instantiate(Resources.Load(drillPath));
                drillShip.transform.SetParent(hitPoint,false);
                drillShip.transform.localScale = new Vector3(-1,1,1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float rax2 = UnityEngine.Random.Range(-1.2f, -1f);
                float ray2 = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10,ray2,-0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Same prefab layout requirement as the ram ship: a "lastFire" child holding the
                // thruster animators.
                var lastFiresD = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for(int i = 0;i<lastFiresD.Length;i++)
                {
                    lastFiresD[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(rax2,ray2,-0.01f),0.8f);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                // The longer 0.2 s gap gives the drill effect time to play before the impact
                // explosion.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // As with the soldiers, a fatal hit keeps the body on "hit".
                if(!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //返回
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Withdraws to x = -6 over 0.6 s, the same retreat as the ram ship.
                drillShip.transform.MoveToLocal(new Vector3(-6,ray2,-0.01f),0.6f);
                StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
				break;
        }
        // Runs after the chosen attack visual has finished. The large explosion appears at the
        // same hitPoint, which is a field point when shield was also true.
        if(dead)
        {
            //爆炸
            var exploe = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            exploe.transform.SetParent(hitPoint,false);
            exploe.transform.localScale = new Vector3(0.75f,0.75f,1);
            exploe.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // "dead" replaces whatever body clip the weapon case left, including the "normal" that
            // ids 1 and 6–10 set unconditionally.
            commonAnim.Play("dead");
            // Damage overlays are enabled only now; Awake kept them off.
            for(int i = 0;i<breakPart.Length;i++)
            {
                breakPart[i].enabled=true;
                breakPart[i].Play("hurt");
            }
            // The two explosion sequences run in parallel. The small ones end by 5×0.25 = 1.25 s
            // and the big ones by 3×0.4 = 1.2 s, both before ActiveFalse fires at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the thruster animators stops their clips on the wreck. Awake or a later
            // coroutine call must re-enable them, and only Awake does.
            for(int i = 0;i<lastFire.Length;i++)
            {
                lastFire[i].enabled = false;
            }
            // EnemyHit returns right after starting this, so the caller does not wait for the 1.5
            // s teardown.
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Hides the whole unit 1.5 s after death. Deactivating the GameObject also halts any
    /// coroutines this MonoBehaviour still has running.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the owning troop and tints the body sprite with the troop's Faction. This is also how
    /// spawned ram and drill ships get the attacker's colours.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop=t;
        body.GetComponent<SwapColor> ().Show (troop.Faction);
    }
    /// <summary>
    /// Reports a constant count of 1 through IFightUnit for this unit type.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Spawns one small impact flash at a random offset of up to ±0.1 on each axis around hitPoint,
    /// plays its sound, and yields until the SelfDestroy coroutine started for it completes.
    /// Callers here start it without waiting, so it never delays their timing.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        var smallHit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        smallHit.transform.SetParent(hitPoint,false);
        smallHit.transform.localScale = new Vector3(0.75f,0.75f,1);
        float xxx = UnityEngine.Random.Range(-0.1f, 0.1f);
        float yyy = UnityEngine.Random.Range(-0.1f, 0.1f);
        smallHit.transform.localPosition = new Vector3(xxx,yyy,0f);
        // The effect prefab's animator is on its first child, so the clip is played there.
        smallHit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(smallHit,0.7f));
    }
    /// <summary>
    /// Same placement and lifetime as HitEffect, but with the larger blustS prefab, its "blust"
    /// clip and the big explosion sound. Only the ship cases use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        var smallHit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        smallHit.transform.SetParent(hitPoint,false);
        smallHit.transform.localScale = new Vector3(0.75f,0.75f,1);
        float xxx = UnityEngine.Random.Range(-0.1f, 0.1f);
        float yyy = UnityEngine.Random.Range(-0.1f, 0.1f);
        smallHit.transform.localPosition = new Vector3(xxx,yyy,0f);
        smallHit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(smallHit,0.7f));
    }
    /// <summary>
    /// Death follow-up: five small flashes at 0.25 s intervals, each on a freshly picked random
    /// hitPoints entry, scattering the damage across the hull.
    /// </summary>
    IEnumerator DeadEffect()
    {
        //伤害的小爆炸
        for(int i=0;i<5;i++)
        {
            yield return new WaitForSeconds(0.25f);
            // Each flash is started, not awaited, so the interval is set only by the 0.25 s wait
            // and stays regular.
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Death follow-up: three large explosions 0.4 s apart, at the 0.4, 0.8 and 1.2 s marks. Each
    /// lands on a random hitPoints entry with the same ±0.1 jitter as HitEffectBig.
    /// </summary>
    IEnumerator DeadBlust()
    {
        // 大的爆炸
        for(int i=0;i<3;i++)
        {
            yield return new WaitForSeconds(0.4f);
            var smallHit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            // A new point is drawn for every explosion, so repeats on the same point are possible
            // with few entries.
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)];
            smallHit.transform.SetParent(hitPoint,false);
            smallHit.transform.localScale = new Vector3(0.75f,0.75f,1);
            float xxx = UnityEngine.Random.Range(-0.1f, 0.1f);
            float yyy = UnityEngine.Random.Range(-0.1f, 0.1f);
            smallHit.transform.localPosition = new Vector3(xxx,yyy,0f);
            smallHit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // The cleanup runs independently, so the next 0.4 s wait starts immediately.
            StartCoroutine(FightController.SelfDestroy(smallHit,0.7f));
        }
    }
}
