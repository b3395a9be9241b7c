/*
 * Plays the battle animations of a single-soldier fighting unit: marching in, standing, firing its
 * own weapons, being struck by enemy weapons, and a multi-stage death sequence. Each public
 * coroutine first syncs the sprite state (diving pose plus exhaust objects) with the troop's
 * DIVING effect, so SetTroop must run before Move, Stand or Attack can read the troop. Effects are
 * loaded from Resources, parented under this unit's launch or hit points, animated, and handed to
 * FightController.SelfDestroy with a delay. EnemyHit picks a random hit point, plays the visual
 * matching the enemy weapon id, and on death starts several concurrent coroutines before
 * ActiveFalse hides the object.
 */
using UnityEngine;
using System.Collections;

public class FightUnit67 : MonoBehaviour, IFightUnit
{
    public Transform[] weapon1Points;   //爆裂球1特效起点
    public Transform[] weapon2Points;   //炸裂弹特效起点
    /// <summary>
    /// Must hold at least one entry: EnemyHit, DeadEffect and DeadBlust index it with
    /// Random.Range(0, hitPoints.Length), and an empty array makes that index 0 out of range.
    /// </summary>
    public Transform[] hitPoints;       //着弹点

    /// <summary>
    /// These animators are disabled in Awake and are only enabled and set to "hurt" in EnemyHit's
    /// death branch.
    /// </summary>
    public Animator[] breakPart;        //损坏的部位，受伤时激活
	/// <summary>
	/// Shown when the unit is not diving and hidden while diving; in EnemyHit they are forced
	/// visible and play "lastFire", and on death their animators are disabled.
	/// </summary>
	public Animator[] lastFire;         //排气口，受伤时播放排气动画
    public Animator commonAnim;         //士兵默认动画

	/// <summary>
	/// Assigned only by SetTroop and read by Move, Stand and Attack to check the DIVING effect, so
	/// it must be set before those coroutines run.
	/// </summary>
	private Troop troop;
    public SpriteRenderer body;
    /// <summary>
    /// Activated only when the troop has the DIVING effect and hidden otherwise; EnemyHit always
    /// hides it.
    /// </summary>
    public GameObject dive;             //残心状态

    //初始时将所有的breakpart设为false，将commonAnim设为true
    void Awake()
    {
        // Disabling the damage animators keeps them from playing until death, when EnemyHit turns
        // them back on in the same loop order.
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        commonAnim.enabled = true;
    }

    //入场后的行军动画
    public IEnumerator Move()
    {
        // This diving/normal block is repeated in Stand and Attack, so a change to the pose rules
        // must be made in all three places.
        if (troop.EffectListContain(TroopEffect.DIVING))    //进入残心状态
        {
            dive.SetActive(true);
            commonAnim.Play("diving");   
			for (int i = 0; i < lastFire.Length; i++) 
			{
				lastFire [i].gameObject.SetActive (false);	
			} 
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
			for (int i = 0; i < lastFire.Length; i++) 
			{
				lastFire [i].gameObject.SetActive (true);	
			} 
        }
        // Snaps to beginPoint (x = 5) before the move, so repeated calls replay the same entry
        // from the right instead of continuing from wherever the unit was.
        transform.localPosition = beginPoint;
        // Asks MoveToLocal to slide from x = 5 to standPoint (origin) over 1 second with linear
        // easing; the wait below matches that duration, so the caller resumes once the unit has
        // arrived.
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    //站立动画
    public IEnumerator Stand()
    {
		// Same DIVING check as Move, so a unit that enters or leaves diving between turns shows
		// the right pose when redrawn.
		if (troop.EffectListContain(TroopEffect.DIVING))    //进入残心状态
		{
			dive.SetActive(true);
			commonAnim.Play("diving");   
			for (int i = 0; i < lastFire.Length; i++) 
			{
				lastFire [i].gameObject.SetActive (false);	
			} 
		}
		else
		{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for (int i = 0; i < lastFire.Length; i++) 
			{
				lastFire [i].gameObject.SetActive (true);	
			} 
		}
        // Places the unit at standPoint immediately with no movement, and the single yield lets
        // the caller continue on the next frame.
        transform.localPosition = standPoint;
        yield return 0;
    }
    //指定武器序号进行攻击，从0开始,0对应武器1，1对应武器2
    public IEnumerator Attack(int weaponOrder)
    {
		// Pose refresh runs before firing so the exhaust and diving sprite match the troop's
		// current effects during the attack.
		if (troop.EffectListContain(TroopEffect.DIVING))    //进入残心状态
		{
			dive.SetActive(true);
			commonAnim.Play("diving");   
			for (int i = 0; i < lastFire.Length; i++) 
			{
				lastFire [i].gameObject.SetActive (false);	
			} 
		}
		else
		{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for (int i = 0; i < lastFire.Length; i++) 
			{
				lastFire [i].gameObject.SetActive (true);	
			} 
		}
		// weaponOrder 0 fires from every weapon1Points entry in order; a value other than 0 or 1
		// skips both branches and only waits the final 1 second.
		if (weaponOrder == 0)   //爆裂球1
		{
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // A new launch effect is instantiated per launch point on every call; each one is
                // parented without keeping world position so it appears at the point's local
                // origin.
                var launch = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")) as GameObject;
                launch.transform.SetParent(weapon1Points[i], false);
                launch.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                launch.GetComponent<Animator>().Play("launch");
                // The 0.01 s pause staggers the launches slightly and delays the sound until after
                // the first frame of the animation.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(FightController.SelfDestroy(launch, 1.0f));
                launch = null;
            }
            // Example: with two weapon1Points this branch takes 0.01 + 0.01 + 1.0 s, and with the
            // final wait the whole Attack lasts about 2.02 s.
            yield return new WaitForSeconds(1.0f);
        }
		else if (weaponOrder == 1)  //炸裂弹
        {
            // weaponOrder 1 fires one shell per weapon2Points entry, each with a muzzle fog that
            // is destroyed after 0.5 s and a shell that is destroyed after 1 s.
            for (int i = 0; i < weapon2Points.Length; i++)    //发射炸裂弹
            {
                GameObject gunFog = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;//枪口烟雾
                gunFog.transform.SetParent(weapon2Points[i], false);
                gunFog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                gunFog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(gunFog, 0.5f));

                var shell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;//炮弹飞行
                shell.transform.SetParent(weapon2Points[i], false);
                shell.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                // Starting at x = -0.5 puts the shell just ahead of the muzzle, and the move to x
                // = -10 sends it off to the left over 1 second.
                shell.transform.localPosition = new Vector3(-0.5f, 0, 0);
                shell.transform.MoveToLocal(new Vector3(-10f, 0, 0), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(shell, 1.0f));
                // 0.1 s between shots; example with three points: 0.3 s of shots + 0.3 s + 1.0 s
                // final wait gives about 1.6 s for the whole Attack.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
        // Runs after either branch, so every Attack call lasts at least 1 second.
        yield return new WaitForSeconds(1.0f);
    }
    //敌方命中自身
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
		// Unlike Move, Stand and Attack, this does not check DIVING: being hit always returns the
		// unit to its normal pose with exhaust shown and playing.
		dive.SetActive(false);
		commonAnim.Play("normal");
		for (int i = 0; i < lastFire.Length; i++) 
		{
			lastFire [i].gameObject.SetActive (true);	
			lastFire [i].Play ("lastFire");
		} 

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Length
        // - 1 can be chosen; all visuals for this hit share the chosen point.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        GameObject shell;
        GameObject beam;
        GameObject reflection;
        GameObject spear;
        GameObject sword1;
        GameObject sword2;
        GameObject sword3;
        GameObject sword4;
        GameObject sword5;
        GameObject sword6;
        GameObject warship;

		// Faction values above 16 become 0 before being passed to SwapColor.Show for the melee
		// attackers; example: Faction 20 gives 0, while 16 stays 16.
		int soldierMold = enemy.Faction;
		if (soldierMold > 16)
			soldierMold = 0;
        
        // Each case spawns the attacker's visual, waits for its impact, plays "hit", and returns;
        // ids without a case, such as 2 or 18, fall to default and show no attack, though the
        // death branch below still runs.
        switch (enemyWeapon.id)
        {
            //激光
            case 1:
                {
                    // Laser-style hits appear at the hit point right away with no travel time; the
                    // 0.1 s pause happens before the beam is handed to SelfDestroy.
                    beam = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    beam.transform.SetParent(hitPoint, false);
                    beam.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // HitEffect runs as its own coroutine, so its 0.7 s lifetime overlaps with the
                    // hit animation instead of delaying it.
                    StartCoroutine(this.HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beam, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            //炮弹
            case 6:
                {
                    // Cases 6 to 9 share one pattern and differ only in prefab and landing range:
                    // spawn far left, fly in over 0.5 s, then impact.
                    shell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    shell.transform.SetParent(hitPoint, false);
                    // The negative x scale mirrors the projectile so it faces right, toward this
                    // unit.
                    shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    // posY is used for both the start and end point, so the shell flies level;
                    // posX picks the landing spot between -0.7 and -0.5 to the left of the hit
                    // point.
                    var posX = UnityEngine.Random.Range(-0.7f, -0.5f);
                    var posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    shell.transform.localPosition = new Vector3(-10f, posY, 0);
                    shell.transform.MoveToLocal(new Vector3(posX, posY, 0f), 0.5f, EasingEquations.Linear);

                    // The 0.5 s wait equals the flight time, so the impact effect and the Destroy
                    // call happen on arrival.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    // Unlike the beam cases, the shell is destroyed at once on impact rather than
                    // after a delay.
                    Destroy(shell);
                    commonAnim.Play("hit");

                    // Cases 6 to 10 return to "normal" even when dead is true; the death branch
                    // after the switch then plays "dead".
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            //火箭弹
            case 7:
                {
                    shell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    shell.transform.SetParent(hitPoint, false);
                    shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    // This rocket lands closer than the cannon shell, between -0.2 and 0 on x, and
                    // its own Animator plays "fly" during the 0.5 s approach.
                    var posX = UnityEngine.Random.Range(-0.2f, 0f);
                    var posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    shell.transform.localPosition = new Vector3(-10f, posY, 0);
                    shell.GetComponent<Animator>().Play("fly");
                    shell.transform.MoveToLocal(new Vector3(posX, posY, 0f), 0.5f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    Destroy(shell);
                    commonAnim.Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            case 8:
                {
                    shell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    shell.transform.SetParent(hitPoint, false);
                    shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    var posX = UnityEngine.Random.Range(-0.7f, -0.5f);
                    var posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    shell.transform.localPosition = new Vector3(-10f, posY, 0);
                    shell.transform.MoveToLocal(new Vector3(posX, posY, 0f), 0.5f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    Destroy(shell);
                    commonAnim.Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            case 9:
                {
                    shell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    shell.transform.SetParent(hitPoint, false);
                    shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    var posX = UnityEngine.Random.Range(-0.7f, -0.5f);
                    var posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    shell.transform.localPosition = new Vector3(-10f, posY, 0);
                    shell.transform.MoveToLocal(new Vector3(posX, posY, 0f), 0.5f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    Destroy(shell);
                    commonAnim.Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            //波动光线
            case 10:
                {
                    // Same timing as case 1 (effect at once, 0.1 s, then hit pose for 0.3 s) with
                    // a different prefab and sound.
                    reflection = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    reflection.transform.SetParent(hitPoint, false);
                    reflection.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    reflection.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(this.HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(reflection, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            case 11:
                {
                    // Cases 11 to 17 load a melee attacker prefab named after the enemy unit's
                    // Mold; the prefab must carry a SwapColor component and have its Animator on
                    // its first child.
                    sword1 = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    sword1.transform.SetParent(hitPoint, false);
					sword1.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
					// Tints the attacker with the clamped faction index computed above, not with
					// the raw Faction.
					sword1.GetComponent<SwapColor> ().Show (soldierMold);
                    var posX = UnityEngine.Random.Range(-0.3f, -0.2f);
                    var posY = 0f;
                    // z = -0.01 keeps the attacker slightly in front of the hit point along z
                    // throughout the charge and retreat.
                    sword1.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    sword1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The charge takes 0.8 s from x = -7 to a random stop between -0.3 and -0.2,
                    // and the next wait matches it so the attack animation starts on arrival.
                    sword1.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    sword1.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When dead is true the unit stays in its hit pose here, and the death branch
                    // after the switch plays "dead".
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Flipping x to positive turns the attacker to face left for the retreat back
                    // to x = -7.
                    sword1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    sword1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword1.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    // The retreat move and the SelfDestroy delay are both 0.8 s, so the attacker
                    // is handed off as it reaches its start point; EnemyHit does not wait for it.
                    StartCoroutine(FightController.SelfDestroy(sword1, 0.8f));
                    break;
                }
            // Same as case 11 except the blade sound and a shorter wind-up: 0.3 s to impact then
            // 0.4 s in the hit pose, so the total before retreat is still 0.8 + 0.3 + 0.4 + 0.1 =
            // 1.6 s.
            case 12:
                {
                    sword2 = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    sword2.transform.SetParent(hitPoint, false);
					sword2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
					sword2.GetComponent<SwapColor> ().Show (soldierMold);
                    var posX = UnityEngine.Random.Range(-0.3f, -0.2f);
                    var posY = 0f;
                    sword2.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    sword2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword2.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    sword2.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    sword2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    sword2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword2.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(sword2, 0.8f));
                    break;
                }
            case 13:
                {
                    sword3 = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    sword3.transform.SetParent(hitPoint, false);
					sword3.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
					sword3.GetComponent<SwapColor> ().Show (soldierMold);
                    // Case 13 matches case 11's timing (0.4 s wind-up, 0.3 s hit) but can stop a
                    // little farther away, between -0.4 and -0.2.
                    var posX = UnityEngine.Random.Range(-0.4f, -0.2f);
                    var posY = 0f;
                    sword3.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    sword3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword3.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    sword3.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    sword3.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    sword3.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword3.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(sword3, 0.8f));
                    break;
                }
            case 14:
                {
                    sword4 = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    sword4.transform.SetParent(hitPoint, false);
					sword4.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
					sword4.GetComponent<SwapColor> ().Show (soldierMold);
                    // Case 14 uses case 13's timing with a stop range between -0.35 and -0.2.
                    var posX = UnityEngine.Random.Range(-0.35f, -0.2f);
                    var posY = 0f;
                    sword4.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    sword4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword4.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    sword4.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    sword4.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    sword4.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword4.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(sword4, 0.8f));
                    break;
                }
            case 15:
                {
                    sword5 = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    sword5.transform.SetParent(hitPoint, false);
					sword5.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
					sword5.GetComponent<SwapColor> ().Show (soldierMold);
                    // Case 15 stops much farther from the hit point, between -0.75 and -0.6, with
                    // the short 0.3 s wind-up and 0.4 s hit pose.
                    var posX = UnityEngine.Random.Range(-0.75f, -0.6f);
                    var posY = 0f;
                    sword5.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    sword5.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword5.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    sword5.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    sword5.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    sword5.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword5.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(sword5, 0.8f));
                    break;
                }
            case 16:
                {
                    sword6 = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    sword6.transform.SetParent(hitPoint, false);
					sword6.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
					sword6.GetComponent<SwapColor> ().Show (soldierMold);
                    // Case 16 mirrors case 15's timing with a stop range between -0.45 and -0.25.
                    var posX = UnityEngine.Random.Range(-0.45f, -0.25f);
                    var posY = 0f;
                    sword6.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    sword6.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword6.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    sword6.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    sword6.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    sword6.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    sword6.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(sword6, 0.8f));
                    break;
                }
            case 17:
                {
                    // Case 17 uses a larger 0.75 scale, a lower fixed y of -0.1 and a stop between
                    // -0.6 and -0.5; its wind-up and hit pose are both 0.4 s, so it stays 0.1 s
                    // longer than the other melee cases.
                    spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold)) as GameObject;
                    spear.transform.SetParent(hitPoint, false);
					spear.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
					spear.GetComponent<SwapColor> ().Show (soldierMold);
                    var posX = UnityEngine.Random.Range(-0.6f, -0.5f);
                    var posY = -0.1f;
                    spear.transform.localPosition = new Vector3(-7f, posY, -0.01f);
                    spear.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spear.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    spear.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(this.HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    spear.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                    spear.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spear.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spear, 0.8f));
                    break;
                }
            //冲角
            case 19:
                {
                    // Ram attacks spawn a full fight unit prefab of the enemy's Mold instead of an
                    // effect, mirrored by the -1 x scale to face this unit.
                    warship = Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold)) as GameObject;
					warship.transform.SetParent(hitPoint, false);
                    warship.transform.localScale = new Vector3(-1, 1, 1);
                    // Passing the enemy troop through IFightUnit lets the spawned ship color
                    // itself by the enemy's faction via its own SetTroop.
                    warship.GetComponent<IFightUnit>().SetTroop(enemy);
					var posX = UnityEngine.Random.Range(-1.0f, -0.8f);
					var posY = 0.16f;
                    warship.transform.localPosition = new Vector3(-10f, posY, -0.01f);
                    warship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // The prefab's first child must contain a "lastFire" child; every Animator
                    // under it plays the larger exhaust animation during the charge.
                    foreach (Animator ani in warship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        ani.Play("lastFireBig");
                    }

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    warship.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    var missileRam = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                   	// The ram effect is parented under the first child of the ship's "weapon1"
                   	// node, so it moves with the ship and is removed when the ship is destroyed.
                   	missileRam.transform.SetParent(warship.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // Rams use the larger blustS explosion instead of the small hit effect used by
                    // the other cases.
                    StartCoroutine(this.HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The retreat goes only to x = -6 over 0.6 s, matching the SelfDestroy delay,
                    // so the ship is handed off while still moving away.
                    warship.transform.MoveToLocal(new Vector3(-6f, posY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(warship, 0.6f));
                    break;
                }
            //螺旋冲角
            case 20:
                {
                    // Case 20 differs from case 19 only in a farther stop range between -1.2 and
                    // -1.0, the drill effect, and a 0.2 s contact time instead of 0.1 s.
                    warship = Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold)) as GameObject;
					warship.transform.SetParent(hitPoint, false);
                    warship.transform.localScale = new Vector3(-1, 1, 1);
                    warship.GetComponent<IFightUnit>().SetTroop(enemy);
					var posX = UnityEngine.Random.Range(-1.2f, -1.0f);
					var posY = 0.16f;
                    warship.transform.localPosition = new Vector3(-10f, posY, -0.01f);
                    warship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    foreach (Animator ani in warship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        ani.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    warship.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    var missileRam = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                    missileRam.transform.SetParent(warship.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");

                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(this.HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    warship.transform.MoveToLocal(new Vector3(-6f, posY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(warship, 0.6f));
                    break;
                }
            // Unknown weapon ids play nothing, but dead still triggers the death sequence below.
            default:
                break;
        }

        // Clears the local object references once the switch is done; the spawned objects
        // themselves are not touched by this assignment.
        shell = beam = reflection = spear = sword1 = sword2 = sword3 = sword4 = sword5 = sword6 = warship = null;
        // The death sequence starts only after the attack visual has reached impact, because every
        // case yields through its impact before the switch ends.
        if (dead)   //死亡动画表现
        {
            GameObject deadEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deadEffect.transform.SetParent(hitPoint, false);
            deadEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            deadEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnim.Play("dead");
            // Enabling each damage animator before calling Play lets the "hurt" animation run;
            // Awake left them disabled until now.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run concurrently: five small hits every 0.25 s (the last at
            // 1.25 s) and three large blasts every 0.4 s (the last at 1.2 s), both ending before
            // ActiveFalse fires.
            StartCoroutine(this.DeadEffect());
            StartCoroutine(this.DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Disabling the exhaust animators stops their animation updates on death while
                // leaving the objects active.
                lastFire[i].enabled = false;
            }
            // EnemyHit returns right after starting these coroutines, so callers that wait on it
            // do not wait for the 1.5 s death sequence to finish.
            StartCoroutine(this.ActiveFalse());
        }
    }
    /// <summary>
    /// Deactivating the GameObject also stops any coroutines still running on this component, so
    /// effects scheduled after 1.5 s would never start.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }
    //为战损图赋值
    public void SetTroop(Troop t)
    {
        // Must be called before Move, Stand or Attack, which read troop.
        troop = t;
        // The body sprite's SwapColor receives the raw Faction; only the melee attackers in
        // EnemyHit use the value clamped above 16 to 0.
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    //军队兵数
    public int SoldierNum()
    {
        // Returns 1 no matter which troop is assigned.
        return 1;
    }

	//着弹特效：命中
    private IEnumerator HitEffect(Transform hitPoint)   //普通子弹打中点
    {
        // Small impact used by most weapon cases and by DeadEffect; each call makes a new effect,
        // so overlapping calls stack their effects.
        var hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		// The random offset of up to 0.1 in x and y keeps repeated hits on the same point from
		// overlapping exactly.
		float dx = UnityEngine.Random.Range (-0.1f, 0.1f);
		float dy = UnityEngine.Random.Range (-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(dx, dy, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        // Yielding on SelfDestroy makes this coroutine end only when SelfDestroy does, but callers
        // start it without waiting, so that only matters if it is awaited.
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

	//着弹特效：大范围爆炸
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Same placement and lifetime as HitEffect but with the blustS prefab and the big blast
        // sound; used by the ram cases.
        var hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float dx = UnityEngine.Random.Range (-0.1f, 0.1f);
		float dy = UnityEngine.Random.Range (-0.1f, 0.1f);
		hitEffect.transform.localPosition = new Vector3(dx,dy,0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

	//死亡动画，多次小爆炸
    private IEnumerator DeadEffect()
    {
        // The wait comes before each hit, so the first small explosion appears 0.25 s after death
        // begins, each at a freshly chosen random hit point.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            var hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            StartCoroutine(this.HitEffect(hitPoint));
        }
    }
    private IEnumerator DeadBlust()
    {
        // Three large blasts at 0.4, 0.8 and 1.2 s, placed like HitEffectBig but inline and handed
        // to SelfDestroy without waiting.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            var hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            var hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hitEffect.transform.SetParent(hitPoint, false);
            hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float dx = UnityEngine.Random.Range (-0.1f, 0.1f);
			float dy = UnityEngine.Random.Range (-0.1f, 0.1f);
			hitEffect.transform.localPosition = new Vector3(dx, dy, 0);
            hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
        }
    }

    /// <summary>
    /// Entry start used by Move: x = 5 units to the right of the stand position in local space.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);
}
