/*
 * Plays the battle visuals of one combat unit with a single model. It covers entering the field,
 * idling, firing from each weapon point, and reacting to an enemy weapon with a matching incoming
 * effect, plus an optional destruction sequence. SetTroop must run before Move, Stand and Attack,
 * because those coroutines read the stored troop's DIVING effect; SetTroop also tints the hull by
 * faction. EnemyHit picks one random hit point and runs the branch keyed by the enemy weapon id;
 * when dead is true it then starts the explosion coroutines and deactivates the unit 1.5 seconds
 * later. Short-lived effects are loaded from Resources, parented under a weapon or hit point, and
 * then passed to FightController.SelfDestroy or Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit as one model: SoldierNum reports 1, and every hit reaction plays on the
/// single hull animator, commonAnim.
/// </summary>
public class FightUnit56 : MonoBehaviour, IFightUnit {

    //武器数组
    public Transform[] weaponPoints;
    //受击数组
    public Transform[] hitPoints;
    //破坏部分
    public Animator[] breakPart;
    //炸膛火焰
    public Animator[] lastFire;
    //动画
    public Animator commonAnim;

    /// <summary>
    /// Move places the unit here before sliding it in, so with standPoint at the origin the entry
    /// covers 5 units along local x.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0, 0);
    /// <summary>
    /// The resting local position: Move ends here, and Stand snaps here directly.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    //部队
    private Troop troop;

    //船体
    public SpriteRenderer body;

    //潜水罩
    public GameObject dive;

    //——生命周期——
    // Use this for initialization
    void Awake()
    {
        // The break-part animators start disabled so those pieces hold still until the death
        // branch of EnemyHit enables them. An empty array simply skips the loop.
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        //动画开启
        commonAnim.enabled = true;
    }

    //移动
    public IEnumerator Move()
    {
        // With DIVING, the dive object shows, the hull plays diving and every lastFire object is
        // hidden. Without it, the dive object hides, the hull plays normal and the lastFire
        // objects show. Running this check at the start of Move, Stand and Attack makes the look
        // follow the troop's effects as they are at that moment.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].gameObject.SetActive(false);
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].gameObject.SetActive(true);
        }
        // Snapping to beginPoint first means the entry always starts from local x 5, whatever
        // position an earlier Stand or Move left behind.
        transform.localPosition = beginPoint;
        //移动到战斗位置
        transform.MoveToLocal(standPoint, 1);
        // The one-second wait matches the duration passed to MoveToLocal, so a caller yielding on
        // Move resumes after the slide time has passed.
        yield return new WaitForSeconds(1);
    }

    //默认状态
    public IEnumerator Stand()
    {
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].gameObject.SetActive(false);
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].gameObject.SetActive(true);
        }
        // Unlike Move, Stand places the unit at once with no slide, and yield return 0 then holds
        // for a single frame.
        transform.localPosition = standPoint;
        yield return 0;
    }

    //攻击
    public IEnumerator Attack(int weaponOrder)
    {
        // Attack repeats the diving check, so firing shows the right dive and lastFire state even
        // when neither Stand nor Move ran first.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].gameObject.SetActive(false);
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].gameObject.SetActive(true);
        }
        //获取发射位置
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            //开火火焰
            GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            //放到发射点下
            fog.transform.SetParent(weaponPoints[i], false);
            // The gunFog instance is drawn at 0.75 scale under each weapon point. It is handed to
            // SelfDestroy with 0.5 seconds, half the shell's one second.
            fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            //播放对应动画
            fog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

            //炮弹
            GameObject shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            // Parenting with worldPositionStays false makes the following scale and position local
            // to the weapon point. Each shell therefore starts 0.5 units along negative x from
            // that point and is sent to local x -10 over one second.
            shell.transform.SetParent(weaponPoints[i], false);
            shell.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            shell.transform.localPosition = new Vector3(-0.5f, 0, 0);
            shell.transform.MoveToLocal(new Vector3(-10, 0, 0), 1);
            StartCoroutine(FightController.SelfDestroy(shell, 1f));
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            // The 0.1-second pause staggers the weapon points. With three points, the loop yields
            // 3 × 0.1 = 0.3 seconds; with none, it yields nothing.
            yield return new WaitForSeconds(0.1f);
        }
        // With three weapon points, Attack lasts 0.3 + 0.3 = 0.6 seconds. The shells are still
        // moving when it returns, because nothing waits on their one-second timers.
        yield return new WaitForSeconds(0.3f);
    }

    // 收到敌人攻击
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        //攻击动作
        dive.SetActive(false);
        // EnemyHit always shows the surface look whatever the troop's diving state: it hides the
        // dive object and restarts the lastFire state on every lastFire object.
        commonAnim.Play("normal");
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }
        //受击点
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        //攻击效果
        int faction = enemy.Faction;
        // Faction values above 16 fall back to 0 before cases 11 to 17 tint their spawned unit
        // with SwapColor.Show; values of 16 or less, negatives included, pass through unchanged.
        // For example, faction 20 becomes 0, while 5 stays 5.
        if (faction > 16) faction = 0;
        // Ids without a case, such as 2 to 5 or 18, play no incoming effect and go straight to the
        // death check after the switch. The hit point above comes from the integer Random.Range,
        // whose upper bound is exclusive, so any index from 0 to hitPoints.Length - 1 can come up.
        // An empty hitPoints array yields index 0 and throws IndexOutOfRangeException.
        switch (enemyWeapon.id)
        {
            // The beamHit instance and the small HitEffect burst start together. After a
            // 0.1-second delay the hull holds the hit state for 0.3 seconds, so this branch yields
            // 0.4 seconds in all.
            case 1:
                //生成激光
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                //放到发射点下
                fog.transform.SetParent(hitPoint, false);
                fog.transform.localScale = new Vector3(1, 0.5f, 1);
                fog.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // The SelfDestroy timer for the beam starts only after the 0.1-second wait, so it
                // runs 0.1 seconds behind the spawn.
                StartCoroutine(FightController.SelfDestroy(fog, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // The canoonShell starts 10 units out along negative local x at a random height within
            // ±0.1. It travels flat, at that same height, to an x between -0.7 and -0.5 over 0.5
            // seconds. Its negative x scale mirrors the same prefab that Attack spawns with
            // positive scale.
            case 6:
                //生成炮弹
                GameObject cannonObj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannonObj.transform.SetParent(hitPoint, false);
                cannonObj.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float cannonX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannonObj.transform.localPosition = new Vector3(-10, cannonY, 0);
                cannonObj.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0), 0.5f);
                // The 0.5-second wait equals the travel time, so the burst and the Destroy call
                // happen on arrival; the branch yields 0.8 seconds.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannonObj);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Case 7 follows the case 6 flight but uses the missleHit prefab, plays its fly state,
            // and lands closer, at an x between -0.2 and 0.
            case 7:
                //生成导弹
                GameObject missleObj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missleObj.transform.SetParent(hitPoint, false);
                missleObj.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float misX = UnityEngine.Random.Range(-0.2f, 0f);
                float misY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missleObj.transform.localPosition = new Vector3(-10, misY, 0);
                missleObj.GetComponent<Animator>().Play("fly");
                missleObj.transform.MoveToLocal(new Vector3(misX, misY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missleObj);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Case 8 matches case 6 in every step and range except the prefab, fortShell.
            case 8:
                //生成炮弹
                GameObject fortObj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fortObj.transform.SetParent(hitPoint, false);
                fortObj.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float fortX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float fortY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fortObj.transform.localPosition = new Vector3(-10, fortY, 0);
                fortObj.transform.MoveToLocal(new Vector3(fortX, fortY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fortObj);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Case 9 is again the case 6 flight, this time with the railgunShell prefab.
            case 9:
                //生成炮弹
                GameObject railgunObj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                railgunObj.transform.SetParent(hitPoint, false);
                railgunObj.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float railgunX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float railgunY = UnityEngine.Random.Range(-0.1f, 0.1f);
                railgunObj.transform.localPosition = new Vector3(-10, railgunY, 0);
                railgunObj.transform.MoveToLocal(new Vector3(railgunX, railgunY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(railgunObj);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Case 10 uses the timing of case 1, 0.1 seconds to the hit state and 0.4 seconds in
            // all, with the waveHit prefab and the wave sound.
            case 10:
                //生成海浪
                GameObject waveObj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                waveObj.transform.SetParent(hitPoint, false);
                waveObj.transform.localScale = new Vector3(1, 0.5f, 1);
                waveObj.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(waveObj, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Cases 11 to 17 load a CloseSoldiers prefab named by the enemy unit's Mold, tint it
            // with the clamped faction, and run it in from local x -7 over 0.8 seconds. They
            // differ only in scale, landing range, swing sound and pauses. The prefab needs
            // SwapColor on its root and an Animator on its first child.
            case 11:
                //物理
                string unitName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj = (GameObject)Instantiate(Resources.Load(unitName));
                unitObj.transform.SetParent(hitPoint, false);
                unitObj.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                unitObj.GetComponent<SwapColor>().Show(faction);
                // The spawned unit stops at a random x between -0.3 and -0.2, level with the hit
                // point.
                float unitX = UnityEngine.Random.Range(-0.3f, -0.2f);
                float unitY = 0;
                // The z of -0.01 is used on the way in and on the way out, so the spawned unit
                // keeps one depth offset from the hit point throughout.
                unitObj.transform.localPosition = new Vector3(-7, unitY, -0.01f);
                unitObj.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj.transform.MoveToLocal(new Vector3(unitX, unitY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // Case 11 waits 0.4 seconds from the attack state to the hit, then 0.3 in the hit
                // state and 0.1 more. The branch therefore yields 0.8 + 0.4 + 0.3 + 0.1 = 1.6
                // seconds before the unit turns back.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead is true, the hull stays in the hit state instead of returning to
                // normal, and the death branch after the switch plays dead next.
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Flipping the x scale back to positive mirrors the spawned unit for its run back
                // to x -7. Its 0.8-second SelfDestroy timer matches that move, and EnemyHit
                // continues without waiting for it.
                unitObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                unitObj.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj.transform.MoveToLocal(new Vector3(-7, unitY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj, 0.8f));
                break;
            // Case 12 swaps the two pauses of case 11: the hit lands 0.3 seconds after the attack
            // state, and the hit state lasts 0.4, so the total is still 1.6 seconds. It plays the
            // blade sound instead of bigBlade.
            case 12:
                //物理
                string unitName2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj2 = (GameObject)Instantiate(Resources.Load(unitName2));
                unitObj2.transform.SetParent(hitPoint, false);
                unitObj2.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                unitObj2.GetComponent<SwapColor>().Show(faction);
                float unitX2 = UnityEngine.Random.Range(-0.3f, -0.2f);
                float unitY2 = 0;
                unitObj2.transform.localPosition = new Vector3(-7, unitY2, -0.01f);
                unitObj2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj2.transform.MoveToLocal(new Vector3(unitX2, unitY2, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj2.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                unitObj2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                unitObj2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj2.transform.MoveToLocal(new Vector3(-7, unitY2, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj2, 0.8f));
                break;
            // Case 13 keeps the timing of case 11 but uses a wider landing range of -0.4 to -0.2
            // and the blade sound.
            case 13:
                //物理
                string unitName3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj3 = (GameObject)Instantiate(Resources.Load(unitName3));
                unitObj3.transform.SetParent(hitPoint, false);
                unitObj3.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                unitObj3.GetComponent<SwapColor>().Show(faction);
                float unitX3 = UnityEngine.Random.Range(-0.4f, -0.2f);
                float unitY3 = 0;
                unitObj3.transform.localPosition = new Vector3(-7, unitY3, -0.01f);
                unitObj3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj3.transform.MoveToLocal(new Vector3(unitX3, unitY3, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj3.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                unitObj3.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                unitObj3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj3.transform.MoveToLocal(new Vector3(-7, unitY3, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj3, 0.8f));
                break;
            // Case 14 keeps the timing of case 11, with a landing range of -0.35 to -0.2 and the
            // blade sound.
            case 14:
                //物理
                string unitName4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj4 = (GameObject)Instantiate(Resources.Load(unitName4));
                unitObj4.transform.SetParent(hitPoint, false);
                unitObj4.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                unitObj4.GetComponent<SwapColor>().Show(faction);
                float unitX4 = UnityEngine.Random.Range(-0.35f, -0.2f);
                float unitY4 = 0;
                unitObj4.transform.localPosition = new Vector3(-7, unitY4, -0.01f);
                unitObj4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj4.transform.MoveToLocal(new Vector3(unitX4, unitY4, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj4.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                unitObj4.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                unitObj4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj4.transform.MoveToLocal(new Vector3(-7, unitY4, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj4, 0.8f));
                break;
            // Case 15 uses the timing of case 12 and stops further from the hit point, at an x
            // between -0.75 and -0.6.
            case 15:
                //物理
                string unitName5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj5 = (GameObject)Instantiate(Resources.Load(unitName5));
                unitObj5.transform.SetParent(hitPoint, false);
                unitObj5.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                unitObj5.GetComponent<SwapColor>().Show(faction);
                float unitX5 = UnityEngine.Random.Range(-0.75f, -0.6f);
                float unitY5 = 0;
                unitObj5.transform.localPosition = new Vector3(-7, unitY5, -0.01f);
                unitObj5.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj5.transform.MoveToLocal(new Vector3(unitX5, unitY5, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj5.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                unitObj5.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                unitObj5.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj5.transform.MoveToLocal(new Vector3(-7, unitY5, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj5, 0.8f));
                break;
            // Case 16 uses the timing of case 12, with a landing range of -0.45 to -0.25.
            case 16:
                //物理
                string unitName6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj6 = (GameObject)Instantiate(Resources.Load(unitName6));
                unitObj6.transform.SetParent(hitPoint, false);
                unitObj6.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                unitObj6.GetComponent<SwapColor>().Show(faction);
                float unitX6 = UnityEngine.Random.Range(-0.45f, -0.25f);
                float unitY6 = 0;
                unitObj6.transform.localPosition = new Vector3(-7, unitY6, -0.01f);
                unitObj6.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj6.transform.MoveToLocal(new Vector3(unitX6, unitY6, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj6.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                unitObj6.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                unitObj6.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj6.transform.MoveToLocal(new Vector3(-7, unitY6, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj6, 0.8f));
                break;
            // Case 17 draws the spawned unit at 0.75 scale, 0.1 below the hit point, landing
            // between -0.6 and -0.5. With 0.4 seconds before the hit and 0.4 in the hit state, the
            // branch yields 0.8 + 0.4 + 0.4 + 0.1 = 1.7 seconds.
            case 17:
                //物理
                string unitName7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject unitObj7 = (GameObject)Instantiate(Resources.Load(unitName7));
                unitObj7.transform.SetParent(hitPoint, false);
                unitObj7.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                unitObj7.GetComponent<SwapColor>().Show(faction);
                float unitX7 = UnityEngine.Random.Range(-0.6f, -0.5f);
                float unitY7 = -0.1f;
                unitObj7.transform.localPosition = new Vector3(-7, unitY7, -0.01f);
                unitObj7.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj7.transform.MoveToLocal(new Vector3(unitX7, unitY7, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                unitObj7.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                unitObj7.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                unitObj7.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                unitObj7.transform.MoveToLocal(new Vector3(-7, unitY7, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(unitObj7, 0.8f));
                break;
            // Cases 19 and 20 spawn a whole fightUnit prefab chosen by the enemy Mold, mirror it
            // with x scale -1, and give it the enemy troop through IFightUnit.SetTroop. Its first
            // child must hold an Animator and children named lastFire and weapon1, with weapon1
            // having at least one child. Transform.Find returns null for a missing name, and the
            // next call on that null would throw.
            case 19:
                //兵种
                string shipName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject closeShip = (GameObject)Instantiate(Resources.Load(shipName));
                closeShip.transform.SetParent(hitPoint, false);
                closeShip.transform.localScale = new Vector3(-1, 1, 1);
                closeShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float shipX = UnityEngine.Random.Range(-1f, -0.8f);
                float shipY = 0.16f;
                // The spawned unit comes in from x -10 to a random x between -1 and -0.8, at a
                // fixed height of 0.16. Every animator under its lastFire child plays lastFireBig
                // during the approach.
                closeShip.transform.localPosition = new Vector3(-10, shipY, -0.01f);
                closeShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator fireAnim in closeShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    fireAnim.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                closeShip.transform.MoveToLocal(new Vector3(shipX, shipY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                // The ramEffect instance is parented under the first child of weapon1, so it
                // appears at the spawned unit's own weapon point. HitEffectBig starts 0.1 seconds
                // later.
                GameObject closeUnit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                closeUnit.transform.SetParent(closeShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The spawned unit backs off only to x -6 rather than -10, and its 0.6-second
                // SelfDestroy timer matches that move. The branch yields 0.8 + 0.1 + 0.3 + 0.1 =
                // 1.3 seconds.
                closeShip.transform.MoveToLocal(new Vector3(-6, shipY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(closeShip, 0.6f));
                break;
            // Case 20 repeats case 19 with the drillEffect prefab, a landing range of -1.2 to -1,
            // and 0.2 seconds before the burst, for 1.4 seconds in all.
            case 20:
                //兵种
                string shipName2 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject closeShip2 = (GameObject)Instantiate(Resources.Load(shipName2));
                closeShip2.transform.SetParent(hitPoint, false);
                closeShip2.transform.localScale = new Vector3(-1, 1, 1);
                closeShip2.GetComponent<IFightUnit>().SetTroop(enemy);
                float shipX2 = UnityEngine.Random.Range(-1.2f, -1f);
                float shipY2 = 0.16f;
                closeShip2.transform.localPosition = new Vector3(-10, shipY2, -0.01f);
                closeShip2.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator fireAnim2 in closeShip2.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    fireAnim2.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                closeShip2.transform.MoveToLocal(new Vector3(shipX2, shipY2, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                GameObject closeUnit2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                closeUnit2.transform.SetParent(closeShip2.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                closeShip2.transform.MoveToLocal(new Vector3(-6, shipY2, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(closeShip2, 0.6f));
                break;
        }
        //受击效果
        if (dead)
        {
            //爆炸
            GameObject dieBlust = (GameObject)(Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")));
            // The switch has already finished its timed steps, so the death sequence follows
            // whatever incoming effect played. That sequence is a blustL blast at the same hit
            // point, the hull's dead state, and every break part playing hurt.
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            dieBlust.transform.SetParent(hitPoint, false);
            dieBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            //播放对应效果
            dieBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                // Awake disabled the break-part animators, so enabling them here is what lets hurt
                // play.
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run side by side and are not awaited, so EnemyHit ends
            // right after starting them. Together they place small bursts at 0.25, 0.5, 0.75, 1.0
            // and 1.25 seconds and blustS blasts at 0.4, 0.8 and 1.2 seconds.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            //炸膛关闭
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Only the lastFire animators are disabled here; their objects stay active, unlike
                // in the diving look, which hides them.
                lastFire[i].enabled = false;
            }
            // The 1.5-second delay in ActiveFalse falls after the last timed burst at 1.25 seconds
            // and the last blast at 1.2 seconds.
            StartCoroutine(ActiveFalse());
        }
    }

    private IEnumerator ActiveFalse()
    {
        // The unit's GameObject is deactivated, not destroyed, so it stays in the scene hierarchy
        // after death.
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    //帮助函数
    //设置数据
    public void SetTroop(Troop t)
    {
        // Stores the troop that the diving checks read and tints the hull with its faction. Unlike
        // in EnemyHit, values above 16 are not clamped here.
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    //士兵数量
    public int SoldierNum()
    {
        // A constant 1, whatever the troop holds.
        return 1;
    }


    //受击效果
    private IEnumerator HitEffect(Transform hitPoint)
    {
        //爆炸
        GameObject fighthit = (GameObject)(Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")));
        // The small burst sits at a random offset of up to 0.1 in x and y, so repeated hits on one
        // point do not stack exactly.
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        fighthit.transform.SetParent(hitPoint, false);
        fighthit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        //创建爆炸位置
        float fightblustX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float fightblustY = UnityEngine.Random.Range(-0.1f, 0.1f);
        //将爆炸移动到对应位置
        fighthit.transform.localPosition = new Vector3(fightblustX, fightblustY, 0);
        //播放对应效果
        fighthit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on the SelfDestroy coroutine keeps HitEffect running for its 0.7 seconds. Every
        // caller starts it with StartCoroutine and does not wait, so their own timing is
        // unaffected.
        yield return StartCoroutine(FightController.SelfDestroy(fighthit, 0.7f));
    }

    //受击效果
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        //爆炸
        GameObject fighthit = (GameObject)(Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")));
        // Placement matches HitEffect, but this uses the blustS prefab, its blust state and the
        // bigBlust sound; only cases 19 and 20 call it.
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        fighthit.transform.SetParent(hitPoint, false);
        fighthit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        //创建爆炸位置
        float fightblustX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float fightblustY = UnityEngine.Random.Range(-0.1f, 0.1f);
        //将爆炸移动到对应位置
        fighthit.transform.localPosition = new Vector3(fightblustX, fightblustY, 0);
        //播放对应效果
        fighthit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(fighthit, 0.7f));
    }

    //死亡效果
    private IEnumerator DeadEffect()
    {
        //进行5次
        for (int i = 0; i < 5; i++)
        {
            //等待0.25s
            yield return new WaitForSeconds(0.25f);
            // Each pass picks a fresh random hit point, so the five bursts, 0.25 seconds apart,
            // spread across the hit points over 1.25 seconds. An empty hitPoints array throws here
            // too.
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    //死亡效果
    private IEnumerator DeadBlust()
    {
        //进行3次
        for (int i = 0; i < 3; i++)
        {
            //等待0.4s
            yield return new WaitForSeconds(0.4f);
            //选择爆炸位置
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            //爆炸
            GameObject fighthit = (GameObject)(Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")));
            // The loop body repeats HitEffectBig inline but does not yield on SelfDestroy, so each
            // pass takes exactly its 0.4-second wait and the blasts land at 0.4, 0.8 and 1.2
            // seconds.
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            fighthit.transform.SetParent(hitPoint, false);
            fighthit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            //创建爆炸位置
            float fightblustX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float fightblustY = UnityEngine.Random.Range(-0.1f, 0.1f);
            //将爆炸移动到对应位置
            fighthit.transform.localPosition = new Vector3(fightblustX, fightblustY, 0);
            //播放对应效果
            fighthit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(fighthit, 0.7f));
        }
    }
}
