/*
 * Plays the battle-screen animations for one fighting unit and implements IFightUnit so a battle
 * driver can run its coroutines: Move slides the unit in, Stand places it at once, Attack fires
 * one missile launch per weapon point, and EnemyHit stages the incoming attack chosen by the enemy
 * weapon's id. Effects are loaded from Resources, parented under this unit's inspector-assigned
 * points, and removed later through FightController.SelfDestroy. If EnemyHit reports a death, it
 * starts damage animations and staggered explosions, then deactivates the object after 1.5
 * seconds. The lastFire animators are restarted at the top of every public coroutine, and the
 * breakPart animators stay off until death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightUnit51 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Local start position for Move, 5 units along x from standPoint; the unit glides from here to
    /// the origin.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0, 0);
    private Vector3 standPoint = new Vector3(0f, 0, 0);
    /// <summary>
    /// One missile launch is spawned per entry, in array order, so the length of this array sets
    /// how long Attack takes.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// EnemyHit and the death bursts index this array with Random.Range(0, Length), whose integer
    /// upper bound is exclusive, so every index is valid. It must hold at least one transform,
    /// though, or the lookup throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Only read on a shielded hit by weapon id 1 or 10, with the same random-index rule and the
    /// same non-empty requirement as hitPoints.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// These animators are disabled in Awake and enabled only in the death branch of EnemyHit,
    /// where they play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Each one is restarted on its "lastFire" state at the start of every public coroutine. The
    /// death branch disables them all.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// The body animator: the code drives it only through the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set only by SetTroop. It holds the troop this unit represents, whose faction tints the body.
    /// </summary>
    private Troop troop;
    public SpriteRenderer body;

    /// <summary>
    /// Puts every animator in its idle setup before any coroutine runs. Damage parts are frozen,
    /// lastFire animators are running, and the body starts on "normal".
    /// </summary>
    void Awake()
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
    /// Entry animation: the unit jumps to beginPoint, then glides to standPoint. The coroutine
    /// finishes only after the 1-second wait, so a caller that yields on it resumes when the glide
    /// has had its full duration.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Setting the position before the move makes the glide always start from (5,0,0), wherever
        // the unit was left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit at standPoint with no glide. It yields for a single frame so it can be
    /// awaited like the other coroutines.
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

    //weapon用于显示伤害数字，这里用不上
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Launches are spaced 0.1 s apart and then followed by a 1 s tail. With three weapon
        // points, for example, the coroutine takes 3 × 0.1 + 1 = 1.3 s.
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            // Resources.Load returns an Object, which Instantiate clones. The cast to GameObject
            // assumes the prefab exists at this path.
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
            // Passing false keeps the prefab's local transform, so the effect appears at the
            // weapon point itself and the scale set next is relative to it.
            effect.transform.SetParent(weaponPoints[i], false);
            effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            effect.GetComponent<Animator>().Play("launch");
            SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
            // SelfDestroy is started, not awaited, so each launch removes itself after 1 s while
            // the loop goes on to the next weapon point.
            StartCoroutine(FightController.SelfDestroy(effect, 1f));
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Stages how the enemy's weapon lands on this unit, choosing the visuals by enemyWeapon.id.
    /// The shield flag only matters for ids 1 and 10, and dead decides whether the body returns to
    /// "normal" and whether the death sequence runs. The dodge argument is never read. The
    /// coroutine returns once its own waits are done; departing attackers and lingering effects are
    /// cleaned up by coroutines it has started.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        //阵营超出范围时做一个转换
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // A copy of the enemy's faction that is passed to SwapColor for spawned soldiers. Any
        // value above 16 becomes 0, so 17 turns into 0 while 16 stays 16.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }

        // One random hit point is picked per call and shared by the impact, the hit effects and
        // any death explosion below, so they all land at the same spot.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        int wpid = enemyWeapon.id;


        // Ids without a case (such as 2–5 or 18) skip every animation; only the death block after
        // the switch can still run for them.
        switch (wpid)
        {
            //光矛
            case 1:
                // A shielded hit shows a field effect at a random field point instead of the body
                // hit animation. This branch takes 0.3 s in total, and the field is removed at 0.6
                // s, after the coroutine has moved on.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    field.transform.SetParent(fieldPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // An unshielded hit plays the impact at the hit point. The body shows "hit"
                    // for 0.3 s, which is 0.4 s after the start counting the first wait.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    field.transform.SetParent(hitPoint, false);
                    // The x scale is double the y scale, which stretches the impact sprite
                    // horizontally.
                    field.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The small hit burst runs in parallel and is not awaited.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Runs after either branch, even when dead is true. In that case the death block
                // below immediately replaces this with "dead".
                commonAnim.Play("normal");
                break;
            //加农炮
            case 6:
                // A shell starts 10 units to the left of the hit point and flies in over 0.5 s.
                // When the wait ends it is destroyed on arrival and the impact plays.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the sprite so it faces along its flight to the
                // right.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The landing x is random between -0.7 and -0.5, and the y offset is used for both
                // the start and the end, so the flight is horizontal. For example, ranY = 0.05
                // gives a path from (-10, 0.05) to about (-0.6, 0.05).
                var posx = UnityEngine.Random.Range(-0.7f, -0.5f);
                var ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, ranY, 0f);
                cannon.transform.MoveToLocal(new Vector3(posx, ranY, 0f), 0.5f, EasingEquations.Linear);
                // This wait matches the 0.5 s flight, so Destroy runs when the shell reaches its
                // target.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //导弹发射器 导弹艇专用武器
            case 7:
                // Same flight pattern as case 6, but this prefab plays its own "fly" animation. It
                // also lands closer, between x = -0.2 and 0.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                var mspx = UnityEngine.Random.Range(-0.2f, 0);
                var mysY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, mysY, 0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(mspx, mysY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //要塞炮 要塞专用武器
            case 8:
                // Identical in timing and geometry to case 6; only the prefab differs.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                var fortpx = UnityEngine.Random.Range(-0.7f, -0.5f);
                var fortY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, fortY, 0f);
                fort.transform.MoveToLocal(new Vector3(fortpx, fortY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //导轨炮 超武舰队专用武器
            case 9:
                // Identical in timing and geometry to case 6; only the prefab differs.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                var railpx = UnityEngine.Random.Range(-0.7f, -0.5f);
                var railY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, railY, 0f);
                rail.transform.MoveToLocal(new Vector3(railpx, railY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //水波
            case 10:
                // Mirrors case 1 step for step, with the wave field and hit prefabs and the wave
                // sound.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    field.transform.SetParent(fieldPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            //评分刀片兵
            case 11:
                // The melee soldier prefab is picked by the enemy unit's Mold, so a prefab named
                // "unit" plus that value must exist in this folder. Cases 12 through 17 use the
                // same path rule.
                string bladeSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladeSoldierpath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Tints the soldier with the converted faction from above, not with the raw
                // enemy.Faction.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                var bladepos = UnityEngine.Random.Range(-0.3f, -0.2f);
                var bladeposy = 0f;
                // The soldier starts 7 units to the left. A z of -0.01 draws it slightly in front
                // of the hit point's other children.
                bladeSoldier.transform.localPosition = new Vector3(-7f, bladeposy, -0.01f);
                // The soldier's animator sits on its first child rather than on the root, which is
                // what MoveToLocal and the scale changes act on.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladepos, bladeposy, -0.01f), 0.8f, EasingEquations.Linear);
                // The wait equals the 0.8 s approach, so "attack" starts on arrival.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // From the start, impact comes at 0.8 + 0.4 = 1.2 s, the body shows "hit" until
                // 1.5 s, and the retreat begins at 1.6 s.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A dying unit is left on "hit"; the death block after the switch then switches it
                // to "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Making the x scale positive flips the soldier to face left before it runs back.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, bladeposy, -0.01f), 0.8f, EasingEquations.Linear);
                // The coroutine does not wait for the retreat. The soldier is removed 0.8 s later,
                // when its walk back to x = -7 ends.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            //评分战斧兵
            case 12:
                // Same sequence as case 11, but impact comes 0.3 s after the attack starts and the
                // body holds "hit" for 0.4 s. The sound is "blade" instead of "bigBlade".
                string axeSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axeSoldierpath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                var axepos = UnityEngine.Random.Range(-0.3f, -0.2f);
                var axeposy = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, axeposy, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axepos, axeposy, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, axeposy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            //评分长矛兵
            case 13:
                // Same timings as case 11, with a wider random stopping range from -0.4 to -0.2
                // and the "blade" sound.
                string spearSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearSoldierpath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                var spearpos = UnityEngine.Random.Range(-0.4f, -0.2f);
                var spearposy = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f, spearposy, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearpos, spearposy, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, spearposy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            //评分匕首兵
            case 14:
                // Same timings as case 13; only the stopping range, -0.35 to -0.2, differs.
                string daggerSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerSoldierpath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                var daggerpos = UnityEngine.Random.Range(-0.35f, -0.2f);
                var daggerposy = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, daggerposy, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerpos, daggerposy, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, daggerposy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            //评分戟兵
            case 15:
                // Uses case 12's 0.3 s / 0.4 s timing. It stops farther out, between -0.75 and
                // -0.6.
                string halberdSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdSoldierpath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                var halberdpos = UnityEngine.Random.Range(-0.75f, -0.6f);
                var halberdposy = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, halberdposy, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdpos, halberdposy, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, halberdposy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            //评分短剑兵
            case 16:
                // Same timing as case 15, stopping between -0.45 and -0.25.
                string swordSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordSoldierpath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                var swordpos = UnityEngine.Random.Range(-0.45f, -0.25f);
                var swordposy = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, swordposy, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordpos, swordposy, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, swordposy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            //评分泰坦兵
            case 17:
                // Drawn at 0.75 scale instead of 0.5, and 0.1 lower on y. Impact comes at 1.2 s
                // and the body holds "hit" for 0.4 s.
                string titanSoldierpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanSoldierpath));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                var titanpos = UnityEngine.Random.Range(-0.6f, -0.5f);
                var titanposy = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f, titanposy, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanpos, titanposy, -0.01f), 0.8f, EasingEquations.Linear);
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
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, titanposy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;

            //巡洋舰撞击和钻机没法做动画，用战斗画面替代
            //巡洋舰撞击
            case 19:
                // Instead of an effect prefab, a full fight-unit prefab for the enemy's Mold is
                // spawned, mirrored, at the hit point. It then rams or drills in.
                string ramShippath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramShippath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                // Going through the IFightUnit interface lets any unit prefab be used. Its
                // SetTroop tints the spawned ship with the enemy's faction, unconverted.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                var rampos = UnityEngine.Random.Range(-1f, -0.8f);
                var ramposy = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10f, ramposy, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The spawned prefab must have a first child that contains a "lastFire" transform.
                // All animators found under it switch to "lastFireBig" during the charge.
                var ramLastFire = ramShip.transform.GetChild(0).Find("lastFire");
                var ramFires = ramLastFire.GetComponentsInChildren<Animator>();
                foreach (var fire in ramFires)
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(rampos, ramposy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented under the first child of "weapon1" on the spawned
                // ship, so it travels with the ship.
                GameObject ramewapon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramewapon.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Uses the larger burst instead of HitEffect, started 0.9 s in.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6 over 0.6 s and is removed when that move ends.
                // The coroutine does not wait for this.
                ramShip.transform.MoveToLocal(new Vector3(-6f, ramposy, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            //钻机
            case 20:
                // Same as case 19 apart from the drill effect, a closer stop between -1.2 and -1,
                // and a 0.2 s delay before impact instead of 0.1 s.
                string drillShippath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillShippath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                var drilllpos = UnityEngine.Random.Range(-1.2f, -1f);
                var drillposy = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, drillposy, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var drillLastFire = drillShip.transform.GetChild(0).Find("lastFire");
                var drillFires = drillLastFire.GetComponentsInChildren<Animator>();
                foreach (var fire in drillFires)
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drilllpos, drillposy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillewapon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillewapon.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6f, drillposy, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Runs after any case, including unmatched ids. A large explosion plays at the same hit
        // point, and the body switches to "dead".
        if (dead)
        {
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            effect.transform.SetParent(hitPoint, false);
            effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            //破损显示
            for (int i = 0; i < breakPart.Length; i++)
            {
                // Re-enabling is needed because Awake disabled these animators; "hurt" is their
                // only state used here.
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Both chains run in parallel. Small hits come at 0.25 s steps up to 1.25 s, and three
            // big bursts come at 0.4 s steps up to 1.2 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Stopping the engine fires leaves them frozen while the wreck explodes.
                lastFire[i].enabled = false;
            }
            // Not awaited, so EnemyHit returns at once and the object disappears 1.5 s later,
            // after the last burst from both chains has been spawned.
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// 后置死亡效果
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        // Deactivating the GameObject also stops any coroutines still running on this component.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Besides storing the troop, this tints the body from the raw Faction. It is not passed
    /// through the range conversion used in EnemyHit. It requires body to carry a SwapColor
    /// component.
    /// </summary>
    public void SetTroop(Troop t)
    {
        this.troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    //士兵数不重要 返回一个即可
    public int SoldierNum()
    {
        return 1;
    }

    //被击特效
    private IEnumerator HitEffect(Transform hitPoint)
    {
        // A small burst at a random offset of up to ±0.1 on x and y around the hit point, so
        // repeated hits at one point do not stack exactly.
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float px = UnityEngine.Random.Range(-0.1f, 0.1f);
        float py = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(px, py, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // The effect's lifetime is awaited here, but callers start HitEffect without yielding on
        // it, so the burst does not delay them.
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Same offset and lifetime rules as HitEffect, using the larger burst prefab, its "blust"
        // state and the big explosion sound.
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float px = UnityEngine.Random.Range(-0.1f, 0.1f);
        float py = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(px, py, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }
    //死亡特效
    private IEnumerator DeadEffect()
    {
        // Five small bursts, each waiting 0.25 s and then picking a fresh random hit point, so the
        // first appears 0.25 s after death.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    private IEnumerator DeadBlust()
    {
        // Three big bursts at 0.4 s steps, with the same prefab, offset and 0.7 s lifetime as
        // HitEffectBig. They are inlined so the point is chosen fresh for each one.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            effect.transform.SetParent(hitPoint, false);
            effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float px = UnityEngine.Random.Range(-0.1f, 0.1f);
            float py = UnityEngine.Random.Range(-0.1f, 0.1f);
            effect.transform.localPosition = new Vector3(px, py, 0f);
            effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
        }
    }

}
