/*
 * Drives the battle-screen animation of one ship-style fight unit through Unity coroutines:
 * sliding in, standing, firing its weapons and reacting to an enemy's hit. Each public coroutine
 * first sets the lastFire animators to their "lastFire" state. It then spawns effect prefabs
 * loaded from Resources, parents them under transforms assigned on the component, and waits with
 * WaitForSeconds so the coroutine lasts as long as the visible action. EnemyHit picks a
 * spawn-and-timing script by the enemy weapon id. When the unit is dead, it also starts the death
 * coroutines, which end by deactivating the GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

public class FightUnit41 : MonoBehaviour, IFightUnit
{
    // calss properties

    public Transform[] weapon1Points;

    /// <summary>
    /// Anchors for weapon order 1. Attack spawns a missleLaunch effect under each in array order,
    /// 0.1 s apart.
    /// </summary>
    public Transform[] weapon2Points;

    /// <summary>
    /// Impact anchors picked at random by EnemyHit, DeadEffect and DeadBlust. Random.Range with
    /// integer bounds excludes the upper bound, so the index runs from 0 to Length-1. The array
    /// must hold at least one entry, because EnemyHit draws from it even when a shield then
    /// redirects the hit.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Used in place of hitPoints when EnemyHit gets shield = true, so shielded hits land on these
    /// anchors. It must be non-empty whenever a shielded hit can arrive.
    /// </summary>
    public Transform[] fieldPoints;


    /// <summary>
    /// Animators switched off in Awake and enabled only in the death branch of EnemyHit, where each
    /// plays "hurt". While disabled they do not animate during normal combat.
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Engine-flame animators. They are enabled in Awake, set to "lastFire" at the start of Move,
    /// Stand, Attack and EnemyHit, and disabled once the unit dies.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Body animator using the states "normal", "hit" and "dead". EnemyHit switches it to "hit" and
    /// back, and the death branch leaves it on "dead".
    /// </summary>
    public Animator commonAnim;


    /// <summary>
    /// Assigned by SetTroop. In this class it is read only to pick the body color.
    /// </summary>
    Troop troop;

    /// <summary>
    /// Sprite whose SwapColor component receives the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Local start position for Move, five units to the right of standPoint. The entry is therefore
    /// a 5-unit leftward slide over 1 second.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0f);

    /// <summary>
    /// Resting local position. Move ends here, and Stand snaps straight to it.
    /// </summary>
    private Vector3 standPoint = new Vector3(0f, 0f, 0f);

    // register as awake function

    private void Awake()
    {
        // Runs once before any coroutine: break parts start idle, flames and body start animating,
        // and the body shows "normal". Every element of breakPart and lastFire, and commonAnim
        // itself, must be assigned, or these calls throw.
        for (int i = 0; i < this.breakPart.Length; i++)
        {
            this.breakPart[i].enabled = false;
        }
        for (int i = 0; i < this.lastFire.Length; i++)
        {
            this.lastFire[i].enabled = true;
        }
        // Enabling it here means the body plays "normal" from the first frame even if the animator
        // was saved disabled.
        this.commonAnim.enabled = true;
        this.commonAnim.Play("normal");
    }


    // from IFightUnit implements

    public IEnumerator Move()
    {
        // As in Stand, Attack and EnemyHit, every flame animator is put into "lastFire" at the
        // start of the action, whatever state it showed before.
        for (int i = 0; i < this.lastFire.Length; i++)
        {
            this.lastFire[i].Play("lastFire");
        }
        // Snapping to beginPoint first makes the slide start from the same place even if the unit
        // was left somewhere else.
        this.transform.localPosition = this.beginPoint;
        this.transform.MoveToLocal(this.standPoint, 1f, EasingEquations.Linear);
        // The 1-second wait equals the duration passed to MoveToLocal, so the coroutine ends when
        // the slide should be done.
        yield return new WaitForSeconds(1f);
        yield break;
    }

    public IEnumerator Stand()
    {
        for (int i = 0; i < this.lastFire.Length; i++)
        {
            this.lastFire[i].Play("lastFire");
        }
        // Places the unit directly at standPoint with no motion, unlike Move.
        this.transform.localPosition = this.standPoint;
        // yield return 0 waits a single frame before the coroutine finishes.
        yield return 0;
        yield break;
    }

    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < this.lastFire.Length; i++)
        {
            this.lastFire[i].Play("lastFire");
        }
        // weaponOrder 0 fires every weapon1Points anchor at once, and 1 fires the weapon2Points
        // anchors one after another. Any other value plays nothing, and the coroutine ends right
        // after the flame step.
        if (weaponOrder == 0)
        {
            for (int i = 0; i < this.weapon1Points.Length; i++)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/beamLaunch");
                GameObject obj = UnityEngine.Object.Instantiate(prefab);
                // Passing false keeps the effect's local values, so it sits at the anchor's origin
                // and follows the anchor's rotation and scale. It is then shrunk to half size.
                obj.transform.SetParent(this.weapon1Points[i], false);
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                obj.GetComponent<Animator>().Play("launch");
                // One launch sound per anchor, all played in the same frame.
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Cleanup is handed to FightController.SelfDestroy with a 1-second argument and is
                // not waited on.
                base.StartCoroutine(FightController.SelfDestroy(obj, 1f));
            }
            // A single 1-second wait after all beams launch, however many anchors there are.
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            for (int j = 0; j < this.weapon2Points.Length; j++)
            {
                GameObject prefab2 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/missleLaunch");
                GameObject obj2 = UnityEngine.Object.Instantiate(prefab2);
                obj2.transform.SetParent(this.weapon2Points[j], false);
                obj2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                obj2.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                base.StartCoroutine(FightController.SelfDestroy(obj2, 1f));
                // Staggers launches by 0.1 s. With four anchors the loop takes 0.4 s, and the
                // whole branch takes 0.4 + 1 = 1.4 s.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
        }
        yield break;
    }

    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < this.lastFire.Length; i++)
        {
            this.lastFire[i].Play("lastFire");
        }
        // Faction is folded to 0 when it is above 16, before it reaches SwapColor.Show on the
        // close-combat soldiers. For example 17 becomes 0, while 16 and lower values pass
        // unchanged. Only this local copy changes; enemy.Faction keeps its value.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        // The anchor is drawn once and reused by every effect of this hit, including the death
        // explosion after the switch.
        Transform hitPoint = this.hitPoints[UnityEngine.Random.Range(0, this.hitPoints.Length)];
        // With a shield the anchor comes from fieldPoints instead. The hitPoints draw above has
        // already run.
        if (shield)
        {
            hitPoint = this.fieldPoints[UnityEngine.Random.Range(0, this.fieldPoints.Length)];
        }

        // Branches on the enemy weapon id. Ids with no case, such as 2 to 5 or 18, skip straight
        // to the death check, so a kill by such a weapon still shows the explosion.
        switch (enemyWeapon.id)
        {
        // Instant-impact weapon: the hit effect plays at the anchor with no travel. The body
        // switches to "hit" 0.1 s later and back to "normal" after another 0.3 s, 0.4 s in all.
        // Here shield changes only the anchor, and "normal" is played even when dead, before the
        // death block sets "dead".
        case 1:
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/beamHit");
            GameObject spear = UnityEngine.Object.Instantiate(prefab);
            spear.transform.SetParent(hitPoint, false);
            spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
            spear.GetComponent<Animator>().Play("hit");
            SoundController.Instance.PlaySound("Effect/Fight/spear");
            // HitEffect is started without waiting, so its blast runs alongside the rest of this
            // case.
            base.StartCoroutine(this.HitEffect(hitPoint));
            yield return new WaitForSeconds(0.1f);
            base.StartCoroutine(FightController.SelfDestroy(spear, 1f));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            this.commonAnim.Play("normal");
            break;
        }

        // Projectile ids 6 to 9 share one script. The shell starts 10 units left of the anchor and
        // travels for 0.5 s to a random point just left of it. It is then destroyed as the impact
        // effect starts.
        case 6:
        {
            GameObject prefab2 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/canoonShell");

            GameObject cannon = UnityEngine.Object.Instantiate(prefab2);
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            cannon.transform.SetParent(hitPoint, false);
            // A negative x scale mirrors the shell horizontally.
            cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            // Random.Range with float bounds can return either bound, so the shell stops 0.5 to
            // 0.7 units left of the anchor. The same vertical jitter of up to 0.1 either way is
            // used for start and end, so the flight is level.
            float randomX = UnityEngine.Random.Range(-0.7f, -0.5f);
            float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
            cannon.transform.localPosition = new Vector3(-10f, randomY, 0f);
            cannon.transform.MoveToLocal(new Vector3(randomX, randomY, 0f), 0.5f, EasingEquations.Linear);
            // The wait equals the MoveToLocal duration, so the shell is destroyed as its travel
            // ends.
            yield return new WaitForSeconds(0.5f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            UnityEngine.Object.Destroy(cannon);
            // Shielded: an etherField effect plays for 0.5 s and the body never enters "hit".
            // Unshielded: the body shows "hit" for 0.3 s. The case therefore lasts 1.0 s or 0.8 s
            // in total.
            if (shield)
            {
                GameObject prefab3 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");

                GameObject shield2 = UnityEngine.Object.Instantiate(prefab3);
                shield2.transform.SetParent(hitPoint, false);
                shield2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                shield2.GetComponent<Animator>().Play("field");
                SoundController.Instance.PlaySound("Effect/Fight/beamField");
                base.StartCoroutine(FightController.SelfDestroy(shield2, 0.5f));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                this.commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
            }
            this.commonAnim.Play("normal");
            break;
        }

        // Same flight and shield handling as case 6, but with missleHit, which plays its own "fly"
        // state. The landing point is 0 to 0.2 units left of the anchor.
        case 7:
        {
            GameObject prefab4 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/missleHit");

            GameObject missle = UnityEngine.Object.Instantiate(prefab4);
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            missle.transform.SetParent(hitPoint, false);
            missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            float randomX2 = UnityEngine.Random.Range(-0.2f, 0f);
            float randomY2 = UnityEngine.Random.Range(-0.1f, 0.1f);
            missle.transform.localPosition = new Vector3(-10f, randomY2, 0f);
            missle.GetComponent<Animator>().Play("fly");
            missle.transform.MoveToLocal(new Vector3(randomX2, randomY2, 0f), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            UnityEngine.Object.Destroy(missle);
            if (shield)
            {
                GameObject prefab5 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");

                GameObject shield3 = UnityEngine.Object.Instantiate(prefab5);
                shield3.transform.SetParent(hitPoint, false);
                shield3.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                shield3.GetComponent<Animator>().Play("field");
                SoundController.Instance.PlaySound("Effect/Fight/beamField");
                base.StartCoroutine(FightController.SelfDestroy(shield3, 0.5f));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                this.commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
            }
            this.commonAnim.Play("normal");
            break;
        }

        // Same flight, landing range and shield handling as case 6, using the fortShell prefab.
        case 8:
        {
            GameObject prefab6 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/fortShell");

            GameObject fort = UnityEngine.Object.Instantiate(prefab6);
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            fort.transform.SetParent(hitPoint, false);
            fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            float randomX3 = UnityEngine.Random.Range(-0.7f, -0.5f);
            float randomY3 = UnityEngine.Random.Range(-0.1f, 0.1f);
            fort.transform.localPosition = new Vector3(-10f, randomY3, 0f);
            fort.transform.MoveToLocal(new Vector3(randomX3, randomY3, 0f), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            UnityEngine.Object.Destroy(fort);
            if (shield)
            {
                GameObject prefab7 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");

                GameObject shield4 = UnityEngine.Object.Instantiate(prefab7);
                shield4.transform.SetParent(hitPoint, false);
                shield4.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                shield4.GetComponent<Animator>().Play("field");
                SoundController.Instance.PlaySound("Effect/Fight/beamField");
                base.StartCoroutine(FightController.SelfDestroy(shield4, 0.5f));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                this.commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
            }
            this.commonAnim.Play("normal");
            break;
        }

        // Same flight, landing range and shield handling as case 6, using the railgunShell prefab.
        case 9:
        {
            GameObject prefab8 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/railgunShell");

            GameObject rail = UnityEngine.Object.Instantiate(prefab8);
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            rail.transform.SetParent(hitPoint, false);
            rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            float randomX4 = UnityEngine.Random.Range(-0.7f, -0.5f);
            float randomY4 = UnityEngine.Random.Range(-0.1f, 0.1f);
            rail.transform.localPosition = new Vector3(-10f, randomY4, 0f);
            rail.transform.MoveToLocal(new Vector3(randomX4, randomY4, 0f), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            UnityEngine.Object.Destroy(rail);
            if (shield)
            {
                GameObject prefab9 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");

                GameObject shield5 = UnityEngine.Object.Instantiate(prefab9);
                shield5.transform.SetParent(hitPoint, false);
                shield5.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                shield5.GetComponent<Animator>().Play("field");
                SoundController.Instance.PlaySound("Effect/Fight/beamField");
                base.StartCoroutine(FightController.SelfDestroy(shield5, 0.5f));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                this.commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
            }
            this.commonAnim.Play("normal");
            break;
        }

        // Same timing as case 1 (0.1 s, then 0.3 s on "hit"), using waveHit and its own sound. As
        // there, shield affects only the anchor.
        case 10:
        {
            GameObject prefab10 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/waveHit");

            GameObject wave = UnityEngine.Object.Instantiate(prefab10);
            wave.transform.SetParent(hitPoint, false);
            wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
            wave.GetComponent<Animator>().Play("hit");
            SoundController.Instance.PlaySound("Effect/Fight/wave");
            base.StartCoroutine(this.HitEffect(hitPoint));
            yield return new WaitForSeconds(0.1f);
            base.StartCoroutine(FightController.SelfDestroy(wave, 1f));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            this.commonAnim.Play("normal");
            break;
        }

        // Close-combat ids 11 to 17 load a soldier prefab named by enemy.unit.Mold and tint it
        // with the folded faction. The soldier runs in from 7 units left, strikes, and runs back.
        // The prefab needs a SwapColor on its root and an Animator on its first child, or the
        // calls below throw.
        case 11:
        {
            string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit = (GameObject)Resources.Load(path);
            GameObject bladeSoldier = UnityEngine.Object.Instantiate(unit);
            bladeSoldier.transform.SetParent(hitPoint, false);
            // The negative x scale faces the soldier toward the anchor. It is set positive again
            // before the retreat, so the soldier faces the way it runs.
            bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            bladeSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX5 = UnityEngine.Random.Range(-0.3f, -0.2f);
            float randomY5 = 0f;
            // The soldier keeps z at -0.01 relative to the anchor both on the way in and on the
            // way out.
            bladeSoldier.transform.localPosition = new Vector3(-7f, randomY5, -0.01f);
            bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            bladeSoldier.transform.MoveToLocal(new Vector3(randomX5, randomY5, -0.01f), 0.8f, EasingEquations.Linear);
            // Timing for this case: a 0.8 s run, a 0.4 s wind-up, 0.3 s on "hit" and a 0.1 s
            // pause, 1.6 s before the retreat starts. The coroutine does not wait for the retreat.
            yield return new WaitForSeconds(0.8f);
            bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
            yield return new WaitForSeconds(0.4f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            // When dead, the body stays on "hit" here until the death block after the switch sets
            // "dead".
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            bladeSoldier.transform.MoveToLocal(new Vector3(-7f, randomY5, -0.01f), 0.8f, EasingEquations.Linear);
            // SelfDestroy gets the same 0.8 s as the retreat move.
            base.StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
            break;
        }

        // Same script as case 11, but with the blade sound, a 0.3 s wind-up and 0.4 s on "hit". It
        // still takes 1.6 s before the retreat.
        case 12:
        {
            string path2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit2 = (GameObject)Resources.Load(path2);
            GameObject axeSoldier = UnityEngine.Object.Instantiate(unit2);
            axeSoldier.transform.SetParent(hitPoint, false);
            axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            axeSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX6 = UnityEngine.Random.Range(-0.3f, -0.2f);
            float randomY6 = 0f;
            axeSoldier.transform.localPosition = new Vector3(-7f, randomY6, -0.01f);
            axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            axeSoldier.transform.MoveToLocal(new Vector3(randomX6, randomY6, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.4f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            axeSoldier.transform.MoveToLocal(new Vector3(-7f, randomY6, -0.01f), 0.8f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
            break;
        }

        // As case 11, but with the blade sound and a stop 0.2 to 0.4 units left of the anchor.
        case 13:
        {
            string path3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit3 = (GameObject)Resources.Load(path3);
            GameObject spearSoldier = UnityEngine.Object.Instantiate(unit3);
            spearSoldier.transform.SetParent(hitPoint, false);
            spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            spearSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX7 = UnityEngine.Random.Range(-0.4f, -0.2f);
            float randomY7 = 0f;
            spearSoldier.transform.localPosition = new Vector3(-7f, randomY7, -0.01f);
            spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            spearSoldier.transform.MoveToLocal(new Vector3(randomX7, randomY7, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.4f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            spearSoldier.transform.MoveToLocal(new Vector3(-7f, randomY7, -0.01f), 0.8f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
            break;
        }

        // As case 13, but with a stop 0.2 to 0.35 units left of the anchor.
        case 14:
        {
            string path4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit4 = (GameObject)Resources.Load(path4);
            GameObject daggerSoldier = UnityEngine.Object.Instantiate(unit4);
            daggerSoldier.transform.SetParent(hitPoint, false);
            daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            daggerSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX8 = UnityEngine.Random.Range(-0.35f, -0.2f);
            float randomY8 = 0f;
            daggerSoldier.transform.localPosition = new Vector3(-7f, randomY8, -0.01f);
            daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            daggerSoldier.transform.MoveToLocal(new Vector3(randomX8, randomY8, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.4f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            daggerSoldier.transform.MoveToLocal(new Vector3(-7f, randomY8, -0.01f), 0.8f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
            break;
        }

        // Uses the timing of case 12 but stops further out, 0.6 to 0.75 units left of the anchor.
        case 15:
        {
            string path5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit5 = (GameObject)Resources.Load(path5);
            GameObject halberdSoldier = UnityEngine.Object.Instantiate(unit5);
            halberdSoldier.transform.SetParent(hitPoint, false);
            halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            halberdSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX9 = UnityEngine.Random.Range(-0.75f, -0.6f);
            float randomY9 = 0f;
            halberdSoldier.transform.localPosition = new Vector3(-7f, randomY9, -0.01f);
            halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            halberdSoldier.transform.MoveToLocal(new Vector3(randomX9, randomY9, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.4f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            halberdSoldier.transform.MoveToLocal(new Vector3(-7f, randomY9, -0.01f), 0.8f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
            break;
        }

        // Uses the timing of case 12 with a stop 0.25 to 0.45 units left of the anchor.
        case 16:
        {
            string path6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit6 = (GameObject)Resources.Load(path6);
            GameObject swordSoldier = UnityEngine.Object.Instantiate(unit6);
            swordSoldier.transform.SetParent(hitPoint, false);
            swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
            swordSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX10 = UnityEngine.Random.Range(-0.45f, -0.25f);
            float randomY10 = 0f;
            swordSoldier.transform.localPosition = new Vector3(-7f, randomY10, -0.01f);
            swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            swordSoldier.transform.MoveToLocal(new Vector3(randomX10, randomY10, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.4f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            swordSoldier.transform.MoveToLocal(new Vector3(-7f, randomY10, -0.01f), 0.8f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
            break;
        }

        // Larger soldier: scale 0.75 instead of 0.5 in both directions, a fixed y of -0.1 and a
        // stop 0.5 to 0.6 units left. With 0.4 s on both the wind-up and "hit", it takes 1.7 s
        // before the retreat.
        case 17:
        {
            string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit7 = (GameObject)Resources.Load(path7);
            GameObject titanSoldier = UnityEngine.Object.Instantiate(unit7);
            titanSoldier.transform.SetParent(hitPoint, false);
            titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
            titanSoldier.GetComponent<SwapColor>().Show(faction);
            float randomX11 = UnityEngine.Random.Range(-0.6f, -0.5f);
            float randomY11 = -0.1f;
            titanSoldier.transform.localPosition = new Vector3(-7f, randomY11, -0.01f);
            titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            titanSoldier.transform.MoveToLocal(new Vector3(randomX11, randomY11, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.4f);
            base.StartCoroutine(this.HitEffect(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.4f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            titanSoldier.transform.MoveToLocal(new Vector3(-7f, randomY11, -0.01f), 0.8f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
            break;
        }

        // Ramming ids 19 and 20 spawn a whole fight unit prefab named by enemy.unit.Mold. The unit
        // gets the enemy troop through SetTroop and slides in from 10 units left at y 0.16. Its
        // first child must have an Animator, a "lastFire" child and a "weapon1" child with a child
        // of its own, since the Find and GetChild results are used unchecked.
        case 19:
        {
            string path8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject prefab11 = (GameObject)Resources.Load(path8);
            GameObject ramShip = UnityEngine.Object.Instantiate(prefab11);
            ramShip.transform.SetParent(hitPoint, false);
            // Full-size mirror so the ship faces the anchor. Unlike the soldiers, it is not
            // flipped back before leaving.
            ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
            ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
            float randomX12 = UnityEngine.Random.Range(-1f, -0.8f);
            float randomY12 = 0.16f;
            ramShip.transform.localPosition = new Vector3(-10f, randomY12, -0.01f);
            ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
            // GetComponentsInChildren also returns an Animator on the lastFire object itself, if
            // it has one.
            Animator[] anims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
            foreach (Animator anim in anims)
            {
                anim.Play("lastFireBig");
            }
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            ramShip.transform.MoveToLocal(new Vector3(randomX12, randomY12, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            GameObject prefab12 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect");
            GameObject gameObject = UnityEngine.Object.Instantiate(prefab12);
            // The ram effect is parented under the ship's first weapon anchor, so it travels with
            // the ship.
            gameObject.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
            SoundController.Instance.PlaySound("Effect/Fight/ram");
            yield return new WaitForSeconds(0.1f);
            // Ship impacts use HitEffectBig rather than HitEffect.
            base.StartCoroutine(this.HitEffectBig(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            // The ship withdraws to x -6 over 0.6 s, closer in than its 10-unit start, and
            // SelfDestroy gets the same 0.6 s. Before the withdraw: 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
            ramShip.transform.MoveToLocal(new Vector3(-6f, randomY12, -0.01f), 0.6f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
            break;
        }

        // As case 19, but with drillEffect, a stop 1.0 to 1.2 units left of the anchor and a 0.2 s
        // delay before impact. It takes 1.4 s before the withdraw.
        case 20:
        {
            string path9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject prefab13 = (GameObject)Resources.Load(path9);
            GameObject drillShip = UnityEngine.Object.Instantiate(prefab13);
            drillShip.transform.SetParent(hitPoint, false);
            drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
            drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
            float randomX13 = UnityEngine.Random.Range(-1.2f, -1f);
            float randomY13 = 0.16f;
            drillShip.transform.localPosition = new Vector3(-10f, randomY13, -0.01f);
            drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
            Animator[] anims2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
            foreach (Animator anim2 in anims2)
            {
                anim2.Play("lastFireBig");
            }
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            drillShip.transform.MoveToLocal(new Vector3(randomX13, randomY13, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            GameObject prefab14 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect");
            GameObject gameObject2 = UnityEngine.Object.Instantiate(prefab14);
            gameObject2.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
            SoundController.Instance.PlaySound("Effect/Fight/ram");
            yield return new WaitForSeconds(0.2f);
            base.StartCoroutine(this.HitEffectBig(hitPoint));
            this.commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            if (!dead)
            {
                this.commonAnim.Play("normal");
            }
            yield return new WaitForSeconds(0.1f);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            drillShip.transform.MoveToLocal(new Vector3(-6f, randomY13, -0.01f), 0.6f, EasingEquations.Linear);
            base.StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
            break;
        }
        }

        // Runs after whichever case played, on the same anchor. EnemyHit does not wait for the
        // coroutines started here: it ends at once while they keep running on this component.
        if (dead)
        {
            GameObject prefab15 = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustL");
            GameObject blust = UnityEngine.Object.Instantiate(prefab15);
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            // The death explosion uses the larger blustL prefab at three-quarter scale.
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // "dead" replaces whatever state the body animator was left in by the case above.
            this.commonAnim.Play("dead");
            // Break parts, idle since Awake, are switched on and play "hurt".
            for (int i = 0; i < this.breakPart.Length; i++)
            {
                this.breakPart[i].enabled = true;
                this.breakPart[i].Play("hurt");
            }
            // DeadEffect fires five small hits at 0.25 s steps (0.25 to 1.25 s). DeadBlust fires
            // three blasts at 0.4 s steps (0.4 to 1.2 s). Both spawn all their effects before
            // ActiveFalse hides the unit at 1.5 s.
            base.StartCoroutine(this.DeadEffect());
            base.StartCoroutine(this.DeadBlust());
            for (int i = 0; i < this.lastFire.Length; i++)
            {
                // Flame animators stop here, the reverse of Awake.
                this.lastFire[i].enabled = false;
            }
            base.StartCoroutine(this.ActiveFalse());
        }
        yield break;
    }

    private IEnumerator ActiveFalse()
    {
        // The 1.5 s delay outlasts the last death-effect spawn at 1.25 s. Deactivating the
        // GameObject also stops any coroutines still running on this component, as Unity does for
        // inactive objects.
        yield return new WaitForSeconds(1.5f);
        base.gameObject.SetActive(false);
        yield break;
    }

    public void SetTroop(Troop t)
    {
        // Stores the troop and tints the body. Unlike EnemyHit, the faction passes unchanged, with
        // no folding of values above 16. EnemyHit also calls SetTroop on the IFightUnit of the
        // ships it spawns for ids 19 and 20.
        this.troop = t;
        this.body.GetComponent<SwapColor>().Show(this.troop.Faction);
    }

    public int SoldierNum()
    {
        // Fixed at one for this unit type, whatever the troop.
        return 1;
    }

    private IEnumerator HitEffect(Transform hitPoint)
    {
        // Spawns one hitEffect at a random offset of up to 0.1 on each axis around the anchor.
        // Yielding on SelfDestroy makes this coroutine last as long as that call, though every
        // caller here starts it without waiting.
        GameObject prefab = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/hitEffect");
        GameObject blust = UnityEngine.Object.Instantiate(prefab);
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return base.StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        yield break;
    }

    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Same placement and lifetime as HitEffect, but with the blustS prefab, the big-blast
        // sound and the "blust" state. Only the ramming cases use it.
        GameObject prefab = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustS");
        GameObject blust = UnityEngine.Object.Instantiate(prefab);
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return base.StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        yield break;
    }

    private IEnumerator DeadEffect()
    {
        int num;
        // Five passes, with num holding the old index so i rises by one each time. Each pass waits
        // 0.25 s first, so hits land at 0.25, 0.5, 0.75, 1.0 and 1.25 s, each at a freshly drawn
        // anchor.
        for (int i = 0; i < 5; i = num + 1)
        {
            yield return new WaitForSeconds(0.25f);
            base.StartCoroutine(this.HitEffect(this.hitPoints[UnityEngine.Random.Range(0, this.hitPoints.Length)]));
            num = i;
        }
        yield break;
    }

    private IEnumerator DeadBlust()
    {
        int num;
        // Three passes at 0.4 s steps (0.4, 0.8 and 1.2 s), spawning inline the same blustS blast
        // that HitEffectBig makes. Unlike HitEffect, it does not wait on SelfDestroy, so it is not
        // slowed by cleanup.
        for (int i = 0; i < 3; i = num + 1)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = this.hitPoints[UnityEngine.Random.Range(0, this.hitPoints.Length)];
            GameObject prefab = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustS");
            GameObject blust = UnityEngine.Object.Instantiate(prefab);
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(randomX, randomY, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            base.StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
            num = i;
        }
        yield break;
    }
}
