/*
 * Plays the battle visuals of one unit: an entry slide, idling, two attack volleys and its
 * reaction to an incoming hit. Every public coroutine first replays the lastFire animators. It
 * then loads effect prefabs from Resources, parents them to marker transforms assigned in the
 * Inspector, moves them, and schedules their removal through FightController.SelfDestroy. EnemyHit
 * picks one random hit point per call and chooses the incoming effect by the attacker's weapon id.
 * When dead is true, EnemyHit then runs a death sequence that deactivates this GameObject 1.5
 * seconds later. SetTroop stores the troop and recolours the body by faction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// EnemyHit also reaches spawned ship prefabs through IFightUnit to call SetTroop on them, so those
/// prefabs must implement it too.
/// </summary>
public class FightUnit9 : MonoBehaviour, IFightUnit
{ 
    //武器1出生点
    public Transform[] weapon1Points;
    //武器2出生点
    public Transform[] weapon2Points;
    //受击点
    public Transform[] hitPoints;
    //护盾点
    public Transform[] fieldPoints;

    /// <summary>
    /// Awake disables these animators, and only the death branch of EnemyHit enables them and plays
    /// "hurt", so they stay still until the unit dies.
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Replayed as "lastFire" at the start of Move, Stand, Attack and EnemyHit; the death branch
    /// disables them.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Body animator switched between the "normal", "hit" and "dead" states by EnemyHit.
    /// </summary>
    public Animator commonAnim;
    //移动开始点
    Vector3 beginPoint = new Vector3(5, 0, 0);
    //移动结束点
    Vector3 standPoint = new Vector3(0, 0, 0);
    //兵团数据
    Troop troop;

    /// <summary>
    /// Must carry a SwapColor component, which SetTroop uses to recolour the body by faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Puts the animators into their starting state before any coroutine runs: damage parts frozen,
    /// lastFire animating, body in "normal".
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
        // Enters "normal" explicitly, the same state EnemyHit returns to after a non-fatal hit.
        commonAnim.Play("normal");
    }
    //移动
    public IEnumerator Move()
    {
        // The same replay loop heads Stand, Attack and EnemyHit.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Snaps to beginPoint, five units right in local space, so the slide starts from the same
        // place whatever position the object had before.
        transform.localPosition = beginPoint;
        // MoveToLocal is given a one-second linear ease toward standPoint, the local origin.
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        // Waiting the same 1 s as the move means a caller that yields on Move resumes only once
        // the unit is in place.
        yield return new WaitForSeconds(1f);

    }
    //等待
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Places the unit at standPoint directly, with no slide.
        transform.localPosition = standPoint;
        // yield return 0 waits a single frame, so Stand completes on the next frame.
        yield return 0;
    }
    //攻击
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // weaponOrder 0 fires from every weapon1 point and 1 from every weapon2 point; any other
        // value spawns nothing, and Attack ends right after the lastFire replay.
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // The as cast yields null if the loaded asset is not a GameObject.
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")) as GameObject;

                // With worldPositionStays false, the prefab keeps its own local offset relative to
                // the weapon point.
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1);

                Animator spearAnim = spear.GetComponent<Animator>();
                spearAnim.Play("launch");
                // The 0.01 s wait staggers the launches; with 4 points the last one fires about
                // 0.03 s after the first.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Removal is started on this component with a 1 s delay and not awaited, so the
                // loop keeps firing.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
            }
            // Holds the attack for 1 s after the last launch; with 4 points the whole volley takes
            // about 4 × 0.01 + 1 = 1.04 s.
            yield return new WaitForSeconds(1f);

        }
        else if(weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // Each weapon2 point gets two effects: a muzzle fog removed after 0.5 s and a
                // shell that flies off.
                GameObject gun = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
                gun.transform.SetParent(weapon2Points[i], false);
                gun.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                // GetComponentInChildren searches the object and its children, unlike the
                // GetComponent used for beamLaunch.
                Animator gunAnim = gun.GetComponentInChildren<Animator>();
                gunAnim.Play("fog");
                StartCoroutine(FightController.SelfDestroy(gun, 0.5f));
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;

                cannon.transform.SetParent(weapon2Points[i], false);
                cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts half a unit left of the point and travels to x = -10 in 1 s,
                // the same delay after which it is destroyed.
                cannon.transform.localPosition = new Vector3(-0.5f, 0, 0);
                cannon.transform.MoveToLocal(new Vector3(-10, 0, 0), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(cannon, 1f));
                // 0.1 s between points, so the shots from different points do not all start on the
                // same frame.
                yield return new WaitForSeconds(0.1f);
            }
            // With 3 points the loop takes 0.3 s, and this wait adds 0.3 s more, so the volley
            // holds for 0.6 s.
            yield return new WaitForSeconds(0.3f);
        }
    }
    //被击
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // The reaction is then chosen by enemyWeapon.id; ids with no case play nothing here, but
        // the death branch still runs when dead is true.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One random hit point serves the whole reaction, including the death blast. The int
        // overload of Random.Range excludes its upper bound, so hitPoints needs at least one entry
        // or the indexing throws.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 become 0 before they reach SwapColor.Show for the melee
        // soldiers.
        if (faction > 16)
        {
            faction = 0;
        }
        //受到伤害动画
        int weaponIndex = enemyWeapon.id;
        switch (weaponIndex)
        {
            case 1:         //戈
                // Shielded, the effect appears at a random field point instead of the hit point,
                // and the body does not play "hit". This takes 0.3 s, against 0.1 + 0.3 = 0.4 s
                // for an unshielded hit.
                if (shield)
                {
                    // fieldPoints needs at least one entry whenever shield can be true for ids 1
                    // and 10.
                    Transform field = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject enemyFire = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField")) as GameObject;
                    enemyFire.transform.SetParent(field, false);
                    enemyFire.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    Animator fieldAnim = enemyFire.GetComponent<Animator>();
                    fieldAnim.Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The two sounds are 0.1 s apart: the shot first, then the field.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(enemyFire, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject enemyFire = null;
                    enemyFire = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    enemyFire.transform.SetParent(hitPoint, false);
                    enemyFire.transform.localScale = new Vector3(1,0.5f,1);
                    Animator enemyFireAnim = enemyFire.GetComponent<Animator>();

                    enemyFireAnim.Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // HitEffect is not awaited, so its spark and sound overlap the beam.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // Scheduled 0.1 s after spawning with a 1 s delay, so the beam lives about 1.1
                    // s.
                    StartCoroutine(FightController.SelfDestroy(enemyFire, 1f));
                    commonAnim.Play("hit");

                    yield return new WaitForSeconds(0.3f);
                }
                // Both shield branches reach here, so "normal" plays even when dead is true; the
                // death branch below then switches the body to "dead".
                commonAnim.Play("normal");
                break;
            case 6:         //炮
                // Same pattern as ids 7 to 9: the shell starts 10 units left of the hit point and
                // flies in over 0.5 s.
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the sprite to face the unit.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                // The float overload includes both ends. For example, x = -0.6 and y1 = 0.05 give
                // a start of (-10, 0.05, 0) and an end of (-0.6, 0.05, 0), a level path.
                float x = Random.Range(-0.7f, -0.5f);
                float y1 = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, y1, 0);
                cannon.transform.MoveToLocal(new Vector3(x, y1, 0), 0.5f, EasingEquations.Linear);
                // The wait equals the flight time, so the shell is destroyed on arrival and the
                // spark takes its place.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Unlike the melee and ship cases, "normal" plays here without checking dead.
                commonAnim.Play("normal");
                break;
            case 7:         //弩
                // missleHit has its own "fly" clip and lands closer in than the other shells.
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                // The int 0 converts to float, so the float overload is used and x2 falls in
                // [-0.2, 0].
                float x2 = Random.Range(-0.2f, 0);
                float y2 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, y2, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(x2, y2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:         //石炮
                // Same as id 6 with the fortShell prefab and the same landing range.
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                float x3 = Random.Range(-0.7f, -0.5f);
                float y3 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, y3, 0);
                fort.transform.MoveToLocal(new Vector3(x3, y3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:         //火铳
                // Same as id 6 with the railgunShell prefab.
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                float x4 = Random.Range(-0.7f, -0.5f);
                float y4 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, y4, 0);
                rail.transform.MoveToLocal(new Vector3(x4, y4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                // Follows id 1 with wave prefabs and the wave sound.
                if (shield)
                {
                    Transform field = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject enemyFire = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField")) as GameObject;
                    enemyFire.transform.SetParent(field, false);
                    enemyFire.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    Animator fieldAnim = enemyFire.GetComponent<Animator>();
                    fieldAnim.Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(enemyFire, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject enemyFire = null;
                    enemyFire = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    enemyFire.transform.SetParent(hitPoint, false);
                    enemyFire.transform.localScale = new Vector3(1, 0.5f, 1);
                    
                    enemyFire.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(enemyFire, 1f));
                    commonAnim.Play("hit");

                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            case 11:            //大刀
                // The prefab is chosen by the attacker's unit Mold; Mold 3, for example, loads
                // CloseSoldiers/unit3. It needs SwapColor on its root and an Animator on its first
                // child.
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(bladePath)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // x was declared in case 6 and y is declared just below. Both are scoped to the
                // whole switch block and reused by later cases, so removing case 6 or 11 would
                // leave those cases without a declaration.
                x = Random.Range(-0.3f, -0.2f);
                float y = 0;
                // Starts 7 units left of the hit point, with z -0.01 kept throughout the approach
                // and retreat.
                bladeSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The 0.8 s approach matches the wait below, so "attack" starts as the soldier
                // arrives.
                bladeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // Timeline for id 11: approach 0.8 s, strike 0.4 s, hit hold 0.3 s, then 0.1 s
                // before the retreat, 1.6 s in all.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Skipped when dead, so the body goes from "hit" straight to the "dead" clip of
                // the death branch.
                if(!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Making x scale positive turns the soldier round for the retreat.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                // The retreat is not awaited. Removal matches its 0.8 s, while EnemyHit moves
                // straight on to the death check.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            case 12:            //斧头
                // Same flow as id 11, with a 0.3 s strike and a 0.4 s hit hold.
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(axePath)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                x = Random.Range(-0.3f, -0.2f);
                y = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");

                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13:            //长枪
                // Same flow as id 11, with the blade sound and a landing x in [-0.4, -0.2].
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(spearPath)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                x = Random.Range(-0.4f, -0.2f);
                y = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            case 14:            //匕首
                // Same flow as id 11, with the blade sound and a landing x in [-0.35, -0.2].
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(daggerPath)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                x = Random.Range(-0.35f, -0.2f);
                y = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            case 15:            //戟
                // Lands farther out, in [-0.75, -0.6], with a 0.3 s strike and a 0.4 s hit hold.
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(halberdPath)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                x = Random.Range(-0.75f, -0.6f);
                y = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            case 16:            //剑
                // Lands in [-0.45, -0.25], with a 0.3 s strike and a 0.4 s hit hold.
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(swordPath)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                x = Random.Range(-0.45f, -0.25f);
                y = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            case 17:            //泰坦
                // Larger at scale 0.75 and 0.1 lower, with a 0.4 s strike and a 0.4 s hit hold:
                // 1.7 s before the retreat.
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(titanPath)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                x = Random.Range(-0.6f, -0.5f);
                y = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, y, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19:            //冲撞船
                // Loads a whole fightUnit prefab by Mold; Mold 4, for example, loads
                // Prefabs/Battle/Fight/fightUnit4.
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(ramPath)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                // Full mirror at unit scale, so the ship faces the unit.
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                // Hands the attacking troop to the spawned unit, whose root must implement
                // IFightUnit.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                x = Random.Range(-1f, -0.8f);
                y = 0.16f;
                // Starts 10 units left and 0.16 above the hit point.
                ramShip.transform.localPosition = new Vector3(-10, y, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab's first child must hold a "lastFire" object and a "weapon1" object
                // with a child, or Find and GetChild fail.
                Animator[] fire2 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in fire2)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // Parented under the ship's weapon point, so the effect moves with the ship and
                // goes when the ship is destroyed.
                GameObject ram = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                ram.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship cases use the heavier HitEffectBig instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Pulls back only to x = -6 over 0.6 s, and the ship is removed as that move ends.
                ramShip.transform.MoveToLocal(new Vector3(-6, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20:            //钻孔船
                // Same as id 19 with drillEffect, a landing x in [-1.2, -1] and a 0.2 s drill
                // before the heavy hit.
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(drillPath)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                x = Random.Range(-1.2f, -1f);
                y = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, y, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] fire = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in fire)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drill = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drill.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Ids with no case, such as 2 to 5 and 18, show no hit reaction.
            default:
                break;
        }

        //死亡
        if (dead)
        {
            // Runs after whichever hit reaction above has finished; the large blast appears at the
            // same hit point.
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);

            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            // Overrides any "normal" played by the projectile and shield cases.
            commonAnim.Play("dead");

            // Damage parts, frozen since Awake, now animate "hurt".
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // The two coroutines run concurrently: five small hits ending at 1.25 s and three
            // blasts ending at 1.2 s, both before ActiveFalse hides the object at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            for (int i = 0; i < lastFire.Length; i++)
            {
                // Disabling rather than replaying stops the lastFire animators.
                lastFire[i].enabled = false;
            }
            // Not awaited, so EnemyHit returns at once while the death effects play.
            StartCoroutine(ActiveFalse());
        }
    }
    //隐藏所有特效动画
    IEnumerator ActiveFalse()
    {
        // Deactivating hides the object and every effect parented under its points, and stops any
        // coroutine still running on this component.
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }

    //设置兵团
    public void SetTroop(Troop t)
    {
        // Keeps the troop and recolours the body to its faction at once.
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    //获取兵力
    public int SoldierNum()
    {
        // Reports one soldier whatever the troop holds.
        return 1;
    }
    //普通受击
    IEnumerator HitEffect(Transform hitPoint)
    {
        // A random offset of up to 0.1 in x and y keeps repeated hits on one point from stacking
        // exactly.
        GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;

        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f,0.75f,1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0);
        // The Animator sits on the prefab's first child.
        Animator anim = effect.transform.GetChild(0).GetComponent<Animator>();
        anim.Play("hit");

        // Yielding on SelfDestroy ends this coroutine only when the 0.7 s removal ends; callers do
        // not wait on it.
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    //重击
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        // The heavier variant: blustS prefab, big blast sound and "blust" clip, with the same
        // offset range and 0.7 s removal as HitEffect.
        GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");

        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// One small hit every 0.25 s at a random point, at 0.25, 0.5, 0.75, 1.0 and 1.25 s after the
    /// call.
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
    /// Three blasts at 0.4, 0.8 and 1.2 s; the body matches HitEffectBig, written inline.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            // A fresh random point per blast, so two blasts can land on the same point.
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;

            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            effect.transform.SetParent(hitPoint, false);
            effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            effect.transform.localPosition = new Vector3(x, y, 0);
            Animator anim = effect.transform.GetChild(0).GetComponent<Animator>();
            anim.Play("blust");

            StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
        }
    }
}
