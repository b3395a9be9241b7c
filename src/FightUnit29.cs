/*
 * Plays the visual side of combat for one unit that can be targeted in battle, as an IFightUnit
 * implementation. Move and Stand place the unit and restart its lastFire animators. EnemyHit
 * stages the incoming attack around one randomly chosen hit point, picking the animation from the
 * attacker's weapon id. When the hit is fatal, EnemyHit also runs the death sequence and
 * deactivates the object 1.5 seconds later. Every method shares the same serialized animators and
 * hit points: commonAnim moves between "hit", "normal" and "dead", lastFire plays on each call
 * until death disables it, and breakPart stays off until death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Unity makes sure an Animator exists on this GameObject, but the code below only reaches
/// animators through the serialized fields, never through GetComponent on itself.
/// </summary>
[RequireComponent(typeof(Animator))]

public class FightUnit29:MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Local start position for Move, 5 units to the right of standPoint, from which the unit
    /// slides in.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local resting position; Move ends here and Stand snaps straight to it.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Anchor transforms for effects. Each EnemyHit picks one at random and parents every spawned
    /// object to it, so all offsets and scales in this class are local to that point.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Animators for damaged parts. Awake turns them off and only the death branch of EnemyHit
    /// turns them on, so they stay still until the unit dies.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-flame animators. Move, Stand and EnemyHit restart the "lastFire" state on each of
    /// them, and the death branch disables them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator, driven through the states "hit", "normal" and "dead" by EnemyHit.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Holds the troop given to SetTroop, which also uses it for the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Body sprite whose SwapColor component receives the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;
    
    /// <summary>
    /// Sets the starting animator state before any coroutine runs. Break animations are frozen by
    /// disabling their animators, which EnemyHit's death branch must re-enable before playing
    /// "hurt".
    /// </summary>
    private void Awake()
    {
        for (int i = 0;i<breakPart.Length;i++)
        {
            breakPart[i].enabled = false;
        }
        for (int i = 0;i<lastFire.Length;i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
    }

    /// <summary>
    /// Entry animation: snaps to beginPoint (5,0,0) and hands MoveToLocal a 1-second linear move to
    /// the origin. The coroutine then waits the same 1 second, so a caller that yields on Move
    /// resumes once the unit is in place.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // The position is set before the move starts, so each call begins from x = 5 wherever the
        // unit was standing.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit without any travel. Yielding 0 waits one frame, so a caller that yields on
    /// it continues on the next frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0;i < lastFire.Length;i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Yields one frame and does nothing else, so this unit shows no attack animation of its own.
    /// </summary>
    public IEnumerator Attack(int weaponOrder = 0)
    {
        yield return 0;
    }

    /// <summary>
    /// Plays an attack by enemy on this unit, chosen by enemyWeapon.id, then the death sequence if
    /// dead is true. The shield and dodge flags are not read here. Any id without a case, such as 2
    /// or 18, plays nothing and goes straight to the death check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Random.Range with int arguments leaves out the upper bound, so the index runs from 0 to
        // hitPoints.Length - 1.
        var hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Factions above 16 are replaced by 0 before reaching SwapColor.Show on close-combat
        // soldiers; for example 17 becomes 0, while 16 is kept.
        int faction = enemy.Faction;
        if (faction > 16)
            faction = 0;
        switch (enemyWeapon.id)
        {
            //枪炮攻击
            //1长枪H1
            case 1:
                // Beam-style hit. The effect is created directly on the hit point instead of
                // flying in, squashed to half height.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // HitEffect is started but not awaited, so its flash runs alongside the body
                // animation.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // Handed to FightController.SelfDestroy with 1, after a 0.1 s pause; total time in
                // this case is 0.1 + 0.3 = 0.4 s before "normal".
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //6加农M1
            case 6:
                // Projectile case: the shell starts 10 units left of the hit point, mirrored by
                // the negative x scale, and flies to a point just short of it. The impact effect
                // and body "hit" come only after the 0.5 s flight, which makes the case last 0.8
                // s.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // This i and randomY are declared inside case 6, but a switch block shares one
                // scope. Every later case assigns new values to them before use.
                float i = Random.Range(-0.7f, -0.5f);
                float randomY = Random.Range(-0.1f, 0.1f);
                // Start and end share the same random y between -0.1 and 0.1, so the shell flies
                // level; for example y = 0.05 gives a path from (-10, 0.05) to about (-0.6, 0.05).
                cannon.transform.localPosition = new Vector3(-10, randomY, 0);
                cannon.transform.MoveToLocal(new Vector3(i, randomY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed right away at impact, unlike the beam cases that go
                // through SelfDestroy.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //7导弹M2
            case 7:
                // Same flight as the cannon, but the missile stops closer, between -0.2 and 0, and
                // its own animator plays "fly" during the approach.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                i = Random.Range(-0.2f, 0f);
                randomY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, randomY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(i, randomY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //8要塞炮M3
            case 8:
                // Identical in timing and geometry to case 6, using a different shell prefab.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                i = Random.Range(-0.7f, -0.5f);
                randomY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, randomY, 0);
                fort.transform.MoveToLocal(new Vector3(i, randomY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //9火炮M4
            case 9:
                // Identical in timing and geometry to case 6, using a different shell prefab.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                i = Random.Range(-0.7f, -0.5f);
                randomY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, randomY, 0);
                rail.transform.MoveToLocal(new Vector3(i, randomY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //10波动炮M5
            case 10:
                // Same sequence and 0.4 s timing as case 1, using a different effect prefab and
                // sound.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //近身打击
            //11大剑
            case 11:
                // The soldier prefab is picked by the attacking unit's Mold, so the path ends in
                // "unit" followed by that value. prefabAddress, declared here, is reused by cases
                // 12 to 17.
                string prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Recolours the soldier with the faction value clamped earlier.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.3f, -0.2f);
                randomY = 0;
                // Starts 7 units left on a z of -0.01, which sets its depth slightly apart from
                // the hit point's plane.
                bladeSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                // The soldier's visuals live on its first child, which holds the animator with the
                // "assault" and "attack" states.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                // Timeline for this case: 0.8 s run, "attack", 0.4 s, impact, 0.3 s, 0.1 s, so the
                // retreat starts 1.6 s after entry.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a killing blow the body stays on "hit" here, and the death branch after the
                // switch plays "dead".
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Flipping x scale from -0.5 to 0.5 turns the soldier around before it runs back
                // to x = -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                // The method does not wait for the 0.8 s retreat; SelfDestroy is given the same
                // 0.8 s as the move.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            //战斧
            case 12:
                // Same pattern as case 11 with the impact delays swapped (0.3 s then 0.4 s), so
                // the retreat still starts 1.6 s after entry.
                prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.3f, -0.2f);
                randomY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            //长矛
            case 13:
                // Same pattern and timing as case 11, with a stop point between -0.4 and -0.2 and
                // the "blade" sound.
                prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.4f, -0.2f);
                randomY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            //匕首
            case 14:
                // Same pattern and timing as case 11, with a stop point between -0.35 and -0.2.
                prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.35f, -0.2f);
                randomY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            //硬刃
            case 15:
                // Same pattern and timing as case 12, stopping farther out between -0.75 and -0.6.
                prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.75f, -0.6f);
                randomY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            //刺剑
            case 16:
                // Same pattern and timing as case 12, with a stop point between -0.45 and -0.25.
                prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.45f, -0.25f);
                randomY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            //泰坦剑
            case 17:
                // Larger soldier at 0.75 scale, run 0.1 lower (y = -0.1). Delays of 0.8, 0.4, 0.4
                // and 0.1 s start the retreat 1.7 s after entry.
                prefabAddress = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(prefabAddress));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                i = Random.Range(-0.6f, -0.5f);
                randomY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                // Keeps the 0.75 size while flipping to face back, unlike the 0.5 used by the
                // other soldiers.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19:
                // Ship charge: a full fight-unit prefab for the attacker's Mold is created as the
                // attacker, mirrored by scale (-1,1,1).
                GameObject ramShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                // The clone receives the attacking troop through IFightUnit.SetTroop, so it is set
                // up with the attacker's data and not this unit's.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                i = Random.Range(-1f, -0.8f);
                randomY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, randomY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Looks up the "lastFire" child under the clone's first child and plays
                // "lastFireBig" on every animator found below it.
                foreach (Animator anim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented to the first child of the clone's "weapon1" node, so
                // it follows the ship's weapon and not the hit point.
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Uses the larger blast. The ship arrives at 0.8 s, and the blast comes 0.1 s
                // after the ram effect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6, not the -10 it came from, over 0.6 s, with
                // SelfDestroy given the same 0.6 s.
                ramShip.transform.MoveToLocal(new Vector3(-6, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20:
                // Same charge as case 19 with a drill effect: it stops farther out, between -1.2
                // and -1, and waits 0.2 s before the blast instead of 0.1 s.
                GameObject drillShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                i = Random.Range(-1.2f, -1f);
                randomY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, randomY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator anim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(i, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        // Death branch, run after whatever case played, or right away for an unmatched id. The
        // large blast and "dead" state begin together.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // These animators were disabled in Awake, so each one is enabled before "hurt" is
            // played on it.
            for (int j = 0; j < breakPart.Length; j++)
            {
                breakPart[j].enabled = true;
                breakPart[j].Play("hurt");
            }
            // Both follow-up sequences are started without waiting: five small hits at 0.25 s
            // intervals (the last at 1.25 s) and three blasts at 0.4 s intervals (the last at 1.2
            // s). All of them start before ActiveFalse fires at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int j = 0; j < lastFire.Length; j++)
            {
                lastFire[j].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Deactivates this unit's GameObject 1.5 s after being started.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the body sprite from the troop's faction.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Reports a fixed count of one soldier for this unit.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small impact flash at a random offset of up to ±0.1 on each axis around the given point.
    /// Yielding on SelfDestroy makes this coroutine last as long as that call does, though callers
    /// here start it without waiting.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject normal = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        normal.transform.SetParent(hitPoint, false);
        normal.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        normal.transform.localPosition = new Vector3(randomX, randomY, 0);
        normal.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(normal, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the larger blast prefab, the "blust" state and the big blast
    /// sound. Used by the ship charges.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        ramEffect.transform.SetParent(hitPoint, false);
        ramEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        ramEffect.transform.localPosition = new Vector3(randomX, randomY, 0);
        ramEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(ramEffect, 0.7f));
    }
    /// <summary>
    /// Spawns five HitEffect flashes, each on a freshly chosen random hit point, waiting 0.25 s
    /// before each one.
    /// </summary>
    private IEnumerator DeadEffect()
    {
        int i = 0;
        while (i < 5)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
            i++;
        }
    }

    /// <summary>
    /// Spawns three large blasts on random hit points 0.4 s apart, repeating HitEffectBig's steps
    /// inline without waiting on SelfDestroy.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        int i = 0;
        while (i < 3)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            ramEffect.transform.SetParent(hitPoint, false);
            ramEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float randomX = Random.Range(-0.1f, 0.1f);
            float randomY = Random.Range(-0.1f, 0.1f);
            ramEffect.transform.localPosition = new Vector3(randomX, randomY, 0);
            ramEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(ramEffect, 0.7f));
            i++;
        }
    }
}
