/*
 * Drives the on-screen battle animations of one single-body fighting unit, with every visual built
 * from prefabs loaded through Resources and parented under this unit's marker transforms. A
 * controller is expected to call SetTroop to color the body, then run the public coroutines Move
 * or Stand, Attack and EnemyHit, each of which first replays the lastFire animators. EnemyHit
 * picks a hit or shield point, stages the attacker's effect for the given weapon id, and then,
 * when dead is set, starts overlapping explosion coroutines and hides the object 1.5 seconds
 * later. Small helper coroutines (HitEffect, HitEffectBig, DeadEffect, DeadBlust, ActiveFalse) are
 * started from these and run alongside them.
 */
using UnityEngine;
using System.Collections;
using ALVALORFrame;

/// <summary>
/// Implements IFightUnit for a unit that reports a single soldier; all timing comes from
/// WaitForSeconds yields, so callers see the sequence length only by waiting on the returned
/// coroutine.
/// </summary>
public class FightUnit84 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Muzzle markers for Attack; each entry gets one fog puff and one shell, fired 0.1 seconds
	/// apart.
	/// </summary>
	public Transform[] weaponPoints;
	/// <summary>
	/// Markers where incoming hits and death explosions land; picked with Random.Range(0, Length),
	/// so the array must not be empty (Random.Range(0, 0) returns 0 and index 0 would then be out
	/// of range).
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Used instead of hitPoints only when EnemyHit is called with shield set, so it needs entries
	/// only for units that can shield.
	/// </summary>
	public Transform[] fieldPoints;
	/// <summary>
	/// Kept disabled from Awake until the death branch of EnemyHit enables them and plays "hurt".
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Engine-flame animators; enabled in Awake, replayed by each public coroutine and switched off
	/// on death.
	/// </summary>
	public Animator[] lastFire;
	/// <summary>
	/// Body animator driven through the states "normal", "hit" and "dead".
	/// </summary>
	public Animator commonAnim;
	/// <summary>
	/// Set only by SetTroop; EnemyHit reads the enemy troop passed to it, not this field.
	/// </summary>
	Troop troop;
	public SpriteRenderer body;

	/// <summary>
	/// Move snaps here and slides to standPoint, so the unit enters from 5 local units along +x.
	/// </summary>
	Vector3 beginPoint = new Vector3(5f, 0f, 0f);
	Vector3 standPoint = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Freezes the damage animators and starts the idle state so a freshly spawned unit shows no
	/// damage until it dies.
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < breakPart.Length; i++)
		{
			breakPart[i].enabled = false;
		}
		for (int i = 0; i < lastFire.Length; i++)//拉火
		{
			lastFire[i].enabled = true;
		}
		commonAnim.enabled = true;
		commonAnim.Play("normal");
	}
	/// <summary>
	/// Entry run: the wait length matches the 1-second MoveToLocal, so a caller that waits on this
	/// coroutine resumes once the slide has had its full duration.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		transform.localPosition = beginPoint;
		transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
		yield return new WaitForSeconds(1f);
	}
	/// <summary>
	/// Places the unit at standPoint at once, without the entry slide.
	/// </summary>
	public IEnumerator Stand()
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		transform.localPosition = standPoint;
		// Yielding 0 only delays completion by one frame.
		yield return 0;
	}
	/// <summary>
	/// Fires once per weaponPoints entry; with three entries the coroutine lasts 3 × 0.1 + 0.3 =
	/// 0.6 seconds, while shells started earlier keep flying after it ends.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		for (int i = 0; i < weaponPoints.Length; i++)
		{
			// Muzzle smoke is parented with worldPositionStays false so it sits at the muzzle's
			// local origin, and it is handed to SelfDestroy with a 0.5-second delay.
			GameObject fog = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
			fog.transform.SetParent(weaponPoints[i], false);
			fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			fog.GetComponentInChildren<Animator>().Play("fog");
			StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
			// The shell starts 0.5 units along -x from the muzzle and travels to x = -10 in 1
			// second; its SelfDestroy delay of 1 second equals that flight time.
			GameObject js = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			js.transform.SetParent(weaponPoints[i], false);
			js.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			js.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
			js.transform.MoveToLocal(new Vector3(-10, 0, 0), 1f, EasingEquations.Linear);

			SoundController.Instance.PlaySound("Effect/Fight/cannon");
			StartCoroutine(FightController.SelfDestroy(js, 1f));
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.3f);
	}
	/// <summary>
	/// Plays the incoming attack for the enemy's weapon id, then the death sequence when dead is
	/// true; shield changes the impact point and, for projectile ids 6 to 9, adds a field flash in
	/// place of the body's hit pose.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		// A hit point is drawn even when shield then replaces it, so hitPoints is indexed on every
		// call.
		Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
		// Faction index given to SwapColor on the melee attackers; values above 16 fall back to 0,
		// so faction 20 shows as 0 while 16 is kept.
		int f = enemy.Faction;
		if (f > 16)
		{
			f = 0;
		}
		if (shield)
		{
			hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
		}
		// An id that matches no case shows no attack at all, and only the death branch below can
		// still run.
		switch (enemyWeapon.id)
		{
			case 1://矛
				// Beam-style hit: impact effect and body flinch start almost together, 0.1 seconds
				// apart, for a total of 0.4 seconds.
				GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
				spear.transform.SetParent(hitPoint, false);
				spear.transform.localScale = new Vector3(1f, 0.5f, 1);
				spear.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				// SelfDestroy is started only after the 0.1-second wait, so the beam object lives
				// about 1.1 seconds from its spawn.
				StartCoroutine(FightController.SelfDestroy(spear, 1f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnim.Play("normal");
				break;
			case 6://炮
				// Projectile pattern shared by ids 6 to 9: the shell spawns 10 units along -x from
				// the hit point and flies in 0.5 seconds to a random point near it, then is
				// destroyed right as the impact effect starts.
				GameObject js = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				js.transform.SetParent(hitPoint, false);
				// The negative x scale mirrors the sprite so it points toward this unit.
				js.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
				// ranX and ranY are declared here but scoped to the whole switch block, so every
				// later case assigns them before it reads them.
				float ranX = Random.Range(-0.7f, -0.5f);
				float ranY = Random.Range(-0.1f, 0.1f);
				js.transform.localPosition = new Vector3(-10, ranY, 0f);
				js.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(js);
				// With a shield the field flash replaces the hit pose and the wait is 0.5 seconds
				// instead of 0.3, so shielded hits take 0.2 seconds longer.
				if (shield)
				{
					GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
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
				break;
			case 7://大炮
				// Differs from id 6 in ending closer to the hit point (ranX from -0.2 to 0) and in
				// playing its own "fly" animation while it travels.
				GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				missle.transform.SetParent(hitPoint, false);
				missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
				ranX = Random.Range(-0.2f, 0.0f);
				ranY = Random.Range(-0.1f, 0.1f);
				missle.transform.localPosition = new Vector3(-10, ranY, 0f);
				missle.GetComponent<Animator>().Play("fly");
				missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(missle);
				if (shield)
				{
					GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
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
				break;
			case 8://要塞炮
				// Same flight, landing and shield handling as id 6, with only the prefab changed.
				GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				fort.transform.SetParent(hitPoint, false);
				fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
				ranX = Random.Range(-0.7f, -0.5f);
				ranY = Random.Range(-0.1f, 0.1f);
				fort.transform.localPosition = new Vector3(-10, ranY, 0f);
				fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(fort);
				if (shield)
				{
					GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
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
				break;
			case 9://轨道炮
				// Same flight, landing and shield handling as id 6, with only the prefab changed.
				GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				rail.transform.SetParent(hitPoint, false);
				rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
				ranX = Random.Range(-0.7f, -0.5f);
				ranY = Random.Range(-0.1f, 0.1f);
				rail.transform.localPosition = new Vector3(-10, ranY, 0f);
				rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(rail);
				if (shield)
				{
					GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
					field.transform.SetParent(hitPoint, false);
					field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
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
				break;
			case 10://震波
				// Same timing as id 1 (0.1 then 0.3 seconds) with the wave prefab and sound.
				GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
				wave.transform.SetParent(hitPoint, false);
				wave.transform.localScale = new Vector3(1f, 0.5f, 1);
				wave.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(wave, 1f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
				commonAnim.Play("normal");
				break;
			case 11://大刀陆战
				// Melee attackers are chosen by the enemy unit's Mold, so Mold 3 loads
				// ".../CloseSoldiers/unit3"; the prefab needs a SwapColor component and an
				// Animator on its first child.
				string buDalaoPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject bigblade = Instantiate(Resources.Load(buDalaoPath)) as GameObject;
				bigblade.transform.SetParent(hitPoint, false);
				bigblade.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				bigblade.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.3f, -0.2f);
				ranY = 0f;
				// The soldier starts 7 units along -x at z = -0.01 and runs in over 0.8 seconds to
				// a random stop 0.2 to 0.3 units short of the hit point.
				bigblade.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				bigblade.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bigblade.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				// Timeline for this case: 0.8 run-in, 0.4 swing, 0.3 flinch, 0.1 pause, so the
				// retreat starts 1.6 seconds after the case begins.
				yield return new WaitForSeconds(0.8f);
				bigblade.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
				// A dying unit stays in the hit pose here so the death branch can switch it
				// straight to "dead".
				if (!dead)
				{
					commonAnim.Play("normal");
				}
				yield return new WaitForSeconds(0.1f);
				// Flipping x scale to positive turns the soldier around before it runs back to its
				// start point.
				bigblade.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				bigblade.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bigblade.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				// The retreat is not waited on, so EnemyHit moves on to the death check while the
				// soldier is still leaving, and its SelfDestroy delay equals the 0.8-second run.
				StartCoroutine(FightController.SelfDestroy(bigblade, 0.8f));
				break;
			case 12://斧头陆战
				// Same choreography as id 11, with swing and flinch waits swapped to 0.3 and 0.4
				// seconds; ids 13 to 17 repeat it with their own stop ranges.
				string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject axe = Instantiate(Resources.Load(axePath)) as GameObject;
				axe.transform.SetParent(hitPoint, false);
				axe.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				axe.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.3f, -0.2f);
				ranY = 0f;
				axe.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				axe.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axe.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				axe.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
				axe.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				axe.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axe.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(axe, 0.8f));
				break;
			case 13://长枪陆战
				string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject spear1 = Instantiate(Resources.Load(spearPath)) as GameObject;
				spear1.transform.SetParent(hitPoint, false);
				spear1.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				spear1.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.4f, -0.2f);
				ranY = 0f;
				spear1.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				spear1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spear1.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				spear1.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
				spear1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				spear1.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spear1.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(spear1, 0.8f));
				break;
			case 14://短刀陆战
				string daoPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject dao = Instantiate(Resources.Load(daoPath)) as GameObject;
				dao.transform.SetParent(hitPoint, false);
				dao.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				dao.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.35f, -0.2f);
				ranY = 0f;
				dao.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				dao.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				dao.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				dao.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
				dao.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				dao.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				dao.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(dao, 0.8f));
				break;
			case 15://方天画陆战 
				string fangtianPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject fangtian = Instantiate(Resources.Load(fangtianPath)) as GameObject;
				fangtian.transform.SetParent(hitPoint, false);
				fangtian.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				fangtian.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.75f, -0.6f);
				ranY = 0f;
				fangtian.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				fangtian.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				fangtian.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				fangtian.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
				fangtian.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				fangtian.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				fangtian.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(fangtian, 0.8f));
				break;
			case 16://剑陆战
				string jianPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject jian = Instantiate(Resources.Load(jianPath)) as GameObject;
				jian.transform.SetParent(hitPoint, false);
				jian.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				jian.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.45f, -0.25f);
				ranY = 0f;
				jian.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				jian.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				jian.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				jian.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
				jian.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				jian.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				jian.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(jian, 0.8f));
				break;
			case 17:
				string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject big = Instantiate(Resources.Load(titanPath)) as GameObject;
				big.transform.SetParent(hitPoint, false);
				// The largest melee attacker: 0.75 scale and a fixed y of -0.1, with the flip back
				// keeping that 0.75 size.
				big.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
				big.GetComponent<SwapColor>().Show(f);
				ranX = Random.Range(-0.6f, -0.5f);
				ranY = -0.1f;
				big.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
				big.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				big.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				big.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
				big.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
				big.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				big.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				StartCoroutine(FightController.SelfDestroy(big, 0.8f));
				break;
			case 19://冲角战
				// Ram attackers reuse a full fight-unit prefab chosen by Mold, so it needs an
				// IFightUnit component and a first child holding "lastFire" and "weapon1" with a
				// child of its own.
				string ramShip = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
				GameObject ram = Instantiate(Resources.Load(ramShip)) as GameObject;
				ram.transform.SetParent(hitPoint, false);
				ram.transform.localScale = new Vector3(-1, 1, 1);
				// SetTroop on the spawned ship colors it with the enemy troop's faction.
				ram.GetComponent<IFightUnit>().SetTroop(enemy);

				ranX = Random.Range(-1f, -0.8f);
				ranY = 0.16f;
				ram.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
				// Forces the borrowed ship into its idle pose with the larger flame animation
				// while it charges 10 units in.
				ram.transform.GetChild(0).GetComponent<Animator>().Play("normal");
				foreach (var item in ram.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
				{
					item.Play("lastFireBig");
				}

				SoundController.Instance.PlaySound("Effect/Fight/assault");
				ram.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				// The impact effect is parented under the ship's weapon marker, so it stays
				// attached during the retreat and has no SelfDestroy of its own.
				GameObject ramObj = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
				ramObj.transform.SetParent(ram.transform.GetChild(0).Find("weapon1").GetChild(0), false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds(0.1f);
				// Uses the larger blustS explosion rather than hitEffect, 0.1 seconds after the
				// impact effect appears.
				StartCoroutine(HitEffectBig(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
				if (!dead)
				{
					commonAnim.Play("normal");
				}
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				// The ship backs off only to x = -6 over 0.6 seconds, matching its SelfDestroy
				// delay.
				ram.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);

				StartCoroutine(FightController.SelfDestroy(ram, 0.6f));
				break;
			case 20://钻头战
				string drillShip = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
				GameObject drill = Instantiate(Resources.Load(drillShip)) as GameObject;
				drill.transform.SetParent(hitPoint, false);
				drill.transform.localScale = new Vector3(-1, 1, 1);
				drill.GetComponent<IFightUnit>().SetTroop(enemy);

				ranX = Random.Range(-1.2f, -1f);
				ranY = 0.16f;
				drill.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
				drill.transform.GetChild(0).GetComponent<Animator>().Play("normal");
				foreach (var item in drill.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
				{
					item.Play("lastFireBig");
				}

				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drill.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
				yield return new WaitForSeconds(0.8f);
				// Same as the ram case except the drill effect and a 0.2-second wait before the
				// explosion, so the drill grinds longer.
				GameObject drillObj = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
				drillObj.transform.SetParent(drill.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
				drill.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);

				StartCoroutine(FightController.SelfDestroy(drill, 0.6f));
				break;
		}
		// Runs after any case, or after no case for an unknown id; the coroutine returns right
		// after starting the death coroutines and does not wait for them.
		if (dead)
		{
			GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			// "dead" replaces whatever pose the melee branch kept, since those cases skip the
			// return to "normal" when dead.
			commonAnim.Play("dead");
			// The damage animators disabled in Awake are turned on only here.
			for (int i = 0; i < breakPart.Length; i++)
			{
				breakPart[i].enabled = true;
				breakPart[i].Play("hurt");
			}
			// Small hits land at 0.25-second steps (last at 1.25 s) and big bursts at 0.4-second
			// steps (last at 1.2 s), both before ActiveFalse at 1.5 s.
			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());
			for (int i = 0; i < lastFire.Length; i++)
			{
				lastFire[i].enabled = false;
			}
			// Deactivating the GameObject stops coroutines this component is still running, which
			// is why the 1.5-second delay comes after the last scheduled burst.
			StartCoroutine(ActiveFalse());
		}
	}
	/// <summary>
	/// Hides the unit 1.5 seconds after death; any coroutine still running on it stops with the
	/// deactivation.
	/// </summary>
	IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Stores the troop and recolors the body; unlike EnemyHit, the raw Faction is passed without
	/// the above-16 fallback.
	/// </summary>
	public void SetTroop(Troop t)
	{
		troop = t;
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}

	/// <summary>
	/// Reports one soldier to IFightUnit callers, since this unit is drawn as a single body.
	/// </summary>
	public int SoldierNum()
	{
		return 1;
	}
	/// <summary>
	/// Small impact at a random offset of up to 0.1 units on each axis from the given point.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		blust.transform.SetParent(hitPoint, false);
		blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float ranX = Random.Range(-0.1f, 0.1f);
		float ranY = Random.Range(-0.1f, 0.1f);
		blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		// Yielding the started coroutine makes this one finish only when SelfDestroy's 0.7-second
		// delay has run.
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}
	/// <summary>
	/// Same as HitEffect but with the larger blustS prefab, its "blust" state and a louder sound.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		blust.transform.SetParent(hitPoint, false);
		blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float ranX = Random.Range(-0.1f, 0.1f);
		float ranY = Random.Range(-0.1f, 0.1f);
		blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}
	/// <summary>
	/// Five small impacts at random hit points, one every 0.25 seconds, giving 1.25 seconds of
	/// scattered damage.
	/// </summary>
	IEnumerator DeadEffect()
	{
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.25f);
			Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
			StartCoroutine(HitEffect(hitPoint));
		}
	}
	/// <summary>
	/// Three large bursts at random hit points, one every 0.4 seconds, each handed to SelfDestroy
	/// with 0.7 seconds without waiting on it.
	/// </summary>
	IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
			GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float ranX = Random.Range(-0.1f, 0.1f);
			float ranY = Random.Range(-0.1f, 0.1f);
			blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
		}
	}
}
