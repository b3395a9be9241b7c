/*
 * Animates one combat unit through entering the field, holding position, firing and reacting to
 * incoming hits from an enemy troop. The caller runs the public coroutines Move, Stand, Attack and
 * EnemyHit. Each one sets the engine flame animators, moves the transform between three fixed
 * local positions, spawns effect prefabs from Resources, and yields for about as long as its
 * visuals last. Attack with weapon order 0 sends the unit to leavePoint and sets isLeave; the next
 * Stand sees the flag and flies the unit back in from beginPoint. EnemyHit picks an impact
 * sequence by the enemy weapon id. When dead is true, it ends with an explosion sequence that
 * hides the object 1.5 s later.
 */
using UnityEngine;
using System.Collections;

public class FightUnit17 : MonoBehaviour, IFightUnit
{
    public Transform weapon1Point;
    /// <summary>
    /// Muzzle anchors for the cannon volley in Attack(1). Each entry gets its own fog and shell,
    /// fired 0.1 s apart, so the volley lasts longer as the array grows.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact anchors. EnemyHit, DeadEffect and DeadBlust each pick one with Random.Range(0,
    /// Length), so the array must hold at least one entry or the indexing throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for shield-absorbed hits, read only when EnemyHit gets shield true for weapon 1 or
    /// 10. Like hitPoints, it must be non-empty for those calls.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage overlays that stay disabled until death, when EnemyHit enables each one and plays its
    /// hurt state.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine flame animators. Every public coroutine replays lastFire or lastFireBig on all of
    /// them, and death disables them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, switched between the normal, hit and dead states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Bound by SetTroop, whose faction tints the body sprite.
    /// </summary>
    private Troop troop;
    public SpriteRenderer body;
    /// <summary>
    /// Becomes true when Attack(0) sends the unit to leavePoint. Stand reads it to decide whether
    /// to fly back in, and Move and Stand clear it.
    /// </summary>
    private bool isLeave = false;

    /// <summary>
    /// Entry starts at beginPoint (x = 5), the resting place is standPoint, and the Attack(0)
    /// charge ends at leavePoint (x = -10).
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);
    private Vector3 leavePoint = new Vector3(-10, 0, 0);

    /// <summary>
    /// Broken parts start disabled and engine flames enabled, so the unit starts intact with
    /// burning engines.
    /// </summary>
    void Awake()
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
    /// 进入战场
    /// </summary>
    /// <returns></returns>
    public IEnumerator Move()
    {
        // Normal flames for the entry; boosted flames are only used by Stand when it returns from
        // a charge.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        commonAnim.Play("normal");
        // Snapping to beginPoint first makes each entry start at x = 5 whatever the previous
        // position. MoveToLocal is then given the 5-unit trip to standPoint with a 1.0 s duration
        // and linear easing.
        this.transform.localPosition = beginPoint;
        this.transform.MoveToLocal(standPoint, 1.0f, EasingEquations.Linear);
        isLeave = false;

        // The 1.0 s wait equals the move duration, so a caller yielding on Move resumes when the
        // unit should have arrived.
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// 回到战场
    /// </summary>
    /// <returns></returns>
    public IEnumerator Stand()
    {
        // After a charge the unit was last sent to leavePoint. It is put at beginPoint and flown
        // in over 0.5 s with lastFireBig flames, so it re-enters from x = 5 as in Move instead of
        // travelling back from x = -10.
        if (isLeave)
        {
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].Play("lastFireBig");
            }
            this.transform.localPosition = beginPoint;
            this.transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            // Cleared only after the 0.5 s wait, so if this coroutine is stopped mid-flight the
            // flag stays set and the next Stand repeats the return.
            isLeave = false;
        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Setting standPoint here fixes the final position on both paths, whether or not a return
        // was played.
        this.transform.localPosition = standPoint;
        // Yielding 0 waits one frame, so even the path without a return takes a frame before the
        // caller continues.
        yield return 0;
    }

    /// <summary>
    /// 武器攻击
    /// </summary>
    /// <param name="weaponOrder">武器序号</param>
    /// <returns></returns>
    public IEnumerator Attack(int weaponOrder)
    {
        // Normal flames first. The order 0 branch overrides them with lastFireBig straight away,
        // while order 1 keeps them.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Order 0 is a charge: MoveToLocal is sent toward leavePoint over 0.8 s from wherever the
        // unit is, and isLeave is set so the next Stand brings it back. Any weaponOrder other than
        // 0 or 1 only resets the flames and the coroutine ends at once.
        if (weaponOrder == 0)
        {
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].Play("lastFireBig");
            }
            commonAnim.Play("normal");
            this.transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            isLeave = true;
            yield return new WaitForSeconds(0.8f);
        }
        else if (weaponOrder == 1)//加农炮攻击
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // Parented with worldPositionStays false, so the 0.75 scale and position apply
                // relative to the muzzle anchor. The fog is handed to SelfDestroy with a 0.5 s
                // delay.
                GameObject cannonFog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                cannonFog.transform.SetParent(weapon2Points[i], false);
                cannonFog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                cannonFog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(cannonFog, 0.5f));
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                cannon.transform.SetParent(weapon2Points[i], false);
                cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                // The shell starts at local x = -0.5 under its muzzle and is sent to x = -10 over
                // 1.0 s. Its 1.0 s SelfDestroy delay matches that flight time.
                cannon.transform.localPosition = new Vector3(-0.5f, 0, 0);
                cannon.transform.MoveToLocal(new Vector3(-10.0f, 0, 0), 1.0f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(cannon, 1.0f));
                // The 0.1 s stagger spaces the shots and their cannon sounds apart.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 百夫长装备攻击被击中
    /// </summary>
    /// <returns></returns>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead=false, bool shield=false, bool dodge = false)
    {
        // EnemyHit never moves the unit; it only resets the flames to the normal state before the
        // impact.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One random impact anchor is chosen per call and shared by every effect below, including
        // the death explosion, so they all land at the same spot.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // Faction values above 16 are treated as 0 when tinting the close-combat soldiers through
        // SwapColor. The ram and drill cases instead pass the whole troop to SetTroop, which takes
        // its faction as is.
        int fac = enemy.Faction;
        if (fac > 16)
        {
            fac = 0;
        }
        int weaponId = enemyWeapon.id;
        // Weapon ids without a case here, such as 2 to 5 or 18, play no impact and go straight to
        // the death check.
        switch (weaponId)
        {
            // Unshielded, the beam plays its impact effect, a HitEffect burst and the body hit
            // pose, taking 0.4 s. Shielded, it flashes a field at a random fieldPoints anchor
            // instead, the body stays normal, and it takes 0.3 s.
            case 1://能量枪
                if (!shield)
                {
                    GameObject beamHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beamHit.transform.SetParent(hitPoint, false);
                    beamHit.transform.localScale = new Vector3(1, 0.5f, 1);
                    beamHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // SelfDestroy is scheduled only after the 0.1 s wait, so the beam impact
                    // object exists for about 1.1 s after spawning.
                    StartCoroutine(FightController.SelfDestroy(beamHit, 1.0f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                else
                {
                    Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject beamField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    beamField.transform.SetParent(fieldPoint, false);
                    beamField.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    beamField.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(beamField, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                commonAnim.Play("normal");
                break;
            // Cases 6 to 9 share one pattern. A projectile spawns at local x = -10 of the hit
            // anchor with a random y in [-0.1, 0.1] and is sent over 0.5 s to a random x just
            // short of the anchor. When the 0.5 s wait ends, the HitEffect burst starts and the
            // projectile is destroyed. The negative x scale mirrors the sprite.
            case 6://磁轨炮
                GameObject cannonHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannonHit.transform.SetParent(hitPoint, false);
                cannonHit.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                // tempX and tempY are declared inside this case, but a switch block is a single
                // scope. The later cases assign these same variables without redeclaring them, so
                // removing or moving this declaration breaks them. The float overload of
                // Random.Range includes both ends, so the shell stops between 0.5 and 0.7 units on
                // the negative side of the anchor.
                float tempX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
                // Start and end use the same tempY, so the flight is horizontal.
                cannonHit.transform.localPosition = new Vector3(-10, tempY, 0);
                cannonHit.transform.MoveToLocal(new Vector3(tempX, tempY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroyed at once, since the impact burst has just taken over at the landing
                // point.
                Destroy(cannonHit);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Ranged cases return the body to normal even when dead is set; the death block
                // below then switches it to dead straight away.
                commonAnim.Play("normal");
                break;
            // The missile lands closer than the shells, between 0.2 units short of the anchor and
            // the anchor itself, and plays its own fly animation during the flight.
            case 7://导弹
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                tempX = UnityEngine.Random.Range(-0.2f, 0.0f);
                tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, tempY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(tempX, tempY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and landing range as case 6, with a different shell prefab.
            case 8://狱火炮
                GameObject hellFire = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                hellFire.transform.SetParent(hitPoint, false);
                hellFire.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                tempX = UnityEngine.Random.Range(-0.7f, -0.5f);
                tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
                hellFire.transform.localPosition = new Vector3(-10, tempY, 0);
                hellFire.transform.MoveToLocal(new Vector3(tempX, tempY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(hellFire);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and landing range as case 6, with another shell prefab.
            case 9://电磁炮
                GameObject emgun = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                emgun.transform.SetParent(hitPoint, false);
                emgun.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                tempX = UnityEngine.Random.Range(-0.7f, -0.5f);
                tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
                emgun.transform.localPosition = new Vector3(-10, tempY, 0);
                emgun.transform.MoveToLocal(new Vector3(tempX, tempY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(emgun);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Mirrors case 1, with wave prefabs and sound, including the shielded field branch and
            // its 0.4 s and 0.3 s timings.
            case 10://波动炮
                if (!shield)
                {
                    GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    wave.transform.SetParent(hitPoint, false);
                    wave.transform.localScale = new Vector3(1, 0.5f, 1);
                    wave.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(wave, 1.0f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                else
                {
                    Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject waveField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    waveField.transform.SetParent(fieldPoint, false);
                    waveField.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    waveField.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(waveField, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                commonAnim.Play("normal");
                break;
            // Cases 11 to 17 spawn a soldier prefab chosen by the attacker's Mold, so Mold 3 loads
            // the path ending in CloseSoldiers/unit3. That prefab needs SwapColor on its root and,
            // on its first child, an Animator with assault and attack states.
            case 11://光剑
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladePath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //单位上色
                bladeSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.3f, -0.2f);
                tempY = 0;
                // The soldier starts at local x = -7 and is run in over 0.8 s. Both legs of the
                // run keep z at -0.01.
                bladeSoldier.transform.localPosition = new Vector3(-7,  tempY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // Timeline here: 0.8 s run-in, 0.4 s swing, 0.3 s hit pose, 0.1 s pause, about 1.6
                // s in total. The coroutine then starts the retreat and returns without waiting
                // for it.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead is true, the body keeps the hit pose so the death block can move
                // straight to the dead state.
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping the x scale from -0.5 to 0.5 turns the soldier for its retreat to x =
                // -7. The 0.8 s SelfDestroy delay matches the length of that run.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same sequence as case 11, but the swing wait is 0.3 s and the hit pose 0.4 s, so the
            // total stays at 1.6 s.
            case 12://斧头工程车
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axePath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //单位上色
                axeSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.3f, -0.2f);
                tempY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, tempY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // As case 11, with the blade sound and a landing range of -0.4 to -0.2.
            case 13://长矛机甲
                string spPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //单位上色
                spearSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.4f, -0.2f);
                tempY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7,  tempY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // As case 13, landing between -0.35 and -0.2.
            case 14://匕首步兵
                string dgPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(dgPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //单位上色
                daggerSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.35f, -0.2f);
                tempY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, tempY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Uses the case 12 timings (0.3 s swing, 0.4 s hit pose) and stops farther out,
            // between -0.75 and -0.6.
            case 15://光戟枪手
                string hlPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(hlPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //单位上色
                halberdSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.75f, -0.6f);
                tempY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, tempY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Case 12 timings, landing between -0.45 and -0.25.
            case 16://手雷士兵
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //单位上色
                swordSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.45f, -0.25f);
                tempY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, tempY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Soldier at 0.75 scale, 0.1 lower than the others. The 0.4 s swing and 0.4 s hit pose
            // make it 1.7 s, 0.1 s longer than case 11.
            case 17://泰坦机甲
                string tiPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(tiPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                //单位上色
                titanSoldier.GetComponent<SwapColor>().Show(fac);
                tempX = UnityEngine.Random.Range(-0.6f, -0.5f);
                tempY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, tempY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                //攻击时主进行闪烁
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // The turn keeps the 0.75 magnitude, so the soldier does not shrink as it flips.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // The attacker's whole fight-unit prefab (fightUnit plus Mold) is spawned mirrored and
            // tinted through its own SetTroop, then sent from x = -10 to between 1.0 and 0.8 short
            // of the anchor. Its first child must have an Animator, a lastFire child holding the
            // engine animators, and a weapon1 child with at least one child of its own.
            case 19://撞角
                string rsPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(rsPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1, 1);
                //单位上色
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                tempX = UnityEngine.Random.Range(-1.0f, -0.8f);
                tempY = 0.16f; 
                ramShip.transform.localPosition = new Vector3(-10, tempY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach(Animator aim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    aim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Uses the larger blustS burst through HitEffectBig instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6 over 0.6 s, and its SelfDestroy delay equals
                // that time.
                ramShip.transform.MoveToLocal(new Vector3(-6, tempY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Mirrors case 19 with the drill effect, a landing range of -1.2 to -1.0, and a 0.2 s
            // wait before the burst instead of 0.1 s.
            case 20://钻头
                string drPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1, 1);
                //单位上色
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                tempX = UnityEngine.Random.Range(-1.2f, -1.0f);
                tempY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, tempY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator aim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    aim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(tempX, tempY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, tempY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Death follows whichever impact played and reuses its hitPoint for the large explosion.
        if (dead)
        {
            GameObject deadEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deadEffect.transform.SetParent(hitPoint, false);
            deadEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            deadEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Enabling the break animators shows the damaged parts that Awake left disabled.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect fires 5 small bursts 0.25 s apart (the last at 1.25 s), and DeadBlust
            // fires 3 large ones 0.4 s apart (the last at 1.2 s). Both finish before ActiveFalse
            // hides the object at 1.5 s. Unity stops a behaviour's coroutines when its object is
            // deactivated, so stretching either past 1.5 s would cut it short.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // A disabled Animator stops updating, so the flames freeze in place rather than
            // disappear.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // EnemyHit returns without waiting for these coroutines, so a caller yielding on it
            // resumes as soon as the death sequence begins.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit rather than destroying it.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        // The 1.5 s delay leaves room for the dead animation and both burst sequences before the
        // object is deactivated.
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints the body sprite by its faction, so the body needs a SwapColor
    /// component. Unlike the soldier tint in EnemyHit, the faction is not clamped.
    /// </summary>
    public void SetTroop(Troop t)
    {
        this.troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always one soldier, whatever troop is bound.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small burst offset by up to 0.1 units in x and y from the anchor. Yielding on SelfDestroy
    /// makes this coroutine last as long as the 0.7 s delay, though every caller starts it without
    /// waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float tempX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(tempX, tempY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Same steps as HitEffect with the larger blustS prefab, the bigBlust sound and the blust
    /// animation state.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float tempX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(tempX, tempY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// The wait comes before each burst, so the first lands 0.25 s after death begins. Each burst
    /// picks its own random anchor, unlike the single anchor EnemyHit uses.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            //选取一个坐标
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            StartCoroutine(HitEffect(hitPoint));
        }
    }

    /// <summary>
    /// Repeats the HitEffectBig steps inline for three large bursts 0.4 s apart, each on its own
    /// random anchor.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hit.transform.SetParent(hitPoint, false);
            hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float tempX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
            hit.transform.localPosition = new Vector3(tempX, tempY, 0);
            hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
        }
    }

}
