/*
 * Drives the battle animations of one fighting unit: it slides the unit into place, fires its two
 * weapon sets from their mount points, plays how incoming enemy weapons strike it, and runs a
 * death sequence. Every public routine is a coroutine, so a caller yields on it or starts it, and
 * the waits inside set how long each step lasts. Visual effects are loaded from Resources,
 * parented under this unit's Transform arrays, and mostly handed to FightController.SelfDestroy
 * with a delay. The commonAnim animator is shared across routines: incoming hits switch it to
 * "hit" and back to "normal", and death leaves it on "dead", enables breakPart and disables
 * lastFire before the object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightUnit69 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Mount points used by Attack(0): one beamLaunch effect is spawned under each entry, in array
    /// order.
    /// </summary>
    public Transform[] weapon1Points;

    /// <summary>
    /// Mount points used by Attack(1); each entry gets a muzzle fog and a shell, fired 0.1 seconds
    /// apart.
    /// </summary>
    public Transform[] weapon2Points;

    /// <summary>
    /// Points where incoming strikes land. EnemyHit, DeadEffect and DeadBlust pick an index with
    /// the integer Random.Range, whose upper bound is exclusive, so every element can be chosen;
    /// the array must hold at least one entry or the indexing throws.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Landing points used only by the shielded sub-branches of EnemyHit (weapon ids 1 and 10);
    /// like hitPoints it must not be empty.
    /// </summary>
    public Transform[] fieldPoints;

    /// <summary>
    /// Animators kept disabled from Awake until the unit dies, when each is enabled and plays
    /// "hurt".
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Animators that each public coroutine plays on "lastFire"; the death sequence disables them.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Body animator shared by all routines: "normal" at rest, "hit" while struck, "dead" after
    /// death.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Local start of the entry slide in Move, 5 units along x from standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);

    /// <summary>
    /// Local resting position: Move ends here and Stand snaps here.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Troop handed over through SetTroop.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// Renderer whose SwapColor component receives the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Sets the starting animator state before any coroutine runs: breakPart stays off so no damage
    /// animation plays until death turns it on, lastFire is on, and commonAnim begins in "normal".
    /// </summary>
    private void Awake()
    {
        for (int a = 0; a < breakPart.Length; a++)
        {
            breakPart[a].enabled = false;
        }

        for (int a = 0; a < lastFire.Length; a++)
        {
            lastFire[a].enabled = true;
        }

        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Slides the unit from beginPoint to standPoint with linear easing over 1 second and waits
    /// that same second, so a caller yielding on Move resumes once the slide has had its full
    /// duration.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        // The position is set before MoveToLocal so every entry starts from the same place,
        // wherever the unit was left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit at standPoint without animation; yield return 0 waits one frame, so a caller
    /// yielding on it resumes on the next frame.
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

    /// <summary>
    /// Plays this unit's own volley. weaponOrder 0 fires the weapon1Points set and 1 fires
    /// weapon2Points; any other value only plays lastFire and ends at once. Example with three
    /// weapon2Points: three shells 0.1 s apart plus the closing 0.3 s gives 0.6 s before the
    /// coroutine ends.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // Resources.Load returns Object, so the cast is needed to reach the GameObject's
                // transform; SetParent with false keeps the prefab's local offsets relative to the
                // mount point instead of its world position.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spear.GetComponent<Animator>().Play("launch");
                // Each launch waits at least 0.01 s before its sound, so with n mount points the
                // loop takes about n × 0.01 s and the whole attack about 1 + n × 0.01 s.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
            }

            // Holds the coroutine one second after the last launch, the same delay passed to
            // SelfDestroy for each beam effect.
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // Fog and shell are both children of the same mount; the fog's Animator is found
                // with GetComponentInChildren, so it may sit on the root or on a child of the
                // prefab.
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
                GameObject shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                shell.transform.SetParent(weapon2Points[i], false);
                shell.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts 0.5 units back along negative x and travels to x = -10 local in
                // 1 second, the same delay handed to SelfDestroy.
                shell.transform.localPosition = new Vector3(-0.5f, 0, 0);
                shell.transform.MoveToLocal(new Vector3(-10f, 0, 0), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(shell, 1f));
                // Staggers the shots: each mount fires 0.1 s after the previous one.
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays how an enemy weapon strikes this unit. enemyWeapon.id picks one branch: 1 and 10
    /// choose a field or a hit effect by shield, 6 to 9 fly a projectile in from x = -10, 11 to 17
    /// send in a soldier prefab chosen by the enemy unit's Mold, 19 and 20 send in a copy of the
    /// enemy's fight unit prefab. An id matching no branch plays no strike. After the branch, a
    /// true dead starts the death sequence whatever the id.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        // One landing point is chosen per call and reused by every effect in the branch and by the
        // death explosion, so they all appear at the same spot.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 are mapped to 0 before SwapColor.Show gets them; for example 17
        // becomes 0 while 16 is passed unchanged. Only the soldier branches read this value.
        if (faction > 16)
        {
            faction = 0;
        }

        int cannonType = enemyWeapon.id;
        if (cannonType == 1)
        {
            // With shield, the effect sits on a random fieldPoints entry instead of hitPoint and
            // commonAnim never switches to "hit"; the waits total 0.3 s.
            if (shield)
            {
                Transform hitField = fieldPoints[Random.Range(0, fieldPoints.Length)];
                GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                field.transform.SetParent(hitField, false);
                field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                field.GetComponent<Animator>().Play("field");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/beamField");
                StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                // Without shield, the hit effect, the small HitEffect burst and the "hit" body
                // state all happen at hitPoint, followed by 0.1 + 0.3 s of waits.
                GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                field.transform.SetParent(hitPoint, false);
                field.transform.localScale = new Vector3(1f, 0.5f, 1);
                field.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(field, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
            }

            // Runs after either sub-branch, so the body returns to "normal" even when dead; the
            // dead block below then switches it to "dead".
            commonAnim.Play("normal");
        }
        else if (cannonType == 6)
        {
            // Branches 6, 8 and 9 share one pattern and differ only in prefab: the shell starts at
            // x = -10 local to hitPoint, the negative x scale mirrors it, and it flies 0.5 s to a
            // random stop between -0.7 and -0.5 with a random y offset in [-0.1, 0.1] kept for the
            // whole flight. On arrival it is destroyed directly rather than through SelfDestroy,
            // and the burst plays.
            GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            cannon.transform.SetParent(hitPoint, false);
            cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            float a = Random.Range(-0.7f, -0.5f);
            float offsetY = Random.Range(-0.1f, 0.1f);
            cannon.transform.localPosition = new Vector3(-10f, offsetY, 0);
            cannon.transform.MoveToLocal(new Vector3(a, offsetY, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            Destroy(cannon);
            commonAnim.Play("hit");
            // The body holds "hit" for 0.3 s, so each projectile branch lasts 0.8 s in total.
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (cannonType == 7)
        {
            // Same flight as the shell branches, but the stop lies between -0.2 and 0, so the
            // missile lands nearer hitPoint, and its own Animator plays "fly" during the trip.
            GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            missle.transform.SetParent(hitPoint, false);
            missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            float a = Random.Range(-0.2f, 0);
            float offsetY = Random.Range(-0.1f, 0.1f);
            missle.transform.localPosition = new Vector3(-10f, offsetY, 0);
            missle.GetComponent<Animator>().Play("fly");
            missle.transform.MoveToLocal(new Vector3(a, offsetY, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            Destroy(missle);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (cannonType == 8)
        {
            GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            fort.transform.SetParent(hitPoint, false);
            fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            float a = Random.Range(-0.7f, -0.5f);
            float offsetY = Random.Range(-0.1f, 0.1f);
            fort.transform.localPosition = new Vector3(-10f, offsetY, 0);
            fort.transform.MoveToLocal(new Vector3(a, offsetY, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            Destroy(fort);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (cannonType == 9)
        {
            GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            rail.transform.SetParent(hitPoint, false);
            rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            float a = Random.Range(-0.7f, -0.5f);
            float offsetY = Random.Range(-0.1f, 0.1f);
            rail.transform.localPosition = new Vector3(-10f, offsetY, 0);
            rail.transform.MoveToLocal(new Vector3(a, offsetY, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            Destroy(rail);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (cannonType == 10)
        {
            if (shield)
            {
                Transform hitField = fieldPoints[Random.Range(0, fieldPoints.Length)];
                // Same steps as the shielded id 1 branch, with the waveField prefab and the wave
                // sound in place of the first spear sound.
                GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                field.transform.SetParent(hitField, false);
                field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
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
                field.transform.localScale = new Vector3(1f, 0.5f, 1);
                field.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(field, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
            }

            commonAnim.Play("normal");
        }
        else if (cannonType == 11)
        {
            // Branches 11 to 17 follow one script: the prefab path ends in the enemy unit's Mold,
            // so a Mold of 3 gives ".../CloseSoldiers/unit3"; the soldier appears at x = -7, runs
            // in 0.8 s to a random stop near hitPoint, attacks, the body plays "hit", and the
            // soldier turns and runs back out. The prefab root needs a SwapColor and its first
            // child an Animator.
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            bladeSoldier.transform.SetParent(hitPoint, false);
            // The negative x scale mirrors the soldier to face this unit while it approaches; it
            // is flipped positive before the retreat.
            bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            bladeSoldier.GetComponent<SwapColor>().Show(faction);
            float move = Random.Range(-0.3f, -0.2f);
            float offsetY = 0;
            // The -0.01 z offset from hitPoint is kept on both legs of the move.
            bladeSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            bladeSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
            // Type 11 waits 0.4 s from swing to impact, then holds "hit" 0.3 s; types 12, 15 and
            // 16 use 0.3 and 0.4, so the impact comes earlier, yet each totals 0.8 + 0.7 + 0.1 =
            // 1.6 s before the retreat starts.
            yield return new WaitForSeconds(0.4f);
            StartCoroutine(HitEffect(hitPoint));
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            // When dead, "normal" is skipped, so the body stays on "hit" until the dead block
            // after the branches sets "dead".
            if (!dead)
            {
                commonAnim.Play("normal");
            }

            yield return new WaitForSeconds(0.1f);
            bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            bladeSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            // The coroutine does not wait for the 0.8 s retreat: the soldier keeps moving after
            // this branch ends, and SelfDestroy is given the same 0.8 s as the move.
            StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
        }
        else if (cannonType == 12)
        {
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            axeSoldier.transform.SetParent(hitPoint, false);
            axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            axeSoldier.GetComponent<SwapColor>().Show(faction);
            float move = Random.Range(-0.3f, -0.2f);
            float offsetY = 0;
            axeSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            axeSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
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
            axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            axeSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
        }
        else if (cannonType == 13)
        {
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            spearSoldier.transform.SetParent(hitPoint, false);
            spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            spearSoldier.GetComponent<SwapColor>().Show(faction);
            float move = Random.Range(-0.4f, -0.2f);
            float offsetY = 0;
            spearSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            spearSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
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
            spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            spearSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
        }
        else if (cannonType == 14)
        {
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            daggerSoldier.transform.SetParent(hitPoint, false);
            daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            daggerSoldier.GetComponent<SwapColor>().Show(faction);
            float move = Random.Range(-0.35f, -0.2f);
            float offsetY = 0;
            daggerSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            daggerSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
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
            daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            daggerSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
        }
        else if (cannonType == 15)
        {
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            halberdSoldier.transform.SetParent(hitPoint, false);
            halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            halberdSoldier.GetComponent<SwapColor>().Show(faction);
            // This branch stops farther from hitPoint, between -0.75 and -0.6, than the other
            // soldier branches.
            float move = Random.Range(-0.75f, -0.6f);
            float offsetY = 0;
            halberdSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            halberdSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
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
            halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            halberdSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
        }
        else if (cannonType == 16)
        {
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            swordSoldier.transform.SetParent(hitPoint, false);
            swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            swordSoldier.GetComponent<SwapColor>().Show(faction);
            float move = Random.Range(-0.45f, -0.25f);
            float offsetY = 0;
            swordSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            swordSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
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
            swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            swordSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
        }
        else if (cannonType == 17)
        {
            string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(resPath));
            titanSoldier.transform.SetParent(hitPoint, false);
            // Larger soldier: scale 0.75 instead of 0.5 and lowered 0.1 in y; its waits of 0.4 and
            // 0.4 make this branch run 1.7 s before the retreat.
            titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
            titanSoldier.GetComponent<SwapColor>().Show(faction);
            float move = Random.Range(-0.6f, -0.5f);
            float offsetY = -0.1f;
            titanSoldier.transform.localPosition = new Vector3(-7f, offsetY, -0.01f);
            titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            titanSoldier.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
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
            // Unmirrored at the same 0.75 size for the retreat.
            titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            titanSoldier.transform.MoveToLocal(new Vector3(-7f, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
        }
        else if (cannonType == 19)
        {
            // Ship branches load the enemy's fight unit prefab by Mold and give it the enemy troop
            // through IFightUnit.SetTroop. The prefab root must carry an IFightUnit, and its first
            // child an Animator, a "lastFire" child and a "weapon1" child with at least one child
            // of its own; Transform.Find returns null when a name is missing.
            string resPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject ramShip = (GameObject)Instantiate(Resources.Load(resPath));
            ramShip.transform.SetParent(hitPoint, false);
            // Full-size mirror, with a y offset of 0.16 held for the whole approach and retreat.
            ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
            ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
            float move = Random.Range(-1f, -0.8f);
            float offsetY = 0.16f;
            ramShip.transform.localPosition = new Vector3(-10f, offsetY, -0.01f);
            ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
            // Each Animator under the ship's lastFire node plays "lastFireBig" during the
            // approach.
            Animator[] lastFires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
            for (int i = 0; i < lastFires.Length; i++)
            {
                lastFires[i].Play("lastFireBig");
            }

            SoundController.Instance.PlaySound("Effect/Fight/assault");
            ramShip.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            // The ram effect is parented to the first child of the ship's weapon1 node, so it
            // follows the ship's movement.
            var ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
            ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
            SoundController.Instance.PlaySound("Effect/Fight/ram");
            yield return new WaitForSeconds(0.1f);
            // Ship impacts use HitEffectBig rather than HitEffect.
            StartCoroutine(HitEffectBig(hitPoint));
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            if (!dead)
            {
                commonAnim.Play("normal");
            }

            yield return new WaitForSeconds(0.1f);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            // The retreat goes only to x = -6 in 0.6 s, short of the -10 start, and SelfDestroy
            // gets the same 0.6 s.
            ramShip.transform.MoveToLocal(new Vector3(-6f, offsetY, -0.01f), 0.6f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
        }
        else if (cannonType == 20)
        {
            string resPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject drillShip = (GameObject)Instantiate(Resources.Load(resPath));
            drillShip.transform.SetParent(hitPoint, false);
            drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
            drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
            // The drill ship stops between -1.2 and -1, slightly farther out than the ram ship,
            // and waits 0.2 s after its effect instead of 0.1.
            float move = Random.Range(-1.2f, -1f);
            float offsetY = 0.16f;
            drillShip.transform.localPosition = new Vector3(-10f, offsetY, -0.01f);
            drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
            Animator[] lastFires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
            for (int i = 0; i < lastFires.Length; i++)
            {
                lastFires[i].Play("lastFireBig");
            }

            SoundController.Instance.PlaySound("Effect/Fight/assault");
            drillShip.transform.MoveToLocal(new Vector3(move, offsetY, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            var drillEffect =
                (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
            drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
            drillShip.transform.MoveToLocal(new Vector3(-6f, offsetY, -0.01f), 0.6f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
        }

        // The death sequence runs after whichever strike branch played: a large explosion at the
        // same hitPoint, the body set to "dead", breakPart enabled for the first time and set to
        // "hurt", lastFire disabled, and two coroutines of delayed explosions. Nothing here is
        // waited on, so EnemyHit returns while these play.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }

            // Deactivation comes at 1.5 s, after the last DeadEffect burst at 1.25 s and the last
            // DeadBlust at 1.2 s. Deactivating the GameObject stops coroutines running on this
            // component, so a shorter delay would cut those bursts off.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit by deactivating its GameObject once the death effects have been spawned.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and passes its faction straight to the body's SwapColor; the mapping of
    /// values above 16 done in EnemyHit is not applied here.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always reports a single soldier for this unit.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Spawns one small burst at a random offset of up to 0.1 in x and y from hitPoint, then yields
    /// on SelfDestroy with 0.7 s. Callers start it without yielding, so it runs alongside them.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float offsetX = Random.Range(-0.1f, 0.1f);
        float offsetY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Same steps as HitEffect with the blustS prefab, the bigBlust sound and the "blust" state;
    /// only the ship branches use it.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float offsetX = Random.Range(-0.1f, 0.1f);
        float offsetY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Five small bursts at random hitPoints, one every 0.25 s: the first at 0.25 s and the last at
    /// 1.25 s.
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
    /// Three large bursts every 0.4 s (at 0.4, 0.8 and 1.2 s), each at its own random hitPoint,
    /// using the same spawn steps as HitEffectBig but without waiting on SelfDestroy.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float offsetX = Random.Range(-0.1f, 0.1f);
            float offsetY = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(offsetX, offsetY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
