/*
 * Animates one large unit on the receiving side of a fight, with sound. Move slides it in from a
 * fixed offset and Stand snaps it into place. EnemyHit chooses an incoming-attack sequence by the
 * enemy weapon id, spawns prefabs under one randomly picked hit point, and flashes the hit
 * animation on commonAnim. When the dead flag is set, the same call enables the break-part
 * animators and stops the engine-fire animators. It also runs two overlapping explosion coroutines
 * that draw from the shared hitPoints array, then deactivates the object after 1.5 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightUnit3 : MonoBehaviour, IFightUnit
{
    #region private
    /// <summary>
    /// Anchors for incoming effects. EnemyHit, DeadEffect and DeadBlust each pick one with
    /// Random.Range(0, Length), whose int upper bound is exclusive, so every element can be chosen
    /// and the array must not be empty.
    /// </summary>
    public Transform [] hitPoints;
    /// <summary>
    /// Disabled in Awake so these parts stay still until death, when they are enabled and set to
    /// play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Enabled in Awake, restarted on "lastFire" by Move, Stand and EnemyHit, and disabled when the
    /// unit dies.
    /// </summary>
    public Animator[] lastFire;
    public Animator commonAnim;

    /// <summary>
    /// Stored by SetTroop; in this class it is only read inside SetTroop.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Move snaps the unit here and tweens it to standPoint, so it enters from 5 units along local
    /// x.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5,0,0);
    private Vector3 standPoint = new Vector3(0,0,0);

    #endregion

    #region public
    public SpriteRenderer body;

    #endregion

    #region 初始化
    /// <summary>
    /// Sets the starting animator state before any coroutine runs: break parts frozen, engine fire
    /// and body animation active.
    /// </summary>
    private void Awake()
    {
        for(int i=0;i<breakPart.Length;i++)
        {
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
    }
    #endregion

    #region 供给外部调用方法

    /// <summary>
    /// 移动动画
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Snapping first makes each Move start from beginPoint, wherever an earlier run left the
        // unit. The one-second wait matches the tween, so a caller that yields on Move resumes on
        // arrival.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1.0f, EasingEquations.Linear);
        yield return new WaitForSeconds(1.0f);
        
    }

    //移动结束后，待机动画
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // No tween here; the unit is placed directly, and yield return 0 lets one frame pass.
        transform.localPosition = standPoint;
        yield return 0;
    }


    /// <summary>
    /// 攻击
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        yield return 0;
    }

    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Chosen once, so every effect of this hit, including the death blast below, shares the
        // same anchor.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        //敌方国家下标
        int otherF = enemy.Faction;
        // Faction values above 16 become 0 before being passed to SwapColor.Show in the
        // close-soldier branch, the only place otherF is used.
        if (otherF > 16)
        {
            otherF = 0;
        }
        // Ids 1 and 10 play an in-place hit animation. Ids 6 to 9 fly a shell in from x = -10. Ids
        // 11 to 17 send in a soldier, and 19 to 20 send in a ship. Any other id shows no attack
        // but still reaches the death handling.
        if (enemyWeapon.id == 1)
        {
            GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
            spear.transform.SetParent(hitPoint, false);
            spear.transform.localScale = new Vector3(1, 0.5f, 1);
            spear.GetComponent<Animator>().Play("hit");
            SoundController.Instance.PlaySound("Effect/Fight/spear");
            StartCoroutine(HitEffect(hitPoint));
            yield return new WaitForSeconds(0.1f);
            // Removal of the spear effect is handed to FightController.SelfDestroy with a delay of
            // 1, after the 0.1 second pause.
            StartCoroutine(FightController.SelfDestroy(spear, 1));
            // The body shows "hit" for 0.3 seconds and then returns to "normal". For a dying unit,
            // the later dead block replaces this with "dead".
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (enemyWeapon.id == 6)
        {
            GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            cannon.transform.SetParent(hitPoint, false);
            // The negative x scale mirrors the shell horizontally at half size.
            cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            // The landing point is random but sits left of the hit point. Example: ranx -0.6 and
            // rany 0.05 make the shell travel from (-10, 0.05) to (-0.6, 0.05) in 0.5 seconds, a
            // flat line because y does not change.
            float ranx = UnityEngine.Random.Range(-0.7f, -0.5f);
            float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
            cannon.transform.localPosition = new Vector3(-10, rany, 0);
            cannon.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            // Destroyed at the moment of arrival, with the explosion started just above taking its
            // place on screen.
            MonoBehaviour.Destroy(cannon);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }

        else if (enemyWeapon.id == 7)
        {
            GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            missle.transform.SetParent(hitPoint, false);
            missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            // The missile lands closer to the hit point than the other shells: x between -0.2 and
            // 0.
            float ranx = UnityEngine.Random.Range(-0.2f, 0.0f);
            float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
            missle.transform.localPosition = new Vector3(-10, rany, 0);
            missle.GetComponent<Animator>().Play("fly");
            missle.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            MonoBehaviour.Destroy(missle);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (enemyWeapon.id == 8)
        {
            // Same timing and path as the id 6 shell, with a different prefab.
            GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            fort.transform.SetParent(hitPoint, false);
            fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            float ranx = UnityEngine.Random.Range(-0.7f, -0.5f);
            float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
            fort.transform.localPosition = new Vector3(-10, rany, 0);
            fort.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            MonoBehaviour.Destroy(fort);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (enemyWeapon.id == 9)
        {
            // Same timing and path as the id 6 shell, with a different prefab.
            GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
            SoundController.Instance.PlaySound("Effect/Fight/bombFly");
            rail.transform.SetParent(hitPoint, false);
            rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
            float ranx = UnityEngine.Random.Range(-0.7f, -0.5f);
            float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
            rail.transform.localPosition = new Vector3(-10, rany, 0);
            rail.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(HitEffect(hitPoint));
            MonoBehaviour.Destroy(rail);
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            commonAnim.Play("normal");
        }
        else if (enemyWeapon.id == 10)
        {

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
        }
        else if (enemyWeapon.id >= 11 && enemyWeapon.id <= 17)
        {
            // The prefab path is built from the attacker's Mold, so Mold 3 loads
            // ".../CloseSoldiers/unit3"; that resource must exist.
            string prefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject unit = (GameObject)Instantiate(Resources.Load(prefab));
            unit.transform.SetParent(hitPoint, false);
            // Id 17 is drawn at 0.75 scale, and all other soldier ids at 0.5.
            float size = enemyWeapon.id == 17 ? 0.75f : 0.5f;
            unit.transform.localScale = new Vector3(-size, size, 1);
            unit.GetComponent<SwapColor>().Show(otherF);
            // Each id has its own stopping range. rany stays 0 except for id 17, and the retreat
            // reuses it so the soldier leaves on the line it came in on.
            float ranx;
            float rany = 0;
            if (enemyWeapon.id == 13)
            {
                ranx = UnityEngine.Random.Range(-0.4f, -0.2f);
            }
            else if (enemyWeapon.id == 14)
            {
                ranx = UnityEngine.Random.Range(-0.35f, -0.2f);
            }
            else if (enemyWeapon.id == 15)
            {
                ranx = UnityEngine.Random.Range(-0.75f, -0.6f);
            }
            else if (enemyWeapon.id == 16)
            {
                ranx = UnityEngine.Random.Range(-0.45f, -0.25f);
            }
            else if (enemyWeapon.id == 17)
            {
                ranx = UnityEngine.Random.Range(-0.6f, -0.5f);
                rany = -0.1f;
            }
            else
            {
                ranx = UnityEngine.Random.Range(-0.3f, -0.2f);
            }
            unit.transform.localPosition = new Vector3(-7, rany, -0.01f);
            // Child 0 of the soldier prefab must carry the Animator that plays "assault" and
            // "attack".
            unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            unit.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            unit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
            // Strike timing by id: ids 11, 13 and 14 wait 0.4 then 0.3 seconds; ids 12, 15 and 16
            // wait 0.3 then 0.4; id 17 waits 0.4 then 0.4. Example for id 12: 0.8 approach + 0.3 +
            // 0.4 + 0.1 gives 1.6 seconds before the retreat starts.
            float afterHit = 0.4f;
            if (enemyWeapon.id == 11)
            {
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                afterHit = 0.3f;
                yield return new WaitForSeconds(0.4f);
            }
            else if (enemyWeapon.id == 12)
            {
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
            }
            else if (enemyWeapon.id == 13)
            {
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                afterHit = 0.3f;
                yield return new WaitForSeconds(0.4f);
            }
            else if (enemyWeapon.id == 14)
            {
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                afterHit = 0.3f;
                yield return new WaitForSeconds(0.4f);
            }
            else if (enemyWeapon.id == 15)
            {
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
            }
            else if (enemyWeapon.id == 16)
            {
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
            }
            else if (enemyWeapon.id == 17)
            {
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
            }
            StartCoroutine(HitEffect(hitPoint));
            commonAnim.Play("hit");
            yield return new WaitForSeconds(afterHit);
            // When the unit is dying, it keeps the hit pose until the dead block plays "dead".
            if (!dead)
            { commonAnim.Play("normal"); }
            yield return new WaitForSeconds(0.1f);
            // The positive x scale turns the soldier the other way for its exit and also drops id
            // 17 back to 0.5 scale.
            unit.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            unit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            unit.transform.MoveToLocal(new Vector3(-7, rany, -0.01f), 0.8f, EasingEquations.Linear);
            // EnemyHit does not wait for the retreat. It continues straight on once the 0.8 second
            // exit and its delayed removal are started.
            StartCoroutine(FightController.SelfDestroy(unit, 0.8f));
        }
        else if (enemyWeapon.id >= 19 && enemyWeapon.id <= 20)
        {
            // Loads the attacker's full fight-unit prefab and calls SetTroop on it through
            // IFightUnit, so the incoming ship takes the enemy troop's faction colours.
            string prefab = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject ship = (GameObject)Instantiate(Resources.Load(prefab));
            ship.transform.SetParent(hitPoint, false);
            ship.transform.localScale = new Vector3(-1, 1, 1);
            ship.GetComponent<IFightUnit>().SetTroop(enemy);
            // Id 20 stops between -1.2 and -1, while id 19 stops between -1 and -0.8.
            float ranx = enemyWeapon.id == 20 ? UnityEngine.Random.Range(-1.2f, -1f) : UnityEngine.Random.Range(-1f, -0.8f);
            float rany = 0.16f;
            ship.transform.localPosition = new Vector3(-10, rany, -0.01f);
            ship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
            // This local array hides the field of the same name, so only the incoming ship's
            // engine animators switch to "lastFireBig".
            Animator[] lastFire = ship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
            foreach (Animator a in lastFire)
            {
                a.Play("lastFireBig");
            }
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            ship.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f), 0.8f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.8f);
            if (enemyWeapon.id == 19)
            {
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is attached under the first child of the ship's "weapon1" node,
                // so the ship prefab must have that hierarchy.
                effect.transform.SetParent(ship.transform.GetChild(0).Find("weapon1").GetChild(0), false);
            }
            else if (enemyWeapon.id == 20)
            {
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                effect.transform.SetParent(ship.transform.GetChild(0).Find("weapon1").GetChild(0), false);
            }

            SoundController.Instance.PlaySound("Effect/Fight/ram");
            // Id 20 waits 0.2 seconds before the impact burst, and id 19 waits 0.1.
            yield return new WaitForSeconds(enemyWeapon.id == 20 ? 0.2f : 0.1f);
            StartCoroutine(HitEffectBig(hitPoint));
            commonAnim.Play("hit");
            yield return new WaitForSeconds(0.3f);
            if (!dead)
            { commonAnim.Play("normal"); }
            yield return new WaitForSeconds(0.1f);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            // The ship backs off to x = -6 over 0.6 seconds, the same delay given to its removal.
            ship.transform.MoveToLocal(new Vector3(-6, rany, -0.01f), 0.6f, EasingEquations.Linear);
            StartCoroutine(FightController.SelfDestroy(ship, 0.6f));
        }


        // Runs after whichever branch above was taken, including none, so a kill always ends with
        // the death sequence.
        if (dead)
        {
            GameObject boom = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            boom.transform.SetParent(hitPoint, false);
            boom.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            boom.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Both explosion coroutines run side by side. Small hits come at 0.25, 0.5, 0.75, 1.0
            // and 1.25 seconds, and big blasts at 0.4, 0.8 and 1.2 seconds. All of them spawn
            // before ActiveFalse hides the object at 1.5 seconds.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Waits 1.5 seconds, then deactivates the whole unit; it is not destroyed.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the troop and passes its Faction, without the clamp used in EnemyHit, to the body's
    /// SwapColor.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Returns 1 in every case.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    #endregion

    #region 方法

    /// <summary>
    /// Offsets a small explosion up to 0.1 from the hit point on each axis. Because it yields on
    /// the SelfDestroy coroutine, it finishes only when that coroutine does.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject boom = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        boom.transform.SetParent(hitPoint, false);
        boom.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranx = UnityEngine.Random.Range(-0.1f, 0.1f);
        float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
        boom.transform.localPosition = new Vector3(ranx, rany, 0);
        boom.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(boom, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but spawns the larger "blustS" prefab with the big explosion sound; only
    /// the ship branch uses it.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject boom = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        boom.transform.SetParent(hitPoint, false);
        boom.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranx = UnityEngine.Random.Range(-0.1f, 0.1f);
        float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
        boom.transform.localPosition = new Vector3(ranx, rany, 0);
        boom.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(boom, 0.7f));
    }
    /// <summary>
    /// Five small hits, each on a freshly chosen random hit point, spaced 0.25 seconds apart.
    /// </summary>
    private IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));

        }

    }
    /// <summary>
    /// Three large blasts, 0.4 seconds apart, each on its own random hit point. This repeats
    /// HitEffectBig's steps inline but starts the removal without waiting on it.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject boom = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            boom.transform.SetParent(hitPoint, false);
            boom.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float ranx = UnityEngine.Random.Range(-0.1f, 0.1f);
            float rany = UnityEngine.Random.Range(-0.1f, 0.1f);
            boom.transform.localPosition = new Vector3(ranx, rany, 0);
            boom.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(boom, 0.7f));
        }

    }
    #endregion
}
