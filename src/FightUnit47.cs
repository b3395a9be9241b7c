/*
 * Plays one battle unit's visual part in a fight: idle and exhaust animators, an entry slide, its
 * own volleys, each kind of incoming hit, and a death sequence when a hit is fatal. Each public
 * step is a coroutine, so the caller orders them by yielding on them and resumes only after that
 * step's waits have run. Incoming effects are loaded from Resources and parented under one of the
 * unit's own hit or field points. They are then handed to FightController.SelfDestroy or Destroy,
 * while commonAnim moves between its "normal", "hit" and "dead" states. A fatal hit starts several
 * overlapping effect coroutines and deactivates the object 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fight unit47.
/// </summary>
public class FightUnit47 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Mount points for the single-target volley; Attack(0) spawns one launch effect under each, so
    /// with an empty array that attack only plays its 1 second wait.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Mount points for the salvo; Attack(1) fires from them one after another, 0.1 seconds apart,
    /// in array order.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact anchors that EnemyHit, DeadEffect and DeadBlust pick from with Random.Range(0,
    /// Length); on an empty array that yields index 0 and the lookup throws, so this must hold at
    /// least one point.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for shield effects, read only when a shielded hit from weapon 1 or 10 arrives; in
    /// that case it must not be empty.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage-part animators that Awake disables and that only the death branch of EnemyHit turns
    /// back on to play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine exhaust animators; each public coroutine restarts them with "lastFire", and the death
    /// branch disables them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator whose "normal", "hit" and "dead" states follow what the unit is going through.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Assigned by SetTroop, whose Faction picks the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Renderer whose SwapColor component SetTroop recolours.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Sets the starting look when the object is created: damage parts frozen, exhaust running,
    /// body idle.
    /// </summary>
    void Awake()
    {
        // A disabled Animator does not advance, so the damage parts hold their first pose until
        // death enables them.
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        for (int i = 0; i < lastFire.Length; i++)//尾焰
            lastFire[i].enabled = true;
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Off-stage start for the entry slide, 5 units along local x from the stand position.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0, 0);
    /// <summary>
    /// Resting local position where Move ends and to which Stand snaps.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Slides the unit from beginPoint to standPoint with a duration argument of 1 and waits the
    /// same 1 second, so a caller yielding on this resumes when the slide is meant to be over.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)//尾焰
            lastFire[i].Play("lastFire");
        // The position is forced first so the slide always starts from x 5, even if an earlier
        // call left the unit somewhere else.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Puts the unit at standPoint at once, for rounds where it should already be in place without
    /// the slide.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)//尾焰
            lastFire[i].Play("lastFire");
        transform.localPosition = standPoint;
        // yield return 0 suspends for one frame only, so a caller yielding on Stand resumes on the
        // next frame.
        yield return 0;
    }

    //攻击 单攻和炸射 武器1单攻 武器2炸射
    public IEnumerator Attack(int weaponOrder)//0单攻 1炸射
    {
        // A weaponOrder of 0 fires the launch from every weapon1 point at once, and 1 fires the
        // salvo from the weapon2 points in turn. Any other value only restarts the exhaust and
        // ends immediately.
        for (int i = 0; i < lastFire.Length; i++)//尾焰
            lastFire[i].Play("lastFire");
        if (weaponOrder == 0)//单攻 激光 舰队齐射  炸射武器2 导弹齐射
        {
            // All launches here are created in the same frame: with 3 points, three effects and
            // three sounds start together, followed by one shared 1 second wait.
            for (int i = 0; i < weapon1Points.Length; i++)
            {

                // Resources.Load returns null for a path it cannot find, and instantiating null
                // throws, so this prefab must exist under a Resources folder.
                GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                // Passing false to SetParent keeps the prefab's local offset relative to the mount
                // point instead of its world placement, so the effect sits on that mount.
                obj.transform.SetParent(weapon1Points[i], false);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                obj.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // The effect goes to FightController.SelfDestroy with a 1 second delay, the same
                // as the wait after the loop.
                StartCoroutine(FightController.SelfDestroy(obj, 1f));
            }
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {

                GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
                obj.transform.SetParent(weapon2Points[i], false);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                obj.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(obj, 1f));
                // Waiting inside the loop staggers the launches: with 4 points they start at 0,
                // 0.1, 0.2 and 0.3 seconds, and the call ends at 0.4 + 1 = 1.4 seconds.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    //敌袭
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)//尾焰
            lastFire[i].Play("lastFire");
        // Factions above 16 are replaced with 0 before they reach SwapColor on the melee soldiers;
        // 20 becomes 0, while 16 and below pass through unchanged.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        // One impact point is chosen per call and shared by the branch's effect, its follow-up
        // burst and the death blast, so they land on the same spot.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Dispatches on the attacker's weapon id, and each branch's waits add up to its length.
        // Laser and wave take 0.3 seconds when shielded and 0.4 when not, shells take 0.8, melee
        // 1.6 (1.7 for case 17), ram 1.3 and drill 1.4. Ids with no case, such as 2 to 5 and 18,
        // play nothing and go straight to the death check.
        switch (enemyWeapon.id)
        {
            case 1://激光
                // With a shield the hit stops at a field point: the field effect shows, its sound
                // follows 0.1 seconds after the beam sound, and commonAnim is never set to "hit".
                if (shield)
                {
                    // This point is drawn separately from hitPoint, so the shield can flash
                    // somewhere other than where a death blast would appear.
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject fieldEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    fieldEf.transform.SetParent(fieldPoint, false);
                    fieldEf.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    fieldEf.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    // The field effect is passed to SelfDestroy with 0.6 seconds, longer than the
                    // 0.3 seconds this branch waits.
                    StartCoroutine(FightController.SelfDestroy(fieldEf, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // Without a shield, the beam effect, a jittered burst from HitEffect and the
                    // body's "hit" state are layered within 0.1 seconds.
                    GameObject hitEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    hitEf.transform.SetParent(hitPoint, false);
                    // Full width but half height, unlike the 0.5 by 0.5 launch effects.
                    hitEf.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    hitEf.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // Started without waiting, so the burst plays alongside the beam instead of
                    // delaying it.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(hitEf, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Both shield outcomes reach this line and return the body to idle, even when dead
                // is true; the death branch below then switches it to "dead".
                commonAnim.Play("normal");
                break;
            // Shell cases 6 to 9 follow one pattern. The projectile is created at local x -10
            // under the hit point at a random height between -0.1 and 0.1, and MoveToLocal takes
            // it for 0.5 seconds to a random x just short of the point. It is destroyed as the
            // burst starts.
            case 6://巨炮
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the prefab horizontally.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The destination x lies between -0.7 and -0.5, so the shell stops slightly before
                // the impact point rather than on it.
                float rand1 = Random.Range(-0.7f, -0.5f);
                // The same rand1Y is used for the start and the end, so the flight stays level.
                float rand1Y = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, rand1Y, 0f);
                cannon.transform.MoveToLocal(new Vector3(rand1, rand1Y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroy removes the shell in the same frame the burst is started, so the burst
                // takes its place.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Unlike the other shells, the missile plays its own "fly" state and stops closer in,
            // between -0.2 and 0 in x.
            case 7://反战导弹
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float rand2 = Random.Range(-0.2f, 0f);
                float rand2Y = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, rand2Y, 0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(rand2, rand2Y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and ranges as case 6, using the fortShell prefab.
            case 8://方尖碑
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float rand3 = Random.Range(-0.7f, -0.5f);
                float rand3Y = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, rand3Y, 0f);
                fort.transform.MoveToLocal(new Vector3(rand3, rand3Y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and ranges as case 6, using the railgunShell prefab.
            case 9://电磁炮弹
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float rand4 = Random.Range(-0.7f, -0.5f);
                float rand4Y = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, rand4Y, 0f);
                rail.transform.MoveToLocal(new Vector3(rand4, rand4Y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Follows case 1 step for step with the wave prefabs and wave sound; the shield sound
            // is still beamField.
            case 10://波动
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject fieldEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    fieldEf.transform.SetParent(fieldPoint, false);
                    fieldEf.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    fieldEf.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(fieldEf, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject hitEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    hitEf.transform.SetParent(hitPoint, false);
                    hitEf.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    hitEf.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(hitEf, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Melee cases 11 to 17 spawn the attacker's own soldier prefab, chosen by
            // enemy.unit.Mold; Mold 3, for example, loads CloseSoldiers/unit3. The soldier is
            // coloured with the clamped faction and runs in from x -7 over 0.8 seconds. It then
            // plays "attack", and the burst and body reaction follow after the swing delay.
            case 11://大刀
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // GetComponent returns null when the component is missing, so every soldier prefab
                // used here must carry SwapColor or this call throws.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                float rand5 = Random.Range(-0.3f, -0.2f);
                float rand5Y = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7, rand5Y, -0.01f);
                // The animator is looked up on the prefab's first child, so each soldier prefab
                // must keep its animated part at child index 0.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(rand5, rand5Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead is true the body is left in "hit", so the death branch can switch to
                // "dead" without a visible return to idle.
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Making the x scale positive again turns the soldier around before it runs back
                // out to x -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, rand5Y, -0.01f), 0.8f, EasingEquations.Linear);
                // The run back is not awaited: SelfDestroy is started with 0.8 seconds, the same
                // as the run, and EnemyHit moves straight on to the death check.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same sequence as case 11, except that the burst comes 0.3 seconds after the swing
            // and the reaction holds for 0.4.
            case 12://战斧
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float rand6 = Random.Range(-0.3f, -0.2f);
                float rand6Y = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7, rand6Y, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(rand6, rand6Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, rand6Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same timing as case 11, with a wider stopping range of -0.4 to -0.2.
            case 13://长矛
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float rand7 = Random.Range(-0.4f, -0.2f);
                float rand7Y = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7, rand7Y, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(rand7, rand7Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, rand7Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same timing as case 11, stopping between -0.35 and -0.2.
            case 14://匕首
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float rand8 = Random.Range(-0.35f, -0.2f);
                float rand8Y = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7, rand8Y, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(rand8, rand8Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, rand8Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Stops farther out, between -0.75 and -0.6, and uses the 0.3 and 0.4 waits of case
            // 12.
            case 15://大戟
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float rand9 = Random.Range(-0.75f, -0.6f);
                float rand9Y = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7, rand9Y, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(rand9, rand9Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, rand9Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Stops between -0.45 and -0.25 and uses the 0.3 and 0.4 waits of case 12.
            case 16://长剑
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float rand10 = Random.Range(-0.45f, -0.25f);
                float rand10Y = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7, rand10Y, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(rand10, rand10Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, rand10Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger soldier at 0.75 scale, placed 0.1 lower and stopping between -0.6 and -0.5.
            // Both the swing and the reaction wait 0.4 seconds, so this case lasts 1.7 seconds.
            case 17://泰坦之矛
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float rand11 = Random.Range(-0.6f, -0.5f);
                float rand11Y = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, rand11Y, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(rand11, rand11Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, rand11Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ram and drill (cases 19 and 20) bring in a whole fight-unit prefab chosen by
            // enemy.unit.Mold, so Mold 5 loads Prefabs/Battle/Fight/fightUnit5. It is mirrored,
            // enters from x -10 and retreats only to x -6.
            case 19://撞角
                GameObject ramShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                // The spawned prefab must carry an IFightUnit component; its own SetTroop receives
                // the attacker's troop, so the faction goes in here without the above-16 clamp.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float rand12 = Random.Range(-1f, -0.8f);
                float rand12Y = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, rand12Y, -0.01f);
                // The spawned prefab's child 0 must contain children named "lastFire" and
                // "weapon1"; Transform.Find returns null otherwise, and the calls that follow
                // would throw.
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFiresRam = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                // Every exhaust animator on the attacking ship is switched to "lastFireBig" for
                // the charge.
                foreach (Animator anim in lastFiresRam)
                    anim.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(rand12, rand12Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented under the spawned ship's first weapon mount, so it
                // stays on the ship as the ship moves.
                ramEf.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // HitEffectBig gives a larger burst and sound than the HitEffect used by the shell
                // and melee branches.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat to x -6 is not awaited, and SelfDestroy receives the same 0.6
                // seconds as the move.
                ramShip.transform.MoveToLocal(new Vector3(-6, rand12Y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as the ram, except that it stops farther out, between -1.2 and -1, and waits
            // 0.2 seconds after the drill effect instead of 0.1.
            case 20://钻头
                GameObject drillShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float rand13 = Random.Range(-1.2f, -1f);
                float rand13Y = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, rand13Y, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFiresDrill = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFiresDrill)
                    anim.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(rand13, rand13Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEf.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, rand13Y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            default:
                break;
        }
        // Runs after whichever branch finished, including ids with no case. It puts the large
        // blast on the same hitPoint, enables the damage parts and starts the staggered bursts.
        // EnemyHit returns right after starting them and does not wait for them.
        if (dead)
        {
            GameObject blustL = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustL.transform.SetParent(hitPoint, false);
            blustL.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blustL.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // "dead" replaces whatever "normal" or "hit" state this call set earlier.
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the exhaust animators freezes them on their current frame rather than
            // playing another state.
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].enabled = false;
            // The 1.5 second delay is longer than DeadEffect (last burst at 1.25 seconds) and
            // DeadBlust (last blast at 1.2 seconds), so every burst has been created before the
            // object is hidden.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 seconds after the death branch starts it.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    //为战斗单位赋予兵种单位，例如要将一个瑞法步兵战舰单位所代表的具体兵力和阵营设定显示在其表现上时使用
    public void SetTroop(Troop t)
    {
        // Stores the troop and recolours the body by its faction. EnemyHit also calls this on the
        // ram and drill ships it spawns.
        troop = t;
        // Unlike the melee soldiers in EnemyHit, this passes the faction through without the
        // above-16 clamp.
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    //返回小兵数
    public int SoldierNum()
    {
        // Returns 1 whatever the troop holds.
        return 1;
    }

    //范围击中特效
    private IEnumerator HitEffect(Transform hitPoint)
    {
        // Small burst under the given point, offset by up to 0.1 in x and y so that repeated
        // bursts on one point do not overlap exactly.
        GameObject hitEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEf.transform.SetParent(hitPoint, false);
        hitEf.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float randX = Random.Range(-0.1f, 0.1f);
        float randY = Random.Range(-0.1f, 0.1f);
        hitEf.transform.localPosition = new Vector3(randX, randY, 0);
        hitEf.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on SelfDestroy makes this coroutine last as long as that one; callers start it
        // without waiting, so none of them is delayed.
        yield return StartCoroutine(FightController.SelfDestroy(hitEf, 0.7f));
    }

    /// <summary>
    /// Same steps as HitEffect with the blustS prefab, the bigBlust sound and the "blust" state,
    /// used for the ram and drill impacts.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEf.transform.SetParent(hitPoint, false);
        hitEf.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float randX = Random.Range(-0.1f, 0.1f);
        float randY = Random.Range(-0.1f, 0.1f);
        hitEf.transform.localPosition = new Vector3(randX, randY, 0);
        hitEf.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEf, 0.7f));
    }

    //死亡特效
    private IEnumerator DeadEffect()
    {
        // Five small bursts at random hit points, at 0.25, 0.5, 0.75, 1.0 and 1.25 seconds after
        // the death branch starts.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            // The point is drawn again for each burst, so several bursts can fall on the same
            // point.
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }

    private IEnumerator DeadBlust()
    {
        // Three larger blasts at 0.4, 0.8 and 1.2 seconds, falling between DeadEffect's smaller
        // bursts.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blustS = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustS.transform.SetParent(hitPoint, false);
            blustS.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float randX = Random.Range(-0.1f, 0.1f);
            float randY = Random.Range(-0.1f, 0.1f);
            blustS.transform.localPosition = new Vector3(randX, randY, 0);
            blustS.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Each blast is passed to SelfDestroy with 0.7 seconds, the same delay HitEffect uses.
            StartCoroutine(FightController.SelfDestroy(blustS, 0.7f));
        }
    }
}
