/*
 * Drives the on-screen fight animation for one unit: its entry, its idle stance, its own weapon
 * volleys, its reaction to each kind of enemy weapon, and a timed death sequence. Every public
 * coroutine first sets the lastFire animators playing. It then either positions the unit or spawns
 * effect prefabs from Resources, parenting them to weapon or hit points so their coordinates are
 * local to those transforms. EnemyHit picks one hit point at random and branches on the enemy
 * weapon id, giving an on-the-spot effect, a projectile that flies in from x = -10, or a copy of
 * the attacking soldier or ship that charges, strikes and withdraws. The shared commonAnim
 * animator moves between the normal, hit and dead states across these calls, while the breakPart
 * animators stay disabled from Awake until a death enables them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Implements IFightUnit. All visual state lives in the serialized transforms and animators below,
/// and SoldierNum always reports 1.
/// </summary>
public class FightUnit4 : MonoBehaviour, IFightUnit {
    // 常规武器按编号1
    public Transform[] weapon1Points;
    // 常规武器按编号2
    public Transform[] weapon2Points;

    /// <summary>
    /// Anchors where incoming hits land. EnemyHit, DeadEffect and DeadBlust each pick one with
    /// Random.Range(0, hitPoints.Length), whose integer form excludes the upper bound. The array
    /// must hold at least one entry, because with none Random.Range(0, 0) returns 0 and the index
    /// throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage-state animators. Awake disables them, and they are enabled and set to 'hurt' only in
    /// the death branch of EnemyHit.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Exhaust animators, put into their 'lastFire' state at the start of every public action and
    /// disabled once the unit dies.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator shared by all actions. It moves between 'normal', 'hit' and 'dead', and
    /// nothing in this class takes a unit back out of 'dead'.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Assigned by SetTroop, which also uses its faction to recolour the body.
    /// </summary>
    private Troop troop;
    public SpriteRenderer body;

    /// <summary>
    /// Local start for Move: 5 units along local x from standPoint, from which the unit slides back
    /// over one second.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position, used by Move as its target and by Stand directly.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    #region 部件动画层次
    /// <summary>
    /// Resets the animator layers before any action runs. Broken-part animators are turned off so
    /// they cannot show damage early, exhaust animators are turned on, and the body starts in
    /// 'normal'.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++) {
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }
    #endregion

    #region 行动
    /// <summary>
    /// Entry animation. The coroutine yields for the same one second passed to MoveToLocal, so a
    /// caller waiting on it resumes when the slide is due to end.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        // The snap comes before the move, so the slide always starts from beginPoint wherever the
        // unit was before.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Places the unit at standPoint with no motion. yield return 0 waits a single frame, so
    /// callers still get a coroutine to wait on.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Plays this unit's own volley: weaponOrder 0 uses weapon1Points and weaponOrder 1 uses
    /// weapon2Points. Any other value only sets the exhaust animators and finishes on the first
    /// step.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0) {
            // One beamLaunch per point, 0.01 s apart, followed by a one-second hold. With three
            // points the coroutine lasts 0.03 + 1 = 1.03 s.
            for(int i = 0; i < weapon1Points.Length; i++) {
                GameObject spear = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")));
                // SetParent with worldPositionStays false keeps the prefab's local transform, so
                // the effect sits on the weapon point itself.
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spear.GetComponent<Animator>().Play("launch");
                // The sound plays after this short wait, so each shot's sound trails its launch by
                // 0.01 s.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                StartCoroutine(FightController.SelfDestroy(spear, 1));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1) {
            // For each point a muzzle fog and a shell are spawned, then 0.1 s passes. With three
            // points, the trailing 0.3 s wait brings the total to 0.3 + 0.3 = 0.6 s.
            for(int i = 0; i < weapon2Points.Length; i++) {
                GameObject fog = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")));
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                fog.GetComponentInChildren<Animator>().Play("fog");
                // The fog is passed to SelfDestroy with 0.5, shorter than the 1 given to the shell
                // below.
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));


                GameObject gun = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")));
                gun.transform.SetParent(weapon2Points[i], false);
                gun.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts 0.5 back from the muzzle and travels to -10 over 1 s. This
                // happens in the weapon point's own space, so the direction follows that point's
                // orientation.
                gun.transform.localPosition = new Vector3(-0.5f, 0, 0);
                gun.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");

                StartCoroutine(FightController.SelfDestroy(gun, 1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays the reaction to one enemy attack, chosen by enemyWeapon.id, then the death sequence if
    /// dead is true. Ids not listed fall to default and go straight to the death check with no
    /// delay.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        // One hit point is chosen for the whole attack, so the incoming object, HitEffect and any
        // death blast all share it.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Faction is read only by the melee cases, to colour the soldier. Values above 16 become
        // 0: for example 17 and 20 both give 0, while 16 stays 16.
        int faction = enemy.Faction;
        if (faction > 16) {
            faction = 0;
        }
        switch (enemyWeapon.id)
        {
            // Id 1 is an on-the-spot hit. HitEffect starts at once, the body plays 'hit' at 0.1 s
            // and returns to 'normal' at 0.4 s, when the branch ends.
            case 1:
                GameObject spear = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                // HitEffect runs as its own coroutine, so its 0.7 s lifetime overlaps the body
                // animation instead of delaying it.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);

                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Ids 6 to 9 share one pattern. A projectile starts at local x = -10 with a random y
            // in [-0.1, 0.1] and flies over 0.5 s, matching the wait, to a random x in [-0.7,
            // -0.5]. It is destroyed as the hit lands, and the branch ends at 0.8 s.
            case 6:
                GameObject cannon = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the prefab horizontally. Every object that flies in
                // from negative x here uses the same mirroring.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // ranX is declared in this switch section, but a local's scope is the whole switch
                // block. That is why cases 7 to 9 assign it without declaring it again.
                float ranX = Random.Range(-0.7f, -0.5f);
                float ran6Y = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, ran6Y, 0);
                cannon.transform.MoveToLocal(new Vector3(ranX, ran6Y, 0), 0.5f, EasingEquations.Linear);
                
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Removed as soon as the 0.5 s flight wait ends, at the same moment HitEffect
                // starts.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                GameObject missle = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Missiles land closer, at x in [-0.2, 0], and play their own 'fly' state while
                // moving.
                ranX = Random.Range(-0.2f, 0);
                float ran7Y = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ran7Y, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX, ran7Y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                GameObject fort = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = Random.Range(-0.7f, -0.5f);
                float ran8Y = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ran8Y, 0);
                fort.transform.MoveToLocal(new Vector3(ranX, ran8Y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                GameObject rail = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = Random.Range(-0.7f, -0.5f);
                float ran9Y = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ran9Y, 0);
                rail.transform.MoveToLocal(new Vector3(ranX, ran9Y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Id 10 follows the same timeline as id 1, with the waveHit prefab and its own sound.
            case 10:
                GameObject wave = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")));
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
            // Ids 11 to 17 bring in a copy of the attacking soldier. The path is the CloseSoldiers
            // folder plus 'unit' plus enemy.unit.Mold, so Mold 3 loads '.../CloseSoldiers/unit3'.
            // The soldier is recoloured by faction, charges from x = -7 over 0.8 s, strikes,
            // triggers the hit, then turns and runs back.
            case 11:
                string bPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = ((GameObject)Instantiate(Resources.Load(bPath)));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                float ranXBlade = Random.Range(-0.3f, -0.2f);
                float yBlade = 0;
                // The same z of -0.01 is used for the start, the stop and the retreat target, so
                // the soldier keeps one depth while it moves.
                bladeSoldier.transform.localPosition = new Vector3(-7, yBlade, -0.01f);
                // The soldier's animator sits on the prefab's first child, so every CloseSoldiers
                // prefab must keep its animated body at child index 0.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(ranXBlade, yBlade, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                // When dead, 'normal' is skipped, so the body stays in 'hit' until the death
                // branch plays 'dead'. The ranged cases restore 'normal' either way.
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // After a final 0.1 s the x scale turns positive, mirroring the soldier for the
                // retreat. The branch then returns without waiting, so this case ends at 0.8 + 0.4
                // + 0.3 + 0.1 = 1.6 s while the soldier is still withdrawing.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, yBlade, -0.01f), 0.8f, EasingEquations.Linear);

                // The retreat move and SelfDestroy are both given 0.8.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Id 12 swaps id 11's strike and hit delays to 0.3 s then 0.4 s and uses the lighter
            // blade sound. The total is still 1.6 s.
            case 12:
                string axPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = ((GameObject)Instantiate(Resources.Load(axPath)));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float ranXAxe = Random.Range(-0.3f, -0.2f);
                float yAxe = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, yAxe, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ranXAxe, yAxe, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, yAxe, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13:
                string spPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = ((GameObject)Instantiate(Resources.Load(spPath)));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                // Each weapon type stops at its own distance: spear x in [-0.4, -0.2] here,
                // against [-0.3, -0.2] for blade and axe.
                float ranXSpear = Random.Range(-0.4f, -0.2f);
                float ySpear = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, ySpear, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ranXSpear, ySpear, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ySpear, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;

            case 14:
                string dPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = ((GameObject)Instantiate(Resources.Load(dPath)));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float ranXDagger = Random.Range(-0.35f, -0.2f);
                float yDagger = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, yDagger, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(ranXDagger, yDagger, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, yDagger, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;

            case 15:
                string hbPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = ((GameObject)Instantiate(Resources.Load(hbPath)));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // Halberd soldiers stop farthest out of the soldier cases, at x in [-0.75, -0.6].
                float ranXHalberd = Random.Range(-0.75f, -0.6f);
                float yHalberd = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, yHalberd, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(ranXHalberd, yHalberd, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, yHalberd, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;

            case 16:
                string sPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = ((GameObject)Instantiate(Resources.Load(sPath)));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float ranXSword = Random.Range(-0.45f, -0.25f);
                float ySword = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, ySword, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ranXSword, ySword, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ySword, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;

            // Id 17 uses 0.75 scale instead of 0.5 and a lower y of -0.1. It waits 0.8 + 0.4 + 0.4
            // + 0.1 = 1.7 s, the longest of the soldier cases.
            case 17:
                string tPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = ((GameObject)Instantiate(Resources.Load(tPath)));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float ranXTitan = Random.Range(-0.6f, -0.5f);
                float yTitan = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, yTitan, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(ranXTitan, yTitan, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // The scale flips to +0.75, keeping the larger size for the retreat.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, yTitan, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ids 19 and 20 bring in a whole enemy fight unit from the Fight prefabs folder, so
            // Mold 5 loads '.../Fight/fightUnit5'. It is flipped with x scale -1 and handed the
            // enemy troop through IFightUnit.SetTroop.
            case 19:
                string raPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = ((GameObject)Instantiate(Resources.Load(raPath)));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float xHa = Random.Range(-1.0f, -0.8f);
                float yHa = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, yHa, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The ship's exhaust animators are found under a child named 'lastFire' of its
                // first child and set to 'lastFireBig'. Find returns null when that child is
                // missing, so a prefab without it cannot be used here.
                Animator[] ramLast = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator anim in ramLast) {
                    anim.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(xHa, yHa, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                // The ram effect is attached to the first child of the ship's 'weapon1' transform.
                // It therefore moves with the ship and, as its descendant, is destroyed along with
                // the ship object.
                GameObject ramEffect = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);

                // Ship impacts use HitEffectBig, with the blustS prefab, instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat goes only to x = -6 over 0.6 s, not back to the -10 start, and keeps
                // the -1 scale. This case lasts 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
                ramShip.transform.MoveToLocal(new Vector3(-6, yHa, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Id 20 matches id 19 but uses a drill effect, stops at x in [-1.2, -1.0] and waits
            // 0.2 s on impact, so it lasts 1.4 s.
            case 20:
                string drPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = ((GameObject)Instantiate(Resources.Load(drPath)));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float xDr = Random.Range(-1.2f, -1.0f);
                float yDr = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, yDr, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillLast = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator anim in drillLast) {
                    anim.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(xDr, yDr, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                GameObject drillEffect = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);

                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, yDr, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
                
            default:
                break;
        }
        
        // The death sequence runs after the attack branch has finished. It places a large blast at
        // the same hit point, puts the body in 'dead', sets the damaged parts to 'hurt', switches
        // the exhaust off, and starts two timed bursts of explosions before the object is
        // deactivated.
        if (dead) {
            GameObject blust = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // This is the first time the breakPart animators are enabled since Awake, which lets
            // 'hurt' play.
            for (int i = 0; i < breakPart.Length; i++) {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // Both bursts run alongside this method, which returns without waiting for them, so a
            // caller waiting on EnemyHit resumes before the explosions finish.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            for (int i = 0; i < lastFire.Length; i++) {
                lastFire[i].enabled = false;
            }
            // ActiveFalse acts at 1.5 s, after the last DeadEffect hit at 1.25 s and the last
            // DeadBlust blast at 1.2 s.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 s after the death branch starts. Deactivating the GameObject also stops
    /// every coroutine this component still has running, including SelfDestroy calls it started.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the body sprite by its faction, passed as is; the 16 limit
    /// applies only in EnemyHit.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Constant 1: this unit counts as one soldier whatever its troop holds.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    #endregion

    #region 爆炸效果

    /// <summary>
    /// Small hit explosion at a random offset of up to 0.1 in x and y around the given point.
    /// Because it yields on the SelfDestroy coroutine, HitEffect itself finishes only when that
    /// coroutine does.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");

        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);

        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Same shape as HitEffect, but with the blustS prefab, its 'blust' state and the bigBlust
    /// sound. Used for ship impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);

        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Five small hits, 0.25 s apart, each at a freshly chosen hit point, so the last one starts at
    /// 1.25 s.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++) {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));

        }
    }

    /// <summary>
    /// Three large blasts, 0.4 s apart, at random hit points (0.4, 0.8 and 1.2 s), built inline
    /// with the same prefab, scale and offsets as HitEffectBig.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++) {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(x, y, 0);

            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
    #endregion
}
