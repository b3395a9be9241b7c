/*
 * Stages the battle animations for a squad of up to three soldiers, implementing IFightUnit.
 * SetTroop must run first, because it stores the troop and sets soldierCount, which every
 * coroutine loops over. Move, Stand and Attack act on each visible soldier. EnemyHit picks one
 * visible soldier and plays the incoming blow that matches the enemy weapon id, then plays a death
 * sequence if requested. Effects are loaded from Resources and parented to the per-slot
 * weaponPoints and hitPoints transforms, so they follow those anchors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

public class FightUnit38 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Slot arrays: soldiers, weaponPoints, hitPoints and commonAnims are read with the same index
    /// 0..2, so each must hold at least soldierCount entries, in matching order.
    /// </summary>
    public GameObject[] soldiers ;
    public Transform[] weaponPoints ;
    public Transform[] hitPoints ;
    public Animator[] commonAnims ;
    /// <summary>
    /// Sprite bodies that SetTroop tints. The initializer allocates three slots, and the loop in
    /// SetTroop reads exactly indices 0, 1 and 2.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// Per-slot local positions. Within each slot the y and z values match across the three arrays,
    /// so only x changes as a soldier moves. Slots 1 and 2 sit at depths -0.2 and 0.2 around slot
    /// 0.
    /// </summary>
    Vector3[] beginPoints = new Vector3[3]{ new Vector3(6.0f,-0.03f,0.0f),new Vector3(6.8f,-0.46f,-0.2f),new Vector3(4.4f,0.43f,0.2f)};
    Vector3[] standPoints = new Vector3[3]{ new Vector3(0.0f,-0.03f,0.0f),new Vector3(-0.7f,-0.46f,-0.2f),new Vector3(-0.6f,0.43f,0.2f)};
    Vector3[] leavePoints = new Vector3[3]{ new Vector3(-12.0f,-0.03f,0.0f),new Vector3(-15.7f,-0.46f,-0.2f),new Vector3(-10.6f,0.43f,0.2f)};
    
    /// <summary>
    /// Set only by SetTroop. SoldierNum reads it, so calling SoldierNum before SetTroop has nothing
    /// to read.
    /// </summary>
    private Troop troop ;
    /// <summary>
    /// Count of slots the coroutines loop over (1 to 3). It is fixed at SetTroop time. Soldiers
    /// hidden later by ActiveFalse are excluded by the activeSelf checks, not by lowering this
    /// count.
    /// </summary>
    private int soldierCount ;

    /// <summary>
    /// Entry animation. Each visible soldier is placed at its begin point and sent toward its stand
    /// point with a duration of 1, and the coroutine then waits the same 1 second. For example,
    /// slot 0 travels from x 6.0 to x 0.0.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++) {
            if(soldiers[i].activeSelf){
                commonAnims[i].Play("move");
                // The position is reset before MoveToLocal so every entry starts from the same
                // offstage spot, wherever the soldier was left.
                soldiers[i].transform.localPosition = beginPoints[i];
                TransformAnimationExtensions.MoveToLocal (soldiers[i].transform, standPoints[i], 1f,EasingEquations.Linear);
            }
        }

        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Idle pose. Visible soldiers are snapped straight to their stand points with no tween, and
    /// the single yield lets callers chain it like the other coroutines.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < soldierCount; i++) {
            if(soldiers[i].activeSelf){
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];

            }
        }

        yield return 0;
    }

    /// <summary>
    /// Three phases: launch flashes at each weapon point, then shells leave after 0.7 s, then the
    /// soldiers return to the move animation after another 0.6 s. The whole volley takes about 1.3
    /// s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {

        for (int i = 0; i < soldierCount; i++) {
            if(soldiers[i].activeSelf){
                commonAnims[i].Play("attack");
                // One launch effect per visible soldier, enlarged to 1.5 in x and y.
                GameObject cannonFire = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunLaunch"));
                // Passing false to SetParent keeps the prefab's local values, so the effect sits
                // at the weapon point's origin rather than at its old world position.
                cannonFire.transform.SetParent (weaponPoints[i], false);
                cannonFire.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
                cannonFire.GetComponent<Animator> ().Play ("launch");
                // The launch effect is handed to SelfDestroy with 1, which outlasts the 0.7 s wait
                // below.
                StartCoroutine (FightController.SelfDestroy (cannonFire, 1));
            }
        }

        // Lets the launch animation play before the shells appear.
        yield return new WaitForSeconds(0.7f);

        for (int i = 0; i < soldierCount; i++) {
            if(soldiers[i].activeSelf){
                GameObject cannon= (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
                cannon.transform.SetParent (weaponPoints[i], false);
                cannon.transform.localScale = new Vector3 (1f, 1, 1);
                // The shell starts 0.5 left of the weapon point and travels to local x -10 over
                // 0.6 s. Because the motion is local, its direction follows the weapon point's
                // orientation.
                cannon.transform.localPosition=new Vector3(-0.5f,0f,0);
                TransformAnimationExtensions.MoveToLocal (cannon.transform, new Vector3 (-10f, 0, 0), 0.6f, EasingEquations.Linear);
                // The sound is triggered once per visible soldier, so up to three copies can
                // overlap.
                SoundController.Instance.PlaySound ("Effect/Fight/cannon");
                // The duration passed here matches the 0.6 s flight, so the shell is handed off as
                // it reaches the end of its path.
                StartCoroutine (FightController.SelfDestroy (cannon, 0.6f));
            }
        }

        // Waits out the shell flight before the soldiers leave the attack pose.
        yield return new WaitForSeconds(0.6f);

        for (int i = 0; i < soldierCount; i++) {
            if(soldiers[i].activeSelf){
                commonAnims[i].Play("move");
            }
        }

    }

    /// <summary>
    /// Plays one incoming attack on this squad. The switch on enemyWeapon.id chooses between an
    /// impact that appears on the spot, a projectile that flies in, an enemy soldier that runs in
    /// to strike and then withdraws, or an enemy ship that rams. If dead is true, the struck
    /// soldier then explodes and is hidden, and the coroutine ends only after that.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Collects the slot indices of visible soldiers. Every visible soldier is also snapped
        // back to its stand point, so the effects line up with the hit points.
        List<int> activeSoldiers = new List<int> ();

        for (int i = 0; i < soldierCount; i++) {
            if(soldiers[i].activeSelf){
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition=standPoints[i];
                activeSoldiers.Add (i);
            }
        }

        // Faction values above 16 fall back to 0 before melee attackers are tinted. For example,
        // 20 becomes 0, while 16 is kept.
        int faction = enemy.Faction;
        if (faction > 16) {
            faction = 0;
        }
        // The integer Random.Range excludes its upper bound, so the result is a valid position in
        // activeSoldiers. With visible slots [0, 2], positions 0 or 1 map to slot 0 or slot 2.
        int hitSoldier=activeSoldiers[UnityEngine.Random.Range (0, activeSoldiers.Count)];
        Transform hitPoint = hitPoints [hitSoldier];
        // Ids without a case (such as 2 to 5 or 18) fall to default and play no incoming effect,
        // but the dead branch after the switch still runs.
        switch (enemyWeapon.id) {
        // Id 1 shows an impact directly at the hit point, with no travel phase.
        case 1:
            GameObject spear = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
            spear.transform.SetParent(hitPoint,false);
            spear.transform.localScale = new Vector3 (1f, 1f, 1f);
            spear.GetComponent<Animator> ().Play ("hit");
            SoundController.Instance.PlaySound("Effect/Fight/spear");
            // HitEffect is started without waiting, so the burst plays alongside the 0.1 s pause
            // and the hit reaction.
            StartCoroutine (HitEffect(hitPoint));
            yield return new WaitForSeconds (0.1f);
            StartCoroutine (FightController.SelfDestroy(spear,1f));
            // The struck soldier holds its hit pose for 0.3 s and then returns to move, even if
            // dead is true, before the death branch takes over.
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnims[hitSoldier].Play("move");
            break;
        // Projectile pattern, shared by ids 6 to 9. The prefab starts 10 units left of the hit
        // point, flies in for 0.5 s, and is destroyed on arrival, where HitEffect takes over the
        // visual.
        case 6:
            GameObject cannon = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            cannon.transform.SetParent(hitPoint,false);
            // A negative x scale mirrors the shell so it faces the direction it travels.
            cannon.transform.localScale = new Vector3 (-1f, 1f, 1f);
            // The end x stops just short of the hit point. The same random y is used at start and
            // end, so the flight is level. For example, y = 0.05 and x = -1.1 gives a path from
            // (-10, 0.05) to (-1.1, 0.05).
            float x = UnityEngine.Random.Range (-1.2f, -1f);
            float y = UnityEngine.Random.Range (-0.1f, 0.1f);
            cannon.transform.localPosition = new Vector3 (-10f,y,0f);
            TransformAnimationExtensions.MoveToLocal (cannon.transform, new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);

            StartCoroutine (HitEffect(hitPoint));
            // Destroyed at once rather than through SelfDestroy, because the flight is over and
            // the burst replaces it.
            Destroy (cannon);
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnims[hitSoldier].Play("move");
            break;
        // Missile variant with its own fly animation. It stops closer in, at x -0.6 to -0.4.
        case 7:
            GameObject missle = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            missle.transform.SetParent(hitPoint,false);
            missle.transform.localScale = new Vector3 (-1f, 1f, 1f);
            x = UnityEngine.Random.Range (-0.6f, -0.4f);
            y = UnityEngine.Random.Range (-0.1f, 0.1f);
            missle.transform.localPosition = new Vector3 (-10f,y,0f);
            missle.GetComponent<Animator> ().Play ("fly");
            TransformAnimationExtensions.MoveToLocal (missle.transform, new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);

            StartCoroutine (HitEffect(hitPoint));
            Destroy (missle);
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnims[hitSoldier].Play("move");
            break;
        // Same flight and timing as id 6, using a different shell prefab.
        case 8:
            GameObject fort = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            fort.transform.SetParent(hitPoint,false);
            fort.transform.localScale = new Vector3 (-1f, 1f, 1f);
            x = UnityEngine.Random.Range (-1.2f, -1f);
            y = UnityEngine.Random.Range (-0.1f, 0.1f);
            fort.transform.localPosition = new Vector3 (-10f,y,0f);
            TransformAnimationExtensions.MoveToLocal (fort.transform, new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);

            StartCoroutine (HitEffect(hitPoint));
            Destroy (fort);
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnims[hitSoldier].Play("move");
            break;
        // Uses the same railgunShell prefab as Attack, here mirrored and flying toward this squad
        // instead of away.
        case 9:
            GameObject rail = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            rail.transform.SetParent(hitPoint,false);
            rail.transform.localScale = new Vector3 (-1f, 1f, 1f);
            x = UnityEngine.Random.Range (-1.2f, -1f);
            y = UnityEngine.Random.Range (-0.1f, 0.1f);
            rail.transform.localPosition = new Vector3 (-10f,y,0f);
            TransformAnimationExtensions.MoveToLocal (rail.transform, new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);

            StartCoroutine (HitEffect(hitPoint));
            Destroy (rail);
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnims[hitSoldier].Play("move");
            break;
        // Id 10 follows the same on-the-spot pattern as id 1, with a different prefab and sound.
        case 10:
            GameObject wave = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
            wave.transform.SetParent(hitPoint,false);
            wave.transform.localScale = new Vector3 (1f, 1f, 1f);
            wave.GetComponent<Animator> ().Play ("hit");
            SoundController.Instance.PlaySound("Effect/Fight/wave");
            StartCoroutine (HitEffect(hitPoint));
            yield return new WaitForSeconds (0.1f);
            StartCoroutine (FightController.SelfDestroy(wave,1f));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnims[hitSoldier].Play("move");
            break;
        // Melee pattern, shared by ids 11 to 17. The enemy soldier prefab is chosen by the enemy's
        // Mold. For example, Mold 5 loads "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". It is
        // tinted with the clamped faction and driven through the Animator on its first child.
        case 11:
            string fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject bladeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            bladeSoldier.transform.SetParent(hitPoint,false);
            bladeSoldier.transform.localScale = new Vector3 (-1f, 1, 1);
            bladeSoldier.GetComponent<SwapColor>().Show(faction);
            // Stopping distance for this weapon. y is 0, so the attacker stays level with the hit
            // point, and z stays at -0.01 throughout.
            x = UnityEngine.Random.Range (-0.5f, -0.3f);
            y = 0;
            bladeSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (bladeSoldier.transform, new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
            // Run-in time: the wait equals the 0.7 s move, so the attack starts on arrival.
            yield return new WaitForSeconds (0.7f);
            bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
            // Id 11 waits 0.4 s from swing to impact and then holds the hit for 0.3 s. Ids 12, 14,
            // 15 and 16 use 0.3 s and then 0.4 s instead.
            yield return new WaitForSeconds(0.4f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            // When dead, the hit pose is kept so the death animation below follows directly
            // without a flicker back to move.
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            // Flipping the scale back to positive turns the attacker around for the retreat.
            bladeSoldier.transform.localScale = new Vector3 (1f, 1, 1);
            bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (bladeSoldier.transform, new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
            // The retreat is not awaited. About 1.5 s after the start, EnemyHit moves on to the
            // dead check while the attacker runs back to -7.
            StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.7f));
            break;
        // Same as id 11, with a wider stop of -0.6 to -0.45 and a different sound.
        case 12:
            fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject axeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            axeSoldier.transform.SetParent(hitPoint,false);
            axeSoldier.transform.localScale = new Vector3 (-1f, 1, 1);
            axeSoldier.GetComponent<SwapColor>().Show(faction);
            x = UnityEngine.Random.Range (-0.6f, -0.45f);
            y = 0;
            axeSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (axeSoldier.transform, new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.4f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            axeSoldier.transform.localScale = new Vector3 (1f, 1, 1);
            axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (axeSoldier.transform, new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.7f));
            break;
        // Stops at -0.7 to -0.5, using the 0.4 s then 0.3 s timing of id 11.
        case 13:
            fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject spearSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            spearSoldier.transform.SetParent(hitPoint,false);
            spearSoldier.transform.localScale = new Vector3 (-1f, 1, 1);
            spearSoldier.GetComponent<SwapColor>().Show(faction);
            x = UnityEngine.Random.Range (-0.7f, -0.5f);
            y = 0;
            spearSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (spearSoldier.transform, new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.4f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            spearSoldier.transform.localScale = new Vector3 (1f, 1, 1);
            spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (spearSoldier.transform, new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.7f));
            break;
        // Stops at -0.65 to -0.5.
        case 14:
            fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject daggerSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            daggerSoldier.transform.SetParent(hitPoint,false);
            daggerSoldier.transform.localScale = new Vector3 (-1f, 1, 1);
            daggerSoldier.GetComponent<SwapColor>().Show(faction);
            x = UnityEngine.Random.Range (-0.65f, -0.5f);
            y = 0;
            daggerSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (daggerSoldier.transform, new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.4f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            daggerSoldier.transform.localScale = new Vector3 (1f, 1, 1);
            daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (daggerSoldier.transform, new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.7f));
            break;
        // Stops the farthest of the normal-sized soldiers, at -1.3 to -1.0.
        case 15:
            fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject halberdSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            halberdSoldier.transform.SetParent(hitPoint,false);
            halberdSoldier.transform.localScale = new Vector3 (-1f, 1, 1);
            halberdSoldier.GetComponent<SwapColor>().Show(faction);
            x = UnityEngine.Random.Range (-1.3f, -1f);
            y = 0;
            halberdSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (halberdSoldier.transform, new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.4f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            halberdSoldier.transform.localScale = new Vector3 (1f, 1, 1);
            halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (halberdSoldier.transform, new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.7f));
            break;
        // Stops at -0.8 to -0.6.
        case 16:
            fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject swordSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            swordSoldier.transform.SetParent(hitPoint,false);
            swordSoldier.transform.localScale = new Vector3 (-1f, 1, 1);
            swordSoldier.GetComponent<SwapColor>().Show(faction);
            x = UnityEngine.Random.Range (-0.8f, -0.6f);
            y = 0;
            swordSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (swordSoldier.transform, new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.3f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.4f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            swordSoldier.transform.localScale = new Vector3 (1f, 1, 1);
            swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (swordSoldier.transform, new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.7f));
            break;
        // Larger attacker: scaled 1.5 in x and y, lowered to y -0.2 and given 0.8 s per move. It
        // stops at -1.5 to -1.3 to allow for its size.
        case 17:
            fightPath= "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject titanSoldier = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            titanSoldier.transform.SetParent(hitPoint,false);
            titanSoldier.transform.localScale = new Vector3 (-1.5f, 1.5f, 1);
            titanSoldier.GetComponent<SwapColor>().Show(faction);
            x = UnityEngine.Random.Range (-1.5f, -1.3f);
            y = -0.2f;
            titanSoldier.transform.localPosition = new Vector3 (-7, y, -0.01f);
            titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (titanSoldier.transform, new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.8f);
            titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound("Effect/Fight/blade");
            yield return new WaitForSeconds(0.4f);
            StartCoroutine (HitEffect(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.4f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            // The flip keeps the 1.5 magnitude, so only the facing changes.
            titanSoldier.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
            titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (titanSoldier.transform, new Vector3 (-7, y, -0.01f), 0.8f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));
            break;
        // Ram pattern for ids 19 and 20. The enemy's full fight unit prefab is loaded, doubled in
        // size and set up from the enemy troop through IFightUnit. It then charges from x -20,
        // rams, and withdraws to -12.
        case 19:
            fightPath= "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject ramShip = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            ramShip.transform.SetParent(hitPoint,false);
            ramShip.transform.localScale = new Vector3 (-2f, 2f, 1);
            ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
            x = UnityEngine.Random.Range (-1.6f, -1.4f);
            y = 0.25f;
            ramShip.transform.localPosition = new Vector3 (-20, y, -0.01f);
            ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
            // Find requires a child named "lastFire" under the ship's first child. Every Animator
            // beneath it plays "lastFireBig" during the charge.
            foreach(Animator temp in ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator>()){
                temp.Play ("lastFireBig");
            }
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (ramShip.transform, new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.8f);

            // The ram effect is parented under the ship's weapon1 anchor, so it moves with the
            // ship. It is never destroyed separately, so it goes when the ship is destroyed.
            GameObject effect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
            effect.transform.SetParent (ramShip.transform.GetChild (0).Find ("weapon1").GetChild(0), false);
            SoundController.Instance.PlaySound("Effect/Fight/ram");
            yield return new WaitForSeconds(0.1f);
            // Rams use the larger burst from HitEffectBig in place of HitEffect.
            StartCoroutine (HitEffectBig(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            // The withdrawal ends at -12, not at the -20 start. The duration passed to SelfDestroy
            // matches the 0.6 s move.
            TransformAnimationExtensions.MoveToLocal (ramShip.transform, new Vector3 (-12f, y, -0.01f), 0.6f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));
            break;
        // Same as id 19, with a farther stop of -2.2 to -1.8, the drill effect, and a 0.2 s pause
        // before impact.
        case 20:
            fightPath= "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject drillShip = (GameObject)GameObject.Instantiate (Resources.Load (fightPath));
            drillShip.transform.SetParent(hitPoint,false);
            drillShip.transform.localScale = new Vector3 (-2f, 2f, 1);
            drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
            x = UnityEngine.Random.Range (-2.2f, -1.8f);
            y = 0.25f;
            drillShip.transform.localPosition = new Vector3 (-20, y, -0.01f);
            drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
            foreach(Animator temp in drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator>()){
                temp.Play ("lastFireBig");
            }
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (drillShip.transform, new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds (0.8f);

            GameObject effects = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
            effects.transform.SetParent (drillShip.transform.GetChild (0).Find ("weapon1").GetChild(0), false);
            SoundController.Instance.PlaySound("Effect/Fight/ram");
            yield return new WaitForSeconds(0.2f);
            StartCoroutine (HitEffectBig(hitPoint));
            commonAnims[hitSoldier].Play("hit");
            yield return new WaitForSeconds(0.3f);
            if(!dead){
                commonAnims[hitSoldier].Play("move");
            }
            yield return new WaitForSeconds(0.1f);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            TransformAnimationExtensions.MoveToLocal (drillShip.transform, new Vector3 (-12f, y, -0.01f), 0.6f, EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));
            break;
        default:
            break;
        }

        // Death sequence for the struck soldier. It plays an enlarged blast at the hit point,
        // switches the soldier to its dead animation, and then waits on ActiveFalse, so EnemyHit
        // finishes only once the soldier is hidden.
        if (dead) {
            GameObject blust = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent (hitPoint, false);
            blust.transform.localScale = new Vector3 (1.5f,1.5f,1f);
            blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
            commonAnims[hitSoldier].Play ("dead");
            yield return StartCoroutine (ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Hides a slot after 1.5 s so the dead animation can play first. soldierCount is left
    /// unchanged, and later loops skip this slot through activeSelf.
    /// </summary>
    IEnumerator ActiveFalse(int num){
        yield return new WaitForSeconds (1.5f);
        soldiers [num].SetActive (false);
    }



    /// <summary>
    /// Stores the troop and decides how many soldiers to show from its power ratio. It must run
    /// before any coroutine, because they all depend on soldierCount.
    /// </summary>
    public void SetTroop(Troop t){
        troop = t;

        // All three members are switched on before the thresholds hide the surplus.
        soldiers[0].SetActive (true);
        soldiers[1].SetActive (true);
        soldiers[2].SetActive (true);
        // Strict comparisons: with MaxPower 300, currentPower 201 shows 3 soldiers (201 > 200.1),
        // 200 shows 2 (200 > 100.2), and 100 or 0 shows 1.
        if (t.currentPower > t.MaxPower * 0.667) {
            soldierCount = 3;
        } else if (t.currentPower > t.MaxPower * 0.334) {
            soldierCount = 2;
            soldiers [2].SetActive (false);
        } else {
            soldierCount = 1;
            soldiers [1].SetActive (false);
            soldiers [2].SetActive (false);
        }

        // All three bodies are tinted, including hidden ones.
        for(int i=0 ; i<3 ; i++){
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }

    }

    /// <summary>
    /// Recomputes the count with the same thresholds as SetTroop from the troop's present power. It
    /// reflects power at call time, not how many soldiers are currently visible.
    /// </summary>
    public int SoldierNum(){
        if (troop.currentPower > troop.MaxPower * 0.667) {
            return 3;
        } else if (troop.currentPower > troop.MaxPower * 0.334) {
            return 2;
        } else {
            return 1;
        }
    }

    /// <summary>
    /// Small impact burst, jittered by up to 0.1 in x and y around the hit point, with the
    /// animation on its first child. The coroutine yields on SelfDestroy, so it lasts as long as
    /// that call.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint){
        GameObject effect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent (hitPoint, false);
        effect.transform.localScale = new Vector3 (1.5f,1.5f,1f);
        float x = UnityEngine.Random.Range (-0.1f, 0.1f);
        float y = UnityEngine.Random.Range (-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3 (x,y,0f);
        effect.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
        yield return StartCoroutine (FightController.SelfDestroy (effect, 0.7f));
    }

    /// <summary>
    /// Larger variant used for rams. It uses the same blustS prefab, "blust" animation and bigBlust
    /// sound as the death sequence, with the same jitter and 0.7 value as HitEffect.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint){
        GameObject effect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent (hitPoint, false);
        effect.transform.localScale = new Vector3 (1.5f,1.5f,1f);
        float x = UnityEngine.Random.Range (-0.1f, 0.1f);
        float y = UnityEngine.Random.Range (-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3 (x,y,0f);
        effect.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
        yield return StartCoroutine (FightController.SelfDestroy (effect, 0.7f));
    }
}
