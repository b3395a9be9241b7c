/*
 * Animates one fight unit in battle: entering, standing, firing its two weapon groups, and
 * reacting when an enemy weapon hits it. Move, Stand, Attack and EnemyHit each restart the flame
 * animators first, then spawn Resources prefabs under mount transforms, play their Animator states
 * and sounds, and wait fixed times, so a caller that yields on them resumes when the sequence
 * ends. EnemyHit picks a hit routine by the enemy weapon id, and every routine toggles the shared
 * commonAnim between "hit" and "normal". A fatal hit switches to the dead and broken-part
 * animations, fires staggered explosions and disables the GameObject 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;

public class FightUnit35 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Mounts fired together when Attack gets weaponOrder 0.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Mounts fired one by one, 0.1 s apart, when Attack gets weaponOrder 1.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Where unshielded hits and death explosions land; it must not be empty, because
    /// Random.Range(0, 0) returns 0 and indexing an empty array throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Used instead of hitPoints when a hit is shielded; the same non-empty rule applies.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Kept disabled until death, when each is enabled and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Flame animators: enabled in Awake, replayed by PlayLastFire, disabled on death.
    /// </summary>
    public Animator[] lastFire;
    public Animator commonAnim;
    /// <summary>
    /// Set by SetTroop and read only there, for coloring.
    /// </summary>
    private Troop troop;
    public SpriteRenderer body;

    /// <summary>
    /// Move starts here, 5 units along x from standPoint, and slides back to it.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0f);
    private Vector3 standPoint = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Puts the animators into their living state: broken parts off, flames on, body in "normal".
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
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Restarts the "lastFire" state on every flame animator.
    /// </summary>
    private void PlayLastFire()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
    }

    /// <summary>
    /// Instantiates a prefab by Resources path and parents it with worldPositionStays false, so the
    /// prefab's local position is taken relative to parent; the caller must destroy the returned
    /// object or hand it to SelfDestroy.
    /// </summary>
    private static GameObject SpawnEffect(string path, Transform parent, Vector3 scale)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load(path));
        effect.transform.SetParent(parent, false);
        effect.transform.localScale = scale;
        return effect;
    }

    /// <summary>
    /// Snaps to beginPoint, then asks MoveToLocal for a 1 s linear slide; the 1 s wait matches it,
    /// so the caller resumes when the slide ends.
    /// </summary>
    public IEnumerator Move()
    {
        PlayLastFire();
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator Stand()
    {
        PlayLastFire();
        transform.localPosition = standPoint;
        // Yielding 0 waits one frame.
        yield return 0;
    }

    /// <summary>
    /// weaponOrder 0 launches every weapon1 mount at once and 1 staggers weapon2 mounts; any other
    /// value only replays the flames and ends at once. Example: 4 weapon2 mounts take 4 × 0.1 + 1 =
    /// 1.4 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        PlayLastFire();
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                GameObject launch = SpawnEffect("Prefabs/Battle/FightEffect/beamLaunch", weapon1Points[i], new Vector3(0.5f, 0.5f, 1f));
                launch.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Each launch effect is handed to SelfDestroy with a 1 s delay, so no launch
                // object outlives its animation.
                StartCoroutine(FightController.SelfDestroy(launch, 1f));
            }
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject launch = SpawnEffect("Prefabs/Battle/FightEffect/missleLaunch", weapon2Points[i], new Vector3(0.5f, 0.5f, 1f));
                launch.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(launch, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        PlayLastFire();
        int enemyFaction = enemy.Faction;
        // Factions above 16 are replaced by 0 before being passed to SwapColor for close-combat
        // soldiers.
        if (enemyFaction > 16)
        {
            enemyFaction = 0;
        }
        // A hit point is drawn even when shielded and is then replaced by a field point.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        if (shield)
        {
            hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
        }

        // Ids not listed here (such as 2 to 5 or 18) play no hit animation, but the dead handling
        // below still runs.
        switch (enemyWeapon.id)
        {
            case 1:
                yield return StartCoroutine(BeamHit(hitPoint, "Prefabs/Battle/FightEffect/beamHit", "Effect/Fight/spear"));
                break;
            case 6:
                yield return StartCoroutine(ShellHit(hitPoint, "Prefabs/Battle/FightEffect/canoonShell", -0.7f, -0.5f, false, shield));
                break;
            case 7:
                yield return StartCoroutine(ShellHit(hitPoint, "Prefabs/Battle/FightEffect/missleHit", -0.2f, 0f, true, shield));
                break;
            case 8:
                yield return StartCoroutine(ShellHit(hitPoint, "Prefabs/Battle/FightEffect/fortShell", -0.7f, -0.5f, false, shield));
                break;
            case 9:
                yield return StartCoroutine(ShellHit(hitPoint, "Prefabs/Battle/FightEffect/railgunShell", -0.7f, -0.5f, false, shield));
                break;
            case 10:
                yield return StartCoroutine(BeamHit(hitPoint, "Prefabs/Battle/FightEffect/waveHit", "Effect/Fight/wave"));
                break;
            case 11:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.3f, -0.2f, 0.5f, 0f, "Effect/Fight/bigBlade", 0.4f, 0.3f));
                break;
            case 12:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.3f, -0.2f, 0.5f, 0f, "Effect/Fight/blade", 0.3f, 0.4f));
                break;
            case 13:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.4f, -0.2f, 0.5f, 0f, "Effect/Fight/blade", 0.4f, 0.3f));
                break;
            case 14:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.35f, -0.2f, 0.5f, 0f, "Effect/Fight/blade", 0.4f, 0.3f));
                break;
            case 15:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.75f, -0.6f, 0.5f, 0f, "Effect/Fight/blade", 0.3f, 0.4f));
                break;
            case 16:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.45f, -0.25f, 0.5f, 0f, "Effect/Fight/blade", 0.3f, 0.4f));
                break;
            case 17:
                yield return StartCoroutine(SoldierHit(enemy, enemyFaction, hitPoint, dead, -0.6f, -0.5f, 0.75f, -0.1f, "Effect/Fight/blade", 0.4f, 0.4f));
                break;
            case 19:
                yield return StartCoroutine(ShipHit(enemy, hitPoint, dead, -1f, -0.8f, "Prefabs/Battle/FightEffect/CloseShips/ramEffect", 0.1f));
                break;
            case 20:
                yield return StartCoroutine(ShipHit(enemy, hitPoint, dead, -1.2f, -1f, "Prefabs/Battle/FightEffect/CloseShips/drillEffect", 0.2f));
                break;
        }

        // Runs only after the hit routine has finished, so the death follows the impact.
        if (dead)
        {
            GameObject blust = SpawnEffect("Prefabs/Battle/FightEffect/blustL", hitPoint, new Vector3(0.75f, 0.75f, 1f));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // SoldierHit and ShipHit leave commonAnim in "hit" when dead is true, so "dead"
            // follows without a flash of "normal".
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Flames stop here, even though PlayLastFire restarted them at the top of this method.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // The last staggered explosions start at 1.2 s and 1.25 s, before the object is
            // disabled at 1.5 s.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Beam effect scaled 1 by 0.5; it ignores the shield flag. The unit shows "hit" for 0.3 s, 0.4
    /// s in all.
    /// </summary>
    private IEnumerator BeamHit(Transform hitPoint, string prefabPath, string sound)
    {
        GameObject beam = SpawnEffect(prefabPath, hitPoint, new Vector3(1f, 0.5f, 1f));
        beam.GetComponent<Animator>().Play("hit");
        SoundController.Instance.PlaySound(sound);
        StartCoroutine(HitEffect(hitPoint));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(FightController.SelfDestroy(beam, 1f));
        commonAnim.Play("hit");
        yield return new WaitForSeconds(0.3f);
        commonAnim.Play("normal");
    }

    /// <summary>
    /// The shell starts at x -10 in hitPoint space, mirrored by its negative x scale, and flies for
    /// 0.5 s to a random x in [minX, maxX] with a random y within ±0.1. Example: canoonShell lands
    /// between -0.7 and -0.5.
    /// </summary>
    private IEnumerator ShellHit(Transform hitPoint, string prefabPath, float minX, float maxX, bool playFly, bool shield)
    {
        SoundController.Instance.PlaySound("Effect/Fight/bombFly");
        GameObject shell = SpawnEffect(prefabPath, hitPoint, new Vector3(-0.5f, 0.5f, 1f));
        float targetX = Random.Range(minX, maxX);
        float ranY = Random.Range(-0.1f, 0.1f);
        shell.transform.localPosition = new Vector3(-10f, ranY, 0f);
        if (playFly)
        {
            shell.GetComponent<Animator>().Play("fly");
        }
        shell.transform.MoveToLocal(new Vector3(targetX, ranY, 0f), 0.5f, EasingEquations.Linear);
        yield return new WaitForSeconds(0.5f);
        // The small impact plays whether or not the shield holds.
        StartCoroutine(HitEffect(hitPoint));
        Destroy(shell);
        // A shielded hit shows the field for 0.5 s instead of the 0.3 s body "hit" state.
        if (shield)
        {
            GameObject field = SpawnEffect("Prefabs/Battle/FightEffect/etherField", hitPoint, new Vector3(0.5f, 0.5f, 1f));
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
    }

    /// <summary>
    /// Spawns the attacker's soldier prefab, chosen by appending enemy.unit.Mold, runs it in from x
    /// -7, attacks and runs it back out. Example for weapon 11: 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s
    /// before the retreat, which is not awaited.
    /// </summary>
    private IEnumerator SoldierHit(Troop enemy, int enemyFaction, Transform hitPoint, bool dead, float minX, float maxX, float scale, float ranY, string attackSound, float attackWait, float hitWait)
    {
        GameObject soldier = SpawnEffect("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold, hitPoint, new Vector3(-scale, scale, 1f));
        soldier.GetComponent<SwapColor>().Show(enemyFaction);
        float targetX = Random.Range(minX, maxX);
        soldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
        Animator soldierAnim = soldier.transform.GetChild(0).GetComponent<Animator>();
        soldierAnim.Play("assault");
        SoundController.Instance.PlaySound("Effect/Fight/assault");
        soldier.transform.MoveToLocal(new Vector3(targetX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
        yield return new WaitForSeconds(0.8f);
        soldierAnim.Play("attack");
        SoundController.Instance.PlaySound(attackSound);
        yield return new WaitForSeconds(attackWait);
        StartCoroutine(HitEffect(hitPoint));
        commonAnim.Play("hit");
        yield return new WaitForSeconds(hitWait);
        // On a fatal hit commonAnim stays in "hit" for EnemyHit to switch to "dead".
        if (!dead)
        {
            commonAnim.Play("normal");
        }
        yield return new WaitForSeconds(0.1f);
        // A positive x scale mirrors the soldier for the run back.
        soldier.transform.localScale = new Vector3(scale, scale, 1f);
        soldierAnim.Play("assault");
        SoundController.Instance.PlaySound("Effect/Fight/assault");
        soldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
        // The retreat and the 0.8 s destroy delay match.
        StartCoroutine(FightController.SelfDestroy(soldier, 0.8f));
    }

    /// <summary>
    /// Spawns the attacker's full fight-unit prefab, mirrored and colored through SetTroop; the
    /// prefab needs child 0 with "lastFire" and "weapon1" children, or Find returns null and the
    /// next call throws.
    /// </summary>
    private IEnumerator ShipHit(Troop enemy, Transform hitPoint, bool dead, float minX, float maxX, string weaponEffectPath, float weaponWait)
    {
        GameObject ship = SpawnEffect("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold, hitPoint, new Vector3(-1f, 1f, 1f));
        ship.GetComponent<IFightUnit>().SetTroop(enemy);
        float targetX = Random.Range(minX, maxX);
        // Ships keep a fixed height, unlike shells and soldiers.
        float ranY = 0.16f;
        ship.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
        Transform shipBody = ship.transform.GetChild(0);
        shipBody.GetComponent<Animator>().Play("normal");
        foreach (Animator fire in shipBody.Find("lastFire").GetComponentsInChildren<Animator>())
        {
            fire.Play("lastFireBig");
        }
        SoundController.Instance.PlaySound("Effect/Fight/assault");
        ship.transform.MoveToLocal(new Vector3(targetX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
        yield return new WaitForSeconds(0.8f);
        GameObject weaponEffect = (GameObject)Instantiate(Resources.Load(weaponEffectPath));
        // The weapon effect has no destroy call of its own; it is parented under the ship and goes
        // with it.
        weaponEffect.transform.SetParent(shipBody.Find("weapon1").GetChild(0), false);
        SoundController.Instance.PlaySound("Effect/Fight/ram");
        yield return new WaitForSeconds(weaponWait);
        StartCoroutine(HitEffectBig(hitPoint));
        commonAnim.Play("hit");
        yield return new WaitForSeconds(0.3f);
        if (!dead)
        {
            commonAnim.Play("normal");
        }
        yield return new WaitForSeconds(0.1f);
        SoundController.Instance.PlaySound("Effect/Fight/assault");
        // Leaves to x -6 over 0.6 s and is destroyed on the same delay.
        ship.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
        StartCoroutine(FightController.SelfDestroy(ship, 0.6f));
    }

    /// <summary>
    /// Disabling the GameObject stops any coroutines still running on this component.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike EnemyHit, the faction goes to SwapColor without the above-16 replacement.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    public int SoldierNum()
    {
        // Always reports a single soldier.
        return 1;
    }

    /// <summary>
    /// Small impact jittered by up to 0.1 in x and y; the coroutine ends only when SelfDestroy
    /// finishes after 0.7 s.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = SpawnEffect("Prefabs/Battle/FightEffect/hitEffect", hitPoint, new Vector3(0.75f, 0.75f, 1f));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        float offsetX = Random.Range(-0.1f, 0.1f);
        float offsetY = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(offsetX, offsetY, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the larger explosion prefab and sound.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject effect = SpawnEffect("Prefabs/Battle/FightEffect/blustS", hitPoint, new Vector3(0.75f, 0.75f, 1f));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        float offsetX = Random.Range(-0.1f, 0.1f);
        float offsetY = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(offsetX, offsetY, 0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// Five small impacts at 0.25 s intervals, at 0.25 through 1.25 s.
    /// </summary>
    private IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three large explosions at 0.4, 0.8 and 1.2 s.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            StartCoroutine(HitEffectBig(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }
}
