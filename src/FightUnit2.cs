/*
 * Plays the battle animation for one ship unit: entering, standing, firing, and being hit by an
 * attacker's weapon, including dying. The caller steps through the IEnumerator methods. SetTroop
 * must come first, because Move, Stand and Attack read the stored troop to choose the diving or
 * surfaced look, and SetTroop also recolours the body by faction. EnemyHit picks one of hitPoints
 * at random, spawns the attacker's projectile, soldier or ship under it and moves it, then plays
 * the hit effects. If the unit dies, EnemyHit starts DeadEffect, DeadBlust and ActiveFalse, which
 * run side by side on this MonoBehaviour. Effects are loaded from Resources by path and passed to
 * FightController.SelfDestroy with a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit so other code can drive it through that interface. SoldierNum always
/// reports 1, whatever troop holds.
/// </summary>
public class FightUnit2 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Parent for the launch effect spawned by Attack. The effect is attached with local
    /// coordinates, so it sits at and follows this point.
    /// </summary>
    public Transform weaponPoint;
    /// <summary>
    /// Candidate anchors for incoming hits. EnemyHit, DeadEffect and DeadBlust each pick one with
    /// Random.Range(0, Length), whose int upper bound is exclusive, so any index from 0 to Length-1
    /// can come up. The array needs at least one entry, or the index lookup throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage animators. Awake disables them, and they stay off until the death branch of EnemyHit
    /// enables them and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-fire animators. Their objects are hidden while diving and shown when surfaced,
    /// "lastFire" is replayed on every hit, and the animators are disabled on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Drives the whole ship by state name: "normal", "diving", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;

    private Troop troop; //兵种
    public SpriteRenderer body;
    public GameObject dive; //上舱盖

    /// <summary>
    /// Local start of the entry move, five units along local x. Move snaps here before heading to
    /// standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0f);
    private Vector3 standPoint = new Vector3(0f, 0f, 0f);
    
    /// <summary>
    /// Disabled animators do not update, so the break parts cannot play "hurt" before death.
    /// commonAnim is forced on so its Play calls take effect from the first move.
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
    /// Entry animation: applies the diving look, jumps to beginPoint and moves to standPoint,
    /// ending after 1 second.
    /// </summary>
    public IEnumerator Move()
    {
        // Same diving check as in Stand and Attack. With the DIVING effect, the dive object shows,
        // "diving" plays and engine fire is hidden; otherwise the reverse happens. troop must
        // already be set by SetTroop, since it is dereferenced here.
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
        // Snapping to beginPoint first makes every entry start from the same spot, even if the
        // unit was left somewhere else.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        // The wait matches the 1f duration given to MoveToLocal, so a caller that yields on Move
        // resumes only after the entry move's full time.
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Puts the unit straight at standPoint with the current diving look, without any movement.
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
        transform.localPosition = standPoint;
        // yield return 0 waits a single frame, so a caller yielding on Stand resumes on the next
        // frame.
        yield return 0;
    }

    /// <summary>
    /// Refreshes the diving look, then shows a beam launch at weaponPoint with a spear sound, and
    /// returns after 1 second.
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
        // The prefab is loaded from Resources on every call. The as-cast gives null if the
        // instantiated object is not a GameObject.
        GameObject launch = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")) as GameObject;
        launch.transform.SetParent(weaponPoint, false);
        launch.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        launch.GetComponent<Animator>().Play("launch");
        SoundController.Instance.PlaySound("Effect/Fight/spear");
        // The launch object goes to SelfDestroy with 1f, and this coroutine also waits 1 second,
        // so the caller resumes as that delay runs out.
        StartCoroutine(FightController.SelfDestroy(launch, 1f));
        yield return new WaitForSeconds(1f);
    }
    //enemy是攻击者
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Every hit forces the surfaced look, whatever the troop's DIVING state, and restarts
        // "lastFire" on each engine animator.
        dive.SetActive(false);
        commonAnim.Play("normal");
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }
        // One anchor is picked per hit. Both the weapon effect and the death blast after the
        // switch use it, so the final explosion lands where the blow landed.
        int selectPoint = UnityEngine.Random.Range(0, hitPoints.Length);
        Transform hitPoint = hitPoints[selectPoint];
        // The attacker's faction, not this unit's, is what recolours spawned soldiers through
        // SwapColor.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0; //材质替换只有16个材质,17开始是特殊的材质
        }
        GameObject hit;
        float x;
        float y;
        GameObject unit;
        // The weapon id selects the animation. An id with no case plays nothing here, but the dead
        // branch after the switch still runs.
        switch (enemyWeapon.id)
        {
            // Beam (id 1) and water (id 10) share one pattern: impact sprite at scale 1 by 0.5,
            // hit flash, 0.1 second pause, handoff to SelfDestroy, then 0.3 seconds of "hit"
            // before "normal". That is 0.4 seconds in total.
            case 1: //光炮
                hit = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                hit.transform.SetParent(hitPoint, false);
                hit.transform.localScale = new Vector3(1f, 0.5f, 1f);
                hit.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                // The pause comes before SelfDestroy is started, so its 1f delay counts from 0.1
                // seconds after the impact spawned.
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(hit, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Shell ids 6 to 9 start 10 units left of the anchor at a random height y in [-0.1,
            // 0.1] and travel level to x over 0.5 seconds. After that wait, the flash starts and
            // the shell is destroyed. For id 6, x comes from [-0.7, -0.5], so a draw of -0.6 stops
            // the shell 0.6 units short of the anchor.
            case 6: //3P炮弹 桅杆炮
                GameObject injector_ = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                injector_.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the shell horizontally while keeping it at half
                // size.
                injector_.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = UnityEngine.Random.Range(-0.7f, -0.5f);
                y = UnityEngine.Random.Range(-0.1f, 0.1f);
                injector_.transform.localPosition = new Vector3(-10f, y, 0f);
                injector_.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed the moment its flight wait ends, together with the flash,
                // so it needs no SelfDestroy delay.
                Destroy(injector_);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7: //6P炮弹 固定炮
                // Id 7 differs from the other shells in its prefab, its narrower landing range
                // [-0.2, 0], and the "fly" state it plays during flight.
                injector_ = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                injector_.transform.SetParent(hitPoint, false);
                injector_.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = UnityEngine.Random.Range(-0.2f, 0f);
                y = UnityEngine.Random.Range(-0.1f, 0.1f);
                injector_.transform.localPosition = new Vector3(-10f, y, 0f);
                injector_.GetComponent<Animator>().Play("fly");
                injector_.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(injector_);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Ids 8 and 9 match id 6 except for the prefab loaded.
            case 8: //9P炮弹 舰炮
                injector_ = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                injector_.transform.SetParent(hitPoint, false);
                injector_.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = UnityEngine.Random.Range(-0.7f, -0.5f);
                y = UnityEngine.Random.Range(-0.1f, 0.1f);
                injector_.transform.localPosition = new Vector3(-10f, y, 0f);
                injector_.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(injector_);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9: //30P炮弹 电磁炮
                injector_ = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                injector_.transform.SetParent(hitPoint, false);
                injector_.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = UnityEngine.Random.Range(-0.7f, -0.5f);
                y = UnityEngine.Random.Range(-0.1f, 0.1f);
                injector_.transform.localPosition = new Vector3(-10f, y, 0f);
                injector_.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(injector_);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10: //水炮
                hit = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                hit.transform.SetParent(hitPoint, false);
                hit.transform.localScale = new Vector3(1f, 0.5f, 1f);
                hit.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(hit, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Soldier ids 11 to 17 load the close-combat prefab for the attacker's Mold and
            // recolour it by faction. The soldier runs in from x = -7 with "assault", plays
            // "attack", triggers the hit flash, then turns and runs back to -7. The ids differ in
            // landing range, attack sound, scale and the two waits around the flash.
            case 11: //长枪兵
                // Mold is appended as it is, so every attacker kind reaching these cases needs a
                // prefab named unit plus that value in this folder.
                string unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                // An x scale of -0.5 faces the soldier toward the target during the approach. The
                // later change to +0.5 turns it around for the retreat.
                unit.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.3f, -0.2f);
                y = 0f;
                // The -0.01 z offset is repeated at every waypoint of the soldier's path, so its
                // depth relative to the anchor stays the same while it moves.
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                // Animations play on child 0, so the prefab must keep its Animator on its first
                // child while SwapColor sits on the root.
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Only a surviving target returns to "normal". A dying one stays in "hit" until
                // the dead branch plays "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                // By this point the case has waited 0.8 + 0.4 + 0.3 + 0.1 = 1.6 seconds. The
                // retreat below is not waited for, so EnemyHit moves on while the soldier is still
                // running back.
                yield return new WaitForSeconds(0.1f);
                unit.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                // SelfDestroy gets the same 0.8 seconds as the retreat move, tying the soldier's
                // removal to the end of its run.
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            case 12: //冲锋兵A
                unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.3f, -0.2f);
                y = 0f;
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                unit.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            case 13: //冲锋兵A
                unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.4f, -0.2f);
                y = 0f;
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                unit.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            case 14: //弓箭兵
                unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.35f, -0.2f);
                y = 0f;
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                unit.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            case 15: //魔女
                unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.75f, -0.6f);
                y = 0f;
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                unit.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            case 16: //法王
                unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.45f, -0.25f);
                y = 0f;
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                unit.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            case 17: //怪力
                unitPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(unitPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                // Id 17 uses a larger 0.75 scale and a lower path at y = -0.1. The flip for the
                // retreat keeps the 0.75 size.
                unit.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                unit.GetComponent<SwapColor>().Show(faction);
                x = UnityEngine.Random.Range(-0.6f, -0.5f);
                y = -0.1f;
                unit.transform.localPosition = new Vector3(-7f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                unit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
                break;
            // Ram (id 19) and drill (id 20) spawn a full fight unit prefab for the attacker's
            // Mold, mirrored at unit scale, and pass it the attacker's troop through
            // IFightUnit.SetTroop. The ship glides in from x = -10 at y = 0.16, attaches its ram
            // or drill effect to the first child of weapon1, then backs off to -6.
            case 19: //冲撞战舰
                string soldierPrefab = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(soldierPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-1f, 1f, 1f);
                // SetTroop is called on the spawned ship right after it is parented, before any of
                // its animation is started.
                unit.GetComponent<IFightUnit>().SetTroop(enemy);
                x = UnityEngine.Random.Range(-1.0f, -0.8f);
                y = 0.16f;
                unit.transform.localPosition = new Vector3(-10f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // GetComponentsInChildren also returns an Animator on the lastFire object itself,
                // if there is one. Every engine fire under it switches to "lastFireBig" for the
                // charge.
                foreach (Animator ani in unit.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    ani.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The effect is parented under the attacking ship's weapon, so it moves with the
                // ship and is removed along with it.
                ramEffect.transform.SetParent(unit.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Rams and drills use the larger blast from HitEffectBig instead of hitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to -6, not to its -10 start, over 0.6 seconds. EnemyHit
                // does not wait for this move.
                unit.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.6f));
                break;
            case 20: //钻头战舰
                soldierPrefab = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                unit = GameObject.Instantiate(Resources.Load(soldierPrefab)) as GameObject;
                unit.transform.SetParent(hitPoint, false);
                unit.transform.localScale = new Vector3(-1f, 1f, 1f);
                unit.GetComponent<IFightUnit>().SetTroop(enemy);
                // Id 20 stops further out, with x in [-1.2, -1.0], and waits 0.2 instead of 0.1
                // seconds after its effect before the flash.
                x = UnityEngine.Random.Range(-1.2f, -1f);
                y = 0.16f;
                unit.transform.localPosition = new Vector3(-10f, y, -0.01f);
                unit.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator ani in unit.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    ani.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unit.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(unit.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                unit.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(unit, 0.6f));
                break;
        }
        // Death runs after whichever weapon animation has finished, on the same hitPoint. It plays
        // a large blast, "dead" on the body, "hurt" on the newly enabled break parts, and two
        // staggered explosion loops.
        if (dead)
        {
            GameObject blust = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // The engine-fire animators are disabled, not their objects, so the fires stop
            // animating but stay visible.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // ActiveFalse hides the unit after 1.5 seconds. DeadEffect ends after 5 × 0.25 = 1.25
            // seconds and DeadBlust after 3 × 0.4 = 1.2 seconds, so both loops finish before
            // deactivation. In Unity, deactivation also stops any coroutines still running on this
            // object.
            StartCoroutine(ActiveFalse());
        }
    }

    //已死亡，隐藏单位
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    //设置兵种
    public void SetTroop(Troop t)
    {
        // This is the troop that Move, Stand and Attack read for the DIVING check.
        troop = t;
        // The body's SwapColor receives the troop's faction as given, with no mapping of values
        // above 16. t must not be null, since Faction is read straight away.
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    //返回士兵数量
    public int SoldierNum()
    {
        // Always 1, whatever troop holds.
        return 1;
    }

    /// <summary>
    /// Small flash at a random offset of up to 0.1 on x and y around the anchor. Yielding on the
    /// started SelfDestroy makes this coroutine end only when that one does, but every caller
    /// starts it without waiting.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        //播放声音
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the blustS prefab, the "blust" state and the bigBlust sound. Ram
    /// and drill hits use it.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        //播放声音
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    //死亡时效果
    private IEnumerator DeadEffect()
    {
        // Five small flashes, one every 0.25 seconds, each at a freshly chosen anchor so they
        // scatter across hitPoints.
        int count = 0;
        while (count < 5)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
            count++;
        }
    }

    //死亡时几次爆炸
    private IEnumerator DeadBlust()
    {
        // Three larger blasts, one every 0.4 seconds, each at a random anchor. The body repeats
        // HitEffectBig inline and starts SelfDestroy without waiting, so the loop keeps its 0.4
        // second rhythm.
        int count = 0;
        while (count < 3)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject blust = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            //播放声音
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float x = UnityEngine.Random.Range(-0.1f, 0.1f);
            float y = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(x, y, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
            count++;
        }
    }
}
