/*
 * Drives the on-screen behaviour of one ship unit in a battle: entering, idling, firing and
 * reacting to hits, each as a coroutine whose yields set the pacing for the caller. SetTroop has
 * to come first, because Move, Stand and Attack read the stored troop to choose between the diving
 * and surfaced look. EnemyHit reads the attacking troop and branches on its weapon id to play a
 * projectile, beam, boarding-soldier or ramming-ship sequence at one randomly chosen hit point.
 * When told the unit is destroyed, it then starts several timed explosion coroutines and hides the
 * whole object 1.5 s later. Effects are loaded from Resources by path and parented under this
 * unit's transforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 战列巡洋舰
public class FightUnit12 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle transforms; Attack fires one shell from each, in array order, 0.1 s apart.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Candidate impact transforms; every random pick indexes this array with Random.Range(0,
    /// Length), so it must hold at least one entry.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage animators kept disabled from Awake until EnemyHit reports destruction, when each is
    /// enabled and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Flame animators: their objects are hidden while diving and shown otherwise, and the
    /// animators themselves are disabled on destruction, which freezes them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator; its states "normal", "diving", "hit" and "dead" are played by name
    /// below.
    /// </summary>
    public Animator commonAnim;
    //需要挂载战斗数据
    private Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component is recolored from the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Overlay shown by Move, Stand and Attack only while the troop has the DIVING effect; EnemyHit
    /// always hides it.
    /// </summary>
    public GameObject dive;
    void Awake()
    {
        // Awake runs on instantiation, before any coroutine here, so the break parts start frozen
        // whatever state the prefab saved them in.
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        // Switched on here so the Play calls below take effect even if the prefab saved this
        // animator disabled.
        commonAnim.enabled = true;
    }

    //战斗单位自己的移动
    public IEnumerator Move()
    {
        // With DIVING the overlay shows, "diving" plays and the flame objects are hidden;
        // otherwise the reverse. troop must already be set by SetTroop, or this read throws a null
        // reference.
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
        // Snaps to the entry point (5,0,0) and glides to (0,0,0); the 1f argument matches the 1 s
        // wait, so the coroutine ends after the same span.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f);
        yield return new WaitForSeconds(1f);
    }

    //战斗单位自己的待机：一般用于两端循环播放的动画中
    public IEnumerator Stand()
    {
        // Same check as Move, repeated so a change in diving state between turns shows on each
        // idle.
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
        // Snaps rather than glides, so Stand lands exactly on standPoint; yielding 0 makes Unity
        // resume one frame later.
        transform.localPosition = standPoint;
        yield return 0;
    }

    //战舰进攻 参数为武器编号
    public IEnumerator Attack(int weaponOrder)
    {
        // The diving check is repeated here too, so firing uses the current look.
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
        // Shots are sequential: each muzzle gets a smoke puff and a shell, then 0.1 s passes
        // before the next. With three weapon points the coroutine lasts 3 × 0.1 + 0.3 = 0.6 s;
        // with none it only waits the final 0.3 s.
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            // Parented with worldPositionStays false, so the smoke sits at the muzzle's local
            // origin at 0.75 scale.
            GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            fog.transform.SetParent(weaponPoints[i], false);
            fog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            fog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
            //发射炮弹
            GameObject shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            shell.transform.SetParent(weaponPoints[i], false);
            shell.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            // The shell starts 0.5 to the left of the muzzle in its local space and travels to
            // local x -10 with a 1f duration argument; as a child of the muzzle, its path follows
            // the muzzle's own transform.
            shell.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
            shell.transform.MoveToLocal(new Vector3(-10f, 0, 0), 1f);
            // One cannon sound per shot, so the sounds are spaced 0.1 s apart like the shells.
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(shell, 1f));
            yield return new WaitForSeconds(0.1f);
        }
        // Extra pause after the last shot before the caller continues.
        yield return new WaitForSeconds(0.3f);
    }

    //战舰受击 敌军，武器，是否破坏，是否防御,是否回避
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Any hit brings the ship to the surfaced look regardless of DIVING, and restarts the
        // "lastFire" state on each flame animator.
        dive.SetActive(false);
        commonAnim.Play("normal");
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }
        //击中点
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Per-case references; each case fills only its own.
        GameObject bullet = null;
        GameObject shell = null;
        GameObject missle = null;
        GameObject fort = null;
        GameObject railGun = null;
        GameObject wave = null;
        GameObject melee1 = null;
        GameObject melee2 = null;
        GameObject Bmelee1 = null;
        GameObject Bmelee2 = null;
        GameObject Bmelee3 = null;
        GameObject Bmelee4 = null;
        GameObject Cmelee1 = null;
        GameObject ramShip = null;
        GameObject drillShip = null;
        GameObject ram = null;
        GameObject drill = null;
        // targetx2 is the local x where an incoming object stops; meleeLocalPointY is its local y,
        // held for the whole approach and, for boarders and ships, for the retreat.
        float meleeLocalPointY = 0;
        float targetx2 = 0;
        //枪
        int unitCountry = enemy.Faction;
        if (unitCountry > 16)
        {
            unitCountry = 0;
        }
        // Ids with no case here, for example 2 to 5 or 18, play no attack visual at all; the code
        // after the switch, including the destruction sequence, still runs.
        switch (enemyWeapon.id)
        {
            case 1:
                // Cases 1 and 10 are instant hits: the effect appears at the hit point at once and
                // 0.1 s later is handed to SelfDestroy with a 1 s delay. After that the body shows
                // "hit" for 0.3 s.
                bullet = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                bullet.transform.SetParent(hitPoint, false);
                bullet.transform.localScale = new Vector3(1f, 0.5f, 1f);
                bullet.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // HitEffect runs as its own coroutine, so the spark and this sequence proceed side
                // by side.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(bullet, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 6:
                // Cases 6 to 9 share one pattern: spawn at local x -10, fly in 0.5 s to a random
                // x, then Destroy on arrival and spark. The negative x scale mirrors the sprite so
                // it faces this ship.
                shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                shell.transform.SetParent(hitPoint, false);
                shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Example: targetx2 = -0.6 and y = 0.05 send the shell from (-10, 0.05, 0) to
                // (-0.6, 0.05, 0) relative to the hit point; the same y at both ends keeps the
                // path level.
                targetx2 = Random.Range(-0.7f, -0.5f);
                meleeLocalPointY = Random.Range(-0.1f, 0.1f);
                shell.transform.localPosition = new Vector3(-10f, meleeLocalPointY, 0);
                shell.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Removed right at arrival, not after a delay, so the impact spark takes its
                // place.
                Destroy(shell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The missile stops nearer, with x in [-0.2, 0], than the other projectiles'
                // [-0.7, -0.5], and plays "fly" while in flight.
                targetx2 = Random.Range(-0.2f, 0f);
                meleeLocalPointY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, meleeLocalPointY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                targetx2 = Random.Range(-0.7f, -0.5f);
                meleeLocalPointY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, meleeLocalPointY, 0);
                fort.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                railGun = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                railGun.transform.SetParent(hitPoint, false);
                railGun.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                targetx2 = Random.Range(-0.7f, -0.5f);
                meleeLocalPointY = Random.Range(-0.1f, 0.1f);
                railGun.transform.localPosition = new Vector3(-10f, meleeLocalPointY, 0);
                railGun.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(railGun);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                // Same timing as case 1, with a different prefab and sound.
                wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 11:
                // Cases 11 to 17 are boarding attacks. A soldier prefab chosen by the attacker's
                // unit Mold is recolored by the clamped faction. It runs in from local x -7,
                // attacks, then turns around and runs back.
                string melee1Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                melee1 = (GameObject)Instantiate(Resources.Load(melee1Path));
                melee1.transform.SetParent(hitPoint, false);
                melee1.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                melee1.GetComponent<SwapColor>().Show(unitCountry);
                targetx2 = Random.Range(-0.3f, -0.2f);
                meleeLocalPointY = 0;
                // The z of -0.01 is used for the start, target and retreat points alike, so depth
                // stays constant throughout.
                melee1.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                melee1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                melee1.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                // Child 0 carries the soldier's Animator; GetChild(0) throws if the prefab has no
                // child.
                melee1.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When the ship is destroyed, "normal" is skipped, leaving "hit" in place until
                // the dead block plays "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping x scale to positive turns the soldier around for the run back to -7.
                melee1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                melee1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                melee1.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                // The coroutine does not wait for the retreat; it hands the soldier to SelfDestroy
                // with the same 0.8 s as the move and goes on. Case 11 timeline: 0.8 run + 0.4
                // swing + 0.3 hit + 0.1 = 1.6 s before the retreat starts.
                StartCoroutine(FightController.SelfDestroy(melee1, 0.8f));
                break;
            case 12:
                string melee2Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                melee2 = (GameObject)Instantiate(Resources.Load(melee2Path));
                melee2.transform.SetParent(hitPoint, false);
                melee2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                melee2.GetComponent<SwapColor>().Show(unitCountry);
                targetx2 = Random.Range(-0.3f, -0.2f);
                meleeLocalPointY = 0;
                melee2.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                melee2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                melee2.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                melee2.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                // Case 12 differs from 11 in the blade sound, and it splits the same 0.7 s as 0.3
                // before the spark and 0.4 after.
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
                melee2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                melee2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                melee2.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(melee2, 0.8f));
                break;
            case 13:
                string Bmelee1Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                Bmelee1 = (GameObject)Instantiate(Resources.Load(Bmelee1Path));
                Bmelee1.transform.SetParent(hitPoint, false);
                Bmelee1.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                Bmelee1.GetComponent<SwapColor>().Show(unitCountry);
                // Only the stop range [-0.4, -0.2] and sound set case 13 apart from case 11.
                targetx2 = Random.Range(-0.4f, -0.2f);
                meleeLocalPointY = 0;
                Bmelee1.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                Bmelee1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee1.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                Bmelee1.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                Bmelee1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                Bmelee1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee1.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(Bmelee1, 0.8f));
                break;
            case 14:
                string Bmelee2Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                Bmelee2 = (GameObject)Instantiate(Resources.Load(Bmelee2Path));
                Bmelee2.transform.SetParent(hitPoint, false);
                Bmelee2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                Bmelee2.GetComponent<SwapColor>().Show(unitCountry);
                targetx2 = Random.Range(-0.35f, -0.2f);
                meleeLocalPointY = 0;
                Bmelee2.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                Bmelee2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee2.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                Bmelee2.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                Bmelee2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                Bmelee2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee2.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(Bmelee2, 0.8f));
                break;
            case 15:
                string Bmelee3Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                Bmelee3 = (GameObject)Instantiate(Resources.Load(Bmelee3Path));
                Bmelee3.transform.SetParent(hitPoint, false);
                Bmelee3.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                Bmelee3.GetComponent<SwapColor>().Show(unitCountry);
                // Case 15 stops farther out, with x in [-0.75, -0.6].
                targetx2 = Random.Range(-0.75f, -0.6f);
                meleeLocalPointY = 0;
                Bmelee3.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                Bmelee3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee3.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                Bmelee3.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                Bmelee3.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                Bmelee3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee3.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(Bmelee3, 0.8f));
                break;
            case 16:
                string Bmelee4Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                Bmelee4 = (GameObject)Instantiate(Resources.Load(Bmelee4Path));
                Bmelee4.transform.SetParent(hitPoint, false);
                Bmelee4.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                Bmelee4.GetComponent<SwapColor>().Show(unitCountry);
                targetx2 = Random.Range(-0.45f, -0.25f);
                meleeLocalPointY = 0;
                Bmelee4.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                Bmelee4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee4.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                Bmelee4.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                Bmelee4.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                Bmelee4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Bmelee4.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(Bmelee4, 0.8f));
                break;
            case 17:
                string Cmelee1Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                Cmelee1 = (GameObject)Instantiate(Resources.Load(Cmelee1Path));
                Cmelee1.transform.SetParent(hitPoint, false);
                // Case 17 uses a larger 0.75 scale and a y of -0.1; its retreat flip keeps the
                // 0.75 magnitude.
                Cmelee1.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                Cmelee1.GetComponent<SwapColor>().Show(unitCountry);
                targetx2 = Random.Range(-0.6f, -0.5f);
                meleeLocalPointY = -0.1f;
                Cmelee1.transform.localPosition = new Vector3(-7f, meleeLocalPointY, -0.01f);
                Cmelee1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Cmelee1.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                Cmelee1.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                Cmelee1.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                Cmelee1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                Cmelee1.transform.MoveToLocal(new Vector3(-7f, meleeLocalPointY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(Cmelee1, 0.8f));
                break;
            case 19:
                // Cases 19 and 20 instantiate a complete fight-unit prefab for the attacker's Mold
                // and give it the attacking troop, so it renders as that troop's ship.
                string ramShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                ramShip = (GameObject)Instantiate(Resources.Load(ramShipPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                targetx2 = Random.Range(-1f, -0.8f);
                meleeLocalPointY = 0.16f;
                // The ship starts at x -10, y 0.16. The prefab needs a child 0 with an Animator, a
                // "lastFire" child under it, and a "weapon1" child that has its own child.
                ramShip.transform.localPosition = new Vector3(-10f, meleeLocalPointY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // GetComponentsInChildren includes the "lastFire" object itself, so every Animator
                // on it or below it plays the big flame.
                foreach (Animator fire in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                ram = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // Parented inside the attacking ship's weapon, so the ram effect follows that ship
                // and is not tracked separately.
                ram.transform.SetParent((ramShip.transform.GetChild(0).Find("weapon1")).GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ramming uses the larger burst from HitEffectBig instead of the small spark.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x -6, over 0.6 s, and the same 0.6 s is passed to
                // SelfDestroy.
                ramShip.transform.MoveToLocal(new Vector3(-6, meleeLocalPointY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20:
                string drillShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                drillShip = (GameObject)Instantiate(Resources.Load(drillShipPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The drill ship stops farther out, in [-1.2, -1], and waits 0.2 s after the drill
                // effect instead of 0.1.
                targetx2 = Random.Range(-1.2f, -1f);
                meleeLocalPointY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, meleeLocalPointY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator fire in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(targetx2, meleeLocalPointY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                drill = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drill.transform.SetParent((drillShip.transform.GetChild(0).Find("weapon1")).GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, meleeLocalPointY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Clearing these locals drops references only; nothing is destroyed by it.
        bullet = null;
        shell = null;
        missle = null;
        fort = null;
        railGun = null;
        wave = null;
        melee1 = null;
        melee2 = null;
        Bmelee1 = null;
        Bmelee2 = null;
        Bmelee3 = null;
        Bmelee4 = null;
        Cmelee1 = null;
        ramShip = null;
        drillShip = null;

        // The destruction sequence runs after the weapon case finishes, at the same hit point. It
        // returns without waiting for the coroutines it starts.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            //死亡动作
            commonAnim.Play("dead");
            // The break parts are enabled here for the first time since Awake.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect sparks at 0.25, 0.5, … 1.25 s and DeadBlust bursts at 0.4, 0.8 and 1.2 s,
            // all before ActiveFalse hides the object at 1.5 s. Coroutines run by this component
            // stop when it is deactivated, so a longer sequence would be cut short.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Disabling the flame animators freezes them on their current frame.
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }

    private IEnumerator ActiveFalse()
    {
        // The 1.5 s delay outlasts the last explosion scheduled by DeadEffect and DeadBlust.
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    //设置Troop
    public void SetTroop(Troop t)
    {
        // Must run before Move, Stand or Attack. The recolor uses the faction as given, with no
        // clamp, unlike EnemyHit.
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    //作战人数
    public int SoldierNum()
    {
        // Always reports one, whatever the troop.
        return 1;
    }

    /// <summary>
    /// Local positions relative to the parent; the entry point is 5 units along +x from the
    /// standing spot.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0f);
    private Vector3 standPoint = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// A small spark at a random offset of up to 0.1 on each axis around the hit point. Yielding on
    /// SelfDestroy keeps this coroutine alive until that one completes.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        //击中点
        GameObject hitEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float localX = Random.Range(-0.1f, 0.1f);
        float localY = Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(localX, localY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the larger "blustS" prefab, the "blust" state and the big
    /// explosion sound.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        //击中点
        GameObject hitEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float localX = Random.Range(-0.1f, 0.1f);
        float localY = Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(localX, localY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    private IEnumerator DeadEffect()
    {
        // Five sparks at random hit points, 0.25 s apart, the first only after a wait, so they
        // land at 0.25 to 1.25 s.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }

    private IEnumerator DeadBlust()
    {
        // Three bursts 0.4 s apart, each at a freshly picked hit point. The HitEffectBig steps are
        // repeated inline without waiting on SelfDestroy, so the loop's timing is just its own
        // waits.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject hitEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hitEffect.transform.SetParent(hitPoint, false);
            hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float localX = Random.Range(-0.1f, 0.1f);
            float localY = Random.Range(-0.1f, 0.1f);
            hitEffect.transform.localPosition = new Vector3(localX, localY, 0);
            hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
        }
    }
}
