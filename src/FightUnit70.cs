/*
 * Plays one battle unit's on-screen part of a fight: entering, standing, firing its guns, taking
 * incoming attacks and dying. SetTroop stores the troop and tints the body, and Move, Stand and
 * Attack read that troop, so SetTroop has to run before them. Those three first match the dive
 * object, the body animation and the lastFire objects to whether the troop has the DIVING effect,
 * then do their own motion. EnemyHit picks an incoming-attack sequence from the enemy weapon id
 * and plays it at a random hit point; when dead is true it starts the death explosions and hides
 * the unit after 1.5 s. Every effect is loaded from Resources, parented under a weapon or hit
 * point and passed to FightController.SelfDestroy or Destroy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Implements IFightUnit, so other code can drive it through SetTroop, Move, Stand, Attack,
/// EnemyHit and SoldierNum. The public arrays are Unity-serialized fields, and the methods below
/// read them by index.
/// </summary>
public class FightUnit70 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Each entry is one muzzle. Attack spawns a smoke puff and a shell under every entry, so the
    /// array length sets both the number of shots and how long Attack runs.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Anchors for incoming effects. EnemyHit, DeadEffect and DeadBlust pick one with
    /// Random.Range(0, Length), whose upper bound is exclusive. The array must hold at least one
    /// transform, or the index is out of range.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage overlays. Awake disables them, and only the dead branch of EnemyHit enables them and
    /// plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-glow animators. They are shown while surfaced and hidden while diving, and their
    /// animators are disabled when the unit dies.
    /// </summary>
    public Animator[] lastFire;
    public Animator commonAnim;
    /// <summary>
    /// Set only through SetTroop. It is null until then, and the DIVING checks in Move, Stand and
    /// Attack read it.
    /// </summary>
    Troop troop;
    public SpriteRenderer body;

    /// <summary>
    /// Shown only while the troop has the DIVING effect. Every other path turns it off.
    /// </summary>
    public GameObject dive;

    /// <summary>
    /// Move teleports the unit here and slides it to standPoint. In local space that is 5 units to
    /// the right of the resting spot.
    /// </summary>
    Vector3 beginPoint = new Vector3(5,0,0);
    Vector3 standPoint = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Animators on the break parts are switched off so they cannot play until death turns them
	/// back on.
	/// </summary>
	void Awake()
	{
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        // The body animator must be running, because every method below drives it by state name.
        commonAnim.enabled = true;

	}

    /// <summary>
    /// Entry animation. It waits 1 s, the same duration passed to MoveToLocal, so a caller that
    /// yields on Move resumes once the slide has had its full time.
    /// </summary>
    public IEnumerator Move()
    {
        // Same dive check as Stand and Attack. Diving shows the dive object, plays "diving" and
        // hides every lastFire object, and surfacing does the reverse with "normal".
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }
        // Resetting to beginPoint first makes the slide start from the same place every time, even
        // if the unit was left elsewhere.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint,1,EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Puts the unit at rest without any motion. It applies the same dive check as Move.
    /// </summary>
    public IEnumerator Stand()
    {
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }
        // Snaps straight to standPoint instead of sliding there.
        transform.localPosition = standPoint;
        // Yielding 0 waits a single frame in a Unity coroutine, so Stand completes on the next
        // frame.
        yield return 0;
    }

    /// <summary>
    /// Fires every weapon point in turn. The weaponOrder argument is not read here.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }
        // Total duration is weaponPoints.Length × 0.1 s plus 0.3 s. For example, 3 points give 0.3
        // + 0.3 = 0.6 s.
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            // Smoke puff at the muzzle. It is handed to FightController.SelfDestroy with a 0.5 s
            // delay.
            GameObject ca1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            // Passing false keeps the prefab's local transform, so the local scale and position
            // set next are measured from the weapon point.
            ca1.transform.SetParent(weaponPoints[i],false);
            ca1.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            ca1.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(ca1, 0.5f));
            // The shell starts 0.5 units left of the muzzle and is moved to x = −10 over 1 s. It
            // is handed to SelfDestroy with the same 1 s delay, so it is removed as the move ends.
            GameObject ca2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            ca2.transform.SetParent(weaponPoints[i], false);
            ca2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            ca2.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
            ca2.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
            // One cannon sound is played per weapon point, so several guns give several
            // overlapping shots.
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(ca2, 1f));
            // A 0.1 s stagger between muzzles makes the shots fire one after another rather than
            // all at once.
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Plays one incoming attack on this unit. The shield and dodge arguments are not read here.
    /// The sequence is chosen by enemyWeapon.id, and the attacker's look comes from enemy.Faction
    /// and enemy.unit.Mold. When dead is true, the death sequence follows.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Forces the surfaced look whatever the troop's dive state. Every lastFire object is shown
        // and restarted on "lastFire".
        dive.SetActive(false);
        commonAnim.Play("normal");
        for (int l = 0; l < lastFire.Length; l++)
        {
            lastFire[l].gameObject.SetActive(true);
            lastFire[l].Play("lastFire");
        }
        // A single random hit point is used for the whole incoming attack and for the first death
        // explosion.
        Transform point = hitPoints[Random.Range(0, hitPoints.Length)];
        // The enemy faction is passed to SwapColor.Show for melee attackers, but values above 16
        // are replaced by 0. For example, 20 becomes 0 and 16 stays 16.
        int j = enemy.Faction;
        if (j > 16)
        {
            j = 0;
        }
        // An id with no case spawns nothing and plays no hit. Only the dead branch below can then
        // run.
        switch (enemyWeapon.id)
        {
            // Id 6: an instant beam. The beam, the hit effect and the sound start together, and
            // the body plays "hit" 0.1 s later. About 0.4 s in total.
            case 6:
                GameObject laser = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                laser.transform.SetParent(point, false);
                laser.transform.localScale = new Vector3(1f, 0.5f, 1f);
                laser.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(point));
                yield return new WaitForSeconds(0.1f);
                // The beam stays under the hit point and is handed to SelfDestroy with a 1 s
                // delay, so it outlives this sequence by about 0.6 s.
                StartCoroutine(FightController.SelfDestroy(laser, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Id 7 and ids 9 and 10 differ only in the prefab. A shell flies for 0.5 s, is
            // destroyed as the hit effect starts, and the body shows "hit" for 0.3 s, 0.8 s in
            // total.
            case 7:
                GameObject bomb1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                bomb1.transform.SetParent(point, false);
                // A negative x scale mirrors the prefab so it faces toward the unit, matching the
                // −10 start on the left.
                bomb1.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // x and y are declared in this case, but the whole switch block is one C# scope.
                // Later cases reuse them, assigning before each use.
                float x = Random.Range(-0.7f, -0.5f);
                float y = Random.Range(-0.1f, 0.1f);
                // The projectile starts 10 units left of the hit point at the landing height y and
                // moves straight in, landing just short of the point: x is in −0.7…−0.5.
                bomb1.transform.localPosition = new Vector3(-10f, y, 0);
                bomb1.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(point));
                // Destroyed exactly when the 0.5 s flight ends, so the hit effect replaces it on
                // the same frame.
                Destroy(bomb1);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Id 8 plays the prefab's "fly" animation while moving, and it lands closer, with x in
            // −0.2…0. The rest matches id 7.
            case 8:
                GameObject bomb2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                bomb2.transform.SetParent(point, false);
                bomb2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = Random.Range(-0.2f, 0f);
                y = Random.Range(-0.1f, 0.1f);
                bomb2.transform.localPosition = new Vector3(-10f, y, 0);
                bomb2.GetComponent<Animator>().Play("fly");
                bomb2.transform.MoveToLocal(new Vector3(x,y,0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(point));
                Destroy(bomb2);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                GameObject bomb3 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                bomb3.transform.SetParent(point, false);
                bomb3.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = Random.Range(-0.7f, -0.5f);
                y = Random.Range(-0.1f, 0.1f);
                bomb3.transform.localPosition = new Vector3(-10f, y, 0);
                bomb3.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(point));
                Destroy(bomb3);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                GameObject bomb4 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                bomb4.transform.SetParent(point, false);
                bomb4.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = Random.Range(-0.7f, -0.5f);
                y = Random.Range(-0.1f, 0.1f);
                bomb4.transform.localPosition = new Vector3(-10f, y, 0);
                bomb4.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(point));
                Destroy(bomb4);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Id 11 follows the same timing as id 6 with a different prefab and sound.
            case 11:
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(point, false);
                wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(point));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Id 12: a melee attacker. It runs in over 0.8 s, attacks for 0.4 s, the hit lands and
            // holds 0.3 s, then after 0.1 s it turns and runs back. EnemyHit returns after 1.6 s,
            // while the retreat continues for 0.8 s on its own.
            case 12:
                // The prefab path ends with the enemy's Mold value. For example, Mold 3 loads
                // ".../CloseSoldiers/unit3", and that prefab needs a SwapColor component and an
                // Animator on its first child.
                string str = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier = (GameObject)Instantiate(Resources.Load(str));
                soldier.transform.SetParent(point, false);
                soldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                soldier.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.3f, -0.2f);
                // y is 0, so the soldier runs level with the hit point, and the −0.01 z is kept on
                // every position of the run.
                y = 0;
                soldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When the unit is dying, the body is left on "hit" so the "dead" state played
                // below follows without a flash back to "normal".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping the x scale to positive turns the soldier around before it runs back to
                // x = −7.
                soldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                // The retreat is not awaited. SelfDestroy is given 0.8 s, the same length as the
                // run back.
                StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
                break;
            // Ids 13 to 17 repeat id 12 with the lighter blade sound. They differ only in where
            // the soldier stops, through each case's x range.
            case 13:
                string str2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier2 = (GameObject)Instantiate(Resources.Load(str2));
                soldier2.transform.SetParent(point, false);
                soldier2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                soldier2.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.3f, -0.2f);
                y = 0;
                soldier2.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier2.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier2.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                soldier2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                soldier2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier2.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(soldier2, 0.8f));
                break;
            case 14:
                string str3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier3 = (GameObject)Instantiate(Resources.Load(str3));
                soldier3.transform.SetParent(point, false);
                soldier3.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                soldier3.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.4f, -0.2f);
                y = 0;
                soldier3.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier3.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier3.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                soldier3.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                soldier3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier3.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(soldier3, 0.8f));
                break;
            case 15:
                string str4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier4 = (GameObject)Instantiate(Resources.Load(str4));
                soldier4.transform.SetParent(point, false);
                soldier4.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                soldier4.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.75f, -0.6f);
                y = 0;
                soldier4.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier4.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier4.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                soldier4.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                soldier4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier4.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(soldier4, 0.8f));
                break;
            case 16:
                string str5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier5 = (GameObject)Instantiate(Resources.Load(str5));
                soldier5.transform.SetParent(point, false);
                soldier5.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                soldier5.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.35f, -0.2f);
                y = 0;
                soldier5.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier5.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier5.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier5.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                soldier5.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                soldier5.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier5.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(soldier5, 0.8f));
                break;
            case 17:
                string str6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier6 = (GameObject)Instantiate(Resources.Load(str6));
                soldier6.transform.SetParent(point, false);
                soldier6.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                soldier6.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.45f, -0.25f);
                y = 0;
                soldier6.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier6.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier6.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier6.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                soldier6.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                soldier6.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier6.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(soldier6, 0.8f));
                break;
            // Id 19 is a larger melee attacker at 0.75 scale. It runs 0.1 units below the hit
            // point and stops farther out, with x in −0.6…−0.5. The timing is the same as id 12.
            case 19:
                string str7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject soldier7 = (GameObject)Instantiate(Resources.Load(str7));
                soldier7.transform.SetParent(point, false);
                soldier7.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                soldier7.GetComponent<SwapColor>().Show(j);
                x = Random.Range(-0.6f, -0.5f);
                y = -0.1f;
                soldier7.transform.localPosition = new Vector3(-7f, y, -0.01f);
                soldier7.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier7.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                soldier7.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // The scale is restored to positive 0.75, not 0.5, so the larger size is kept when
                // it turns back.
                soldier7.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                soldier7.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                soldier7.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(soldier7, 0.8f));
                break;
            // Id 20: an enemy ship rams. A full fight-unit prefab for the enemy's Mold is spawned,
            // mirrored, and driven directly rather than through its own methods. The sequence
            // takes 1.3 s, then the ship backs off to x = −6 over 0.6 s.
            case 20:
                string str8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject shipAttack1 = (GameObject)Instantiate(Resources.Load(str8));
                shipAttack1.transform.SetParent(point, false);
                shipAttack1.transform.localScale = new Vector3(-1f, 1f, 1f);
                // SetTroop on the spawned unit applies the enemy's faction color to its body.
                shipAttack1.GetComponent<IFightUnit>().SetTroop(enemy);
                x = Random.Range(-1f, -0.8f);
                y = 0.16f;
                shipAttack1.transform.localPosition = new Vector3(-10f, y, -0.01f);
                shipAttack1.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Find returns null when the child is missing. The prefab's first child must
                // contain a "lastFire" child, and later a "weapon1" child with at least one child.
                Animator[] shipLastFire1 = shipAttack1.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator a in shipLastFire1)
                {
                    a.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                shipAttack1.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject attackEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented to the spawned ship's weapon, so it moves with the
                // ship and goes when the ship is handed to SelfDestroy.
                attackEffect.transform.SetParent(shipAttack1.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship attacks use the larger explosion in place of HitEffect.
                StartCoroutine(HitEffectBig(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship only backs off to x = −6 over 0.6 s, the same delay given to
                // SelfDestroy.
                shipAttack1.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(shipAttack1, 0.6f));
                break;
            // Id 21 is the same ram with a drill effect. It stops slightly farther out, with x in
            // −1.2…−1, and waits 0.2 s instead of 0.1 s before the hit, for 1.4 s in total.
            case 21:
                string str9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject shipAttack2 = (GameObject)Instantiate(Resources.Load(str9));
                shipAttack2.transform.SetParent(point, false);
                shipAttack2.transform.localScale = new Vector3(-1f, 1f, 1f);
                shipAttack2.GetComponent<IFightUnit>().SetTroop(enemy);
                x = Random.Range(-1.2f, -1f);
                y = 0.16f;
                shipAttack2.transform.localPosition = new Vector3(-10f, y, -0.01f);
                shipAttack2.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] shipLastFire2 = shipAttack2.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator a in shipLastFire2)
                {
                    a.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                shipAttack2.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject attackEffect2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                attackEffect2.transform.SetParent(shipAttack2.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(point));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                shipAttack2.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(shipAttack2, 0.6f));
                break;
        }
        // Nothing in this branch is awaited. EnemyHit returns right after starting the death
        // coroutines, and hiding happens 1.5 s later through ActiveFalse.
        if (dead)
        {
            GameObject blust2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust2.transform.SetParent(point, false);
            blust2.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust2.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // "dead" replaces whatever the switch left playing on the body.
            commonAnim.Play("dead");
            // The break parts disabled in Awake are enabled here and all play "hurt".
            for (int l = 0; l < breakPart.Length; l++)
            {
                breakPart[l].enabled = true;
                breakPart[l].Play("hurt");
            }
            // DeadEffect spawns its last small hit at 1.25 s and DeadBlust its last explosion at
            // 1.2 s, both before ActiveFalse hides the object at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling these animators stops their updates, so the engine glows freeze instead of
            // looping through death.
            for (int l = 0; l < lastFire.Length; l++)
            {
                lastFire[l].enabled = false;
            }
            // Started last, but it runs alongside the two effect coroutines rather than after
            // them.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Deactivating the GameObject stops every coroutine still running on this component. That is
    /// why the death effects are timed to finish within 1.5 s.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop for the dive checks and tints the body by faction through its SwapColor
    /// component. The faction is passed here without the cap that EnemyHit applies.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Reports a fixed count of one, whatever the troop's state.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact at a random offset of up to ±0.1 in x and y around the given point. Yielding on
    /// the started coroutine makes HitEffect finish only when SelfDestroy, given 0.7 s, does.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject ca = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        ca.transform.SetParent(hitPoint, false);
        ca.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        ca.transform.localPosition = new Vector3(x, y, 0);
        ca.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(ca, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but uses the "blustS" explosion prefab, its "blust" state and the larger
    /// explosion sound. Used for ship attacks.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject ca = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        ca.transform.SetParent(hitPoint, false);
        ca.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        ca.transform.localPosition = new Vector3(x, y, 0);
        ca.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(ca, 0.7f));
    }

    /// <summary>
    /// Five small impacts 0.25 s apart, each at a fresh random hit point, at 0.25, 0.5, 0.75, 1.0
    /// and 1.25 s.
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
    /// Three explosions 0.4 s apart, at 0.4, 0.8 and 1.2 s, each at a fresh random hit point with a
    /// ±0.1 offset. It repeats HitEffectBig inline, but each explosion is started without waiting
    /// on its removal.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform point = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject ca = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            ca.transform.SetParent(point, false);
            ca.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            ca.transform.localPosition = new Vector3(x, y, 0);
            ca.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(ca, 0.7f));
        }
    }

}
