/*
 * Animates a squad of up to three soldiers that stands for one troop in a battle scene, as an
 * IFightUnit. SetTroop must run first: it stores the troop, picks one to three soldiers from the
 * troop's current-to-maximum power ratio, and recolours the bodies by faction. Move, Stand and
 * Attack tween the active soldiers between three fixed rows of local positions, and the isLeave
 * flag carries state from Attack into the next Stand. EnemyHit picks one random active soldier and
 * plays an incoming effect chosen by the enemy weapon id on that soldier's hit point. When the hit
 * is fatal it also hides that soldier, which later loops skip through their activeSelf checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Soldier slots are fixed at three: SetTroop reads soldiers[0..2] and bodys[0..2] directly, and
/// the three position arrays hold one entry per slot.
/// </summary>
public class FightUnit34 : MonoBehaviour, IFightUnit
{
	//兵们
	public GameObject[] soldiers;
	private Troop troop;
	/// <summary>
	/// Only SetTroop sets this, to 1, 2 or 3, so loops visit slot 0 and then the next slots in
	/// order. A soldier hidden later by EnemyHit stays inside the count and is skipped only by its
	/// activeSelf check.
	/// </summary>
	private int soldierCount;

	//兵的武器挂载点
	public Transform[] weaponPoints;
	
	//兵的受击点
	public Transform[] hitPoints;

	//兵的动画
	public Animator[] commonAnims;

	/// <summary>
	/// Entry positions, about 4.4 to 6.8 units to the right of each soldier's standing spot. Move
	/// and a Stand after Attack snap soldiers here before tweening them in. The z values -0.2, 0
	/// and 0.2 stay the same in all three rows, so each soldier keeps its depth while it moves.
	/// </summary>
	private Vector3[] beginPoints = {new Vector3(6f,-0.03f,0),new Vector3(6.8f,-0.46f,-0.2f),new Vector3(4.4f,0.43f,0.2f)};
	/// <summary>
	/// Resting positions. Move and Stand tween or snap to these, and EnemyHit resets every active
	/// soldier to them before picking a target.
	/// </summary>
	private Vector3[] standPoints = {new Vector3(0f,-0.03f,0),new Vector3(-0.7f,-0.46f,-0.2f),new Vector3(-0.6f,0.43f,0.2f)};
	/// <summary>
	/// Exit positions far to the left, about 10.6 to 15.7 units from the resting spots. Attack
	/// tweens the soldiers here, leaving them off to the side until the next Stand brings them back
	/// through beginPoints.
	/// </summary>
	private Vector3[] leavePoints = {new Vector3(-12f,-0.03f,0),new Vector3(-15.7f,-0.46f,-0.2f),new Vector3(-10.6f,0.43f,0.2f)};

	//陆军的身体
	public SpriteRenderer[] bodys = new SpriteRenderer[3];

	//是否开始攻击走
	private bool isLeave = false;

	/// <summary>
	/// Entry animation: each active soldier snaps to its beginPoints entry and tweens left to its
	/// standPoints entry over 1 second. The coroutine then waits that same 1 second, so a caller
	/// that yields on it resumes once the soldiers have arrived.
	/// </summary>
	public IEnumerator Move(){
		for(int i =0; i < soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = beginPoints[i];
				// The tween is started here, not awaited; the single WaitForSeconds below covers
				// every soldier's tween at once.
				TransformAnimationExtensions.MoveToLocal(soldiers[i].transform,standPoints[i],1,EasingEquations.Linear);
			}
		}

		// Entering from beginPoints puts the soldiers in place, so any pending re-entry from an
		// earlier Attack is dropped.
		isLeave = false;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Idle pose. If Attack last left the soldiers at leavePoints, they first charge back in from
	/// beginPoints over 0.5 seconds. In every case each active soldier then plays "move" and snaps
	/// exactly to its standPoints entry.
	/// </summary>
	public IEnumerator Stand(){

		//如果攻击走之后的站立
		if(isLeave){
			for(int i =0; i < soldierCount;i++){
				if(soldiers[i].activeSelf){
					commonAnims[i].Play("assault");
					soldiers[i].transform.localPosition = beginPoints[i];
					TransformAnimationExtensions.MoveToLocal(soldiers[i].transform,standPoints[i],0.5f,EasingEquations.Linear);
				}
			}
			// The flag is cleared only after the 0.5-second wait. A Stand started again within
			// that window would run the re-entry a second time.
			yield return new WaitForSeconds(0.5f);
			isLeave = false;
		}

		//正常的待机
		for(int i =0; i < soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = standPoints[i];
			}
		}
		
		// Yields one frame, which makes the plain idle case take a frame rather than no time at
		// all.
		yield return 0;
	}

	/// <summary>
	/// Charge-out animation: each active soldier plays "assault" and tweens to leavePoints over 1
	/// second, with one assault sound per active soldier. The coroutine waits the same second
	/// before it ends.
	/// </summary>
	public IEnumerator Attack(int weaponOrder){
		for(int i =0; i < soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("assault");
				TransformAnimationExtensions.MoveToLocal(soldiers[i].transform,leavePoints[i],1,EasingEquations.Linear);
				SoundController.Instance.PlaySound("Effect/Fight/assault");
			}
		}

		// The next Stand reads this and brings the soldiers back in from beginPoints.
		isLeave = true;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Plays one incoming hit on this squad. Every active soldier is first reset to idle at
	/// standPoints, and one of them is picked at random as the target. The switch on enemyWeapon.id
	/// then spawns the matching effect under that soldier's hit point. Ids with no case play no
	/// effect, and the method goes straight to the dead check. If dead is true, the target shows an
	/// explosion and "dead", and the coroutine ends only after that soldier is hidden. The shield
	/// and dodge flags are not read in this method.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){

		// Holds the slot indices of the soldiers still active, for example {0, 2} after slot 1 was
		// hidden by an earlier fatal hit. At least one soldier must be active for the random pick
		// below to find an index.
		List<int> aliveSoldiers = new List<int>();
		for(int i =0; i < soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = standPoints[i];
				aliveSoldiers.Add(i);	
			}
		}

		//确定被打的士兵
		int num = enemy.Faction;
		// Faction values above 16 fall back to 0 before num is passed to SwapColor.Show on the
		// melee attackers. This clamp does not apply to SetTroop's own recolouring, which passes
		// troop.Faction unchanged.
		if(num > 16){
			num =0;
		}

		// The integer Random.Range excludes its upper bound, so with two active soldiers {0, 2} it
		// returns 0 or 1 and picks slot 0 or slot 2.
		int hitSoldier = aliveSoldiers[Random.Range(0,aliveSoldiers.Count)];
		Transform hitPoint = hitPoints[hitSoldier];
		// The weapon id alone picks the animation branch below. Ids 1 and 10 play an impact on the
		// spot, 6 to 9 fire a projectile, 11 to 17 bring in a melee attacker, and 19 and 20 bring
		// in a ship.
		int weaponType = enemyWeapon.id;

	
		//响应敌方武器
		switch(weaponType){
		// Instant-impact branch: the effect prefab is parented at the hit point with no travel. It
		// is handed to SelfDestroy after 0.1 seconds with a 1-second delay, and the target
		// flinches for 0.3 seconds. In this branch and the projectile branches, "move" is played
		// even when dead is true; the dead block below then replaces it with "dead".
		case 1:
		{
			GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
			spear.transform.SetParent(hitPoint,false);
			spear.transform.localScale = new Vector3(1,1,1);
			spear.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			StartCoroutine(HitEffect(hitPoint));

			// HitEffect is already running as its own coroutine, so this wait only sets when the
			// target's flinch starts and when the beam object is handed to SelfDestroy.
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(spear,1));

			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");
		}
			break;
		// Projectile branch, shared in form by ids 6 to 9: a shell flipped with x scale -1 starts
		// 10 units left of the hit point and tweens in over 0.5 seconds. After that wait it is
		// destroyed at once, and the impact effect plays in its place.
		case 6://火炮
		{
			GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint,false);
			cannon.transform.localScale = new Vector3(-1,1,1);

			// dx is where the projectile stops short of the hit point; for example -1.1 stops it
			// 1.1 units to the left. dy adds up to 0.1 units of vertical scatter, kept the same
			// over the whole flight.
			float dx = Random.Range(-1.2f,-1f);
			float dy = Random.Range(-0.1f,0.1f);
			
			// The start point uses the same dy as the end point, so the shell flies level.
			cannon.transform.localPosition = new Vector3(-10f,dy,0);
			TransformAnimationExtensions.MoveToLocal(cannon.transform,new Vector3(dx,dy,0),0.5f,EasingEquations.Linear);


			// This matches the 0.5-second tween above, so the shell is destroyed as it arrives.
			yield return new WaitForSeconds(0.5f);

			StartCoroutine(HitEffect(hitPoint));
			Destroy(cannon);

			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");

		}
			break;
		// Same flow as the projectile branch, but it stops closer, between 0.4 and 0.6 units short
		// of the hit point, and plays the prefab's own "fly" animation on the way.
		case 7://火箭
		{
			GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");

			missle.transform.SetParent(hitPoint,false);
			missle.transform.localScale = new Vector3(-1,1,1);
			
			float dx = Random.Range(-0.6f,-0.4f);
			float dy = Random.Range(-0.1f,0.1f);
			
			missle.transform.localPosition = new Vector3(-10f,dy,0);
			missle.GetComponent<Animator>().Play("fly");
			TransformAnimationExtensions.MoveToLocal(missle.transform,new Vector3(dx,dy,0),0.5f,EasingEquations.Linear);
			
			
			yield return new WaitForSeconds(0.5f);
			
			StartCoroutine(HitEffect(hitPoint));
			Destroy(missle);
			
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");
		}
		
			break;
		// Same flow and stopping range as id 6, using a different shell prefab.
		case 8://要塞炮
		{
			GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");

			fort.transform.SetParent(hitPoint,false);
			fort.transform.localScale = new Vector3(-1,1,1);
			
			float dx = Random.Range(-1.2f,-1f);
			float dy = Random.Range(-0.1f,0.1f);
			
			fort.transform.localPosition = new Vector3(-10f,dy,0);
			TransformAnimationExtensions.MoveToLocal(fort.transform,new Vector3(dx,dy,0),0.5f,EasingEquations.Linear);
			
			
			yield return new WaitForSeconds(0.5f);
			
			StartCoroutine(HitEffect(hitPoint));
			Destroy(fort);
			
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");
		}
			break;
		// Same flow and stopping range as id 6, using the railgunShell prefab.
		case 9:
		{
			GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");

			rail.transform.SetParent(hitPoint,false);
			rail.transform.localScale = new Vector3(-1,1,1);
			
			float dx = Random.Range(-1.2f,-1f);
			float dy = Random.Range(-0.1f,0.1f);
			
			rail.transform.localPosition = new Vector3(-10f,dy,0);
			TransformAnimationExtensions.MoveToLocal(rail.transform,new Vector3(dx,dy,0),0.5f,EasingEquations.Linear);
			
			
			yield return new WaitForSeconds(0.5f);
			
			StartCoroutine(HitEffect(hitPoint));
			Destroy(rail);
			
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");
		}
			break;
		// Same flow as id 1, with the wave prefab and wave sound.
		case 10://波纹者
		{
			GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
			wave.transform.SetParent(hitPoint,false);
			wave.transform.localScale = new Vector3(1,1,1);
			wave.GetComponent<Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine(HitEffect(hitPoint));
			
			
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(wave,1));
			
			
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnims[hitSoldier].Play("move");	
		}
			break;
		// Melee branch, shared in form by ids 11 to 17. It loads a close-combat soldier prefab
		// named after enemy.unit.Mold, so a Mold value with no matching prefab gives Instantiate
		// nothing to build. The attacker charges from 7 units left, attacks, waits while the
		// target flinches, then turns and runs back to where it started.
		case 11://光剑
		{
			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			soldier.transform.localScale = new Vector3(-1,1,1);
			// Tints the attacker with the clamped faction num computed above.
			soldier.GetComponent<SwapColor>().Show(num);

			// The stop distance differs by weapon to suit its reach. For this blade, a roll of
			// -0.4 halts the attacker 0.4 units left of the hit point.
			float dx = Random.Range(-0.5f,-0.3f);
			float dy = 0;

			// z -0.01 sets the attacker's depth slightly apart from the hit point it is parented
			// to.
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.7f,EasingEquations.Linear);

			// Matches the 0.7-second approach tween. The 0.4-second wait after the attack sound
			// lines up the hit effect with the swing.
			yield return new WaitForSeconds(0.7f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));

			
			commonAnims[hitSoldier].Play("hit");
			yield return  new WaitForSeconds(0.3f);
			// On a fatal hit the target stays on its "hit" frame here, so the dead block below can
			// switch it straight to "dead".
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}

			yield return new WaitForSeconds(0.1f);

			// An x scale of 1 undoes the -1 flip set on spawn, turning the attacker around for its
			// exit.
			soldier.transform.localScale = new Vector3(1,1,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.7f,EasingEquations.Linear);

			// The delay equals the 0.7-second return tween, so the attacker is removed as it
			// reaches its starting point. EnemyHit does not wait for this.
			StartCoroutine(FightController.SelfDestroy(soldier,0.7f));
		}
			break;
		// Same melee flow as id 11, with a shorter wind-up of 0.3 seconds and a longer flinch of
		// 0.4 seconds.
		case 12://斧头
		{

			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			
			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			soldier.transform.localScale = new Vector3(-1,1,1);
			soldier.GetComponent<SwapColor>().Show(num);
			
			float dx = Random.Range(-0.6f,-0.45f);
			float dy = 0;
			
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			yield return new WaitForSeconds(0.7f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");

			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			

			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}

			yield return new WaitForSeconds(0.1f);

			soldier.transform.localScale = new Vector3(1,1,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(soldier,0.7f));
		}
			break;
		// Same melee flow as id 11, stopping 0.5 to 0.7 units short, with a 0.4-second flinch.
		case 13://枪
		{
			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			
			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			soldier.transform.localScale = new Vector3(-1,1,1);
			soldier.GetComponent<SwapColor>().Show(num);
			
			float dx = Random.Range(-0.7f,-0.5f);
			float dy = 0;
			
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			yield return new WaitForSeconds(0.7f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");

			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));

			
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}

			yield return new WaitForSeconds(0.1f);
			
			soldier.transform.localScale = new Vector3(1,1,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(soldier,0.7f));
		}
			break;
		// Same melee flow as id 12, stopping 0.5 to 0.65 units short.
		case 14://匕首
		{
			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			
			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			soldier.transform.localScale = new Vector3(-1,1,1);
			soldier.GetComponent<SwapColor>().Show(num);
			
			float dx = Random.Range(-0.65f,-0.5f);
			float dy = 0;
			
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			yield return new WaitForSeconds(0.7f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");

			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));


			commonAnims[hitSoldier].Play("hit");

			yield return new WaitForSeconds(0.4f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}

			yield return new WaitForSeconds(0.1f);
			
			soldier.transform.localScale = new Vector3(1,1,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(soldier,0.7f));
		}
			break;
		// Same melee flow as id 12, stopping farther back, 1 to 1.3 units short, which suits a
		// long weapon.
		case 15://戟
		{
			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			
			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			soldier.transform.localScale = new Vector3(-1,1,1);
			soldier.GetComponent<SwapColor>().Show(num);
			
			float dx = Random.Range(-1.3f,-1f);
			float dy = 0;
			
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			yield return new WaitForSeconds(0.7f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");

			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));


			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			
			soldier.transform.localScale = new Vector3(1,1,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(soldier,0.7f));
		}
			break;
		// Same melee flow as id 12, stopping 0.6 to 0.8 units short.
		case 16://剑
		{
			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			
			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			soldier.transform.localScale = new Vector3(-1,1,1);
			soldier.GetComponent<SwapColor>().Show(num);
			
			float dx = Random.Range(-0.8f,-0.6f);
			float dy = 0;
			
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			yield return new WaitForSeconds(0.7f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");

			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));

			
			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}
			yield return new WaitForSeconds(0.1f);
			
			soldier.transform.localScale = new Vector3(1,1,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.7f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(soldier,0.7f));
		}
			break;
		// Heavy melee variant: the attacker is drawn at 1.5 times the usual size, sits 0.2 units
		// lower, and its approach, wait and return each take 0.8 seconds instead of 0.7.
		case 17://重剑
		{
			string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			
			GameObject soldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
			soldier.transform.SetParent(hitPoint,false);
			// Both scale axes grow to 1.5, and x stays negative so the attacker faces the target;
			// the exit flips x back to positive 1.5.
			soldier.transform.localScale = new Vector3(-1.5f,1.5f,1);
			soldier.GetComponent<SwapColor>().Show(num);
			
			// A larger body needs more room, so it stops 1.3 to 1.5 units short of the hit point.
			float dx = Random.Range(-1.5f,-1.3f);
			float dy = -0.2f;
			
			soldier.transform.localPosition = new Vector3(-7,dy,-0.01f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(dx,dy,-0.01f),0.8f,EasingEquations.Linear);
			
			yield return new WaitForSeconds(0.8f);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");

			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));


			commonAnims[hitSoldier].Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}

			yield return new WaitForSeconds(0.1f);
			
			soldier.transform.localScale = new Vector3(1.5f,1.5f,1);
			soldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");

			TransformAnimationExtensions.MoveToLocal(soldier.transform,new Vector3(-7,dy,-0.01f),0.8f,EasingEquations.Linear);
			
			StartCoroutine(FightController.SelfDestroy(soldier,0.8f));
		}
			break;
			
		// Ship branch: an enemy battle unit prefab, named after enemy.unit.Mold, is flipped,
		// doubled in size and configured through its own SetTroop. It flies in from 20 units left
		// over 0.8 seconds, rams, plays the big hit effect, and then backs off to 12 units left
		// over 0.6 seconds before removal.
		case 19://冲撞舰
		{
			//船的prefab路径
			string shipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			
			GameObject ship = Instantiate(Resources.Load(shipPath)) as GameObject;
			ship.transform.SetParent(hitPoint,false);
			ship.transform.localScale = new Vector3(-2,2,1);
			// Lets the spawned ship set itself up from the enemy troop, through the same interface
			// this class implements, before it is shown.
			ship.GetComponent<IFightUnit>().SetTroop(enemy);

			float dx = Random.Range(-1.6f,-1.4f);
			float dy = 0.25f;
			// The start point at -20 is farther out than the melee spawns at -7, so the larger
			// ship begins off to the side.
			ship.transform.localPosition = new Vector3(-20f,dy,-0.01f);
			
			ship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// The ship prefab must have its first child with a "lastFire" child and a "weapon1"
			// child; Find or GetChild cannot locate them otherwise. Every Animator under lastFire
			// switches to its large exhaust state while the ship moves.
			Animator[] bigFires = ship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			
			foreach(Animator bf in bigFires){
				bf.Play("lastFireBig");
			}

			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(ship.transform,new Vector3(dx,dy,-0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);

			// The ram effect is parented under the first child of weapon1, so it follows the
			// ship's weapon position rather than the target.
			GameObject ramEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
			Transform parent = ship.transform.GetChild(0).Find("weapon1").GetChild(0);
			ramEffect.transform.SetParent(parent,false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");


			yield return new WaitForSeconds(0.1f);
			StartCoroutine(HitEffectBig(hitPoint));

			commonAnims[hitSoldier].Play("hit");
			yield return  new WaitForSeconds(0.3f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}

			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship backs off to -12 rather than -20, and SelfDestroy's 0.6-second delay
			// matches this tween, so the ship is removed where it stops.
			TransformAnimationExtensions.MoveToLocal(ship.transform,new Vector3(-12f,dy,-0.01f),0.6f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ship,0.6f));
			
		}
			break;
			
		// Same flow as the ramming ship, stopping 1.8 to 2.2 units short. It uses a drill effect
		// and waits 0.2 seconds instead of 0.1 before the big hit effect.
		case 20://钻地舰
		{
			//船的prefab路径
			string shipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			
			GameObject ship = Instantiate(Resources.Load(shipPath)) as GameObject;
			ship.transform.SetParent(hitPoint,false);
			ship.transform.localScale = new Vector3(-2,2,1);
			ship.GetComponent<IFightUnit>().SetTroop(enemy);
			
			float dx = Random.Range(-2.2f,-1.8f);
			float dy = 0.25f;
			ship.transform.localPosition = new Vector3(-20f,dy,-0.01f);
			
			ship.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] bigFires = ship.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			
			foreach(Animator bf in bigFires){
				bf.Play("lastFireBig");
			}
			
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(ship.transform,new Vector3(dx,dy,-0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			
			GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
			Transform parent = ship.transform.GetChild(0).Find("weapon1").GetChild(0);
			drillEffect.transform.SetParent(parent,false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			
			
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(HitEffectBig(hitPoint));
			
			commonAnims[hitSoldier].Play("hit");
			yield return  new WaitForSeconds(0.3f);
			if(!dead){
				commonAnims[hitSoldier].Play("move");
			}
			
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(ship.transform,new Vector3(-12f,dy,-0.01f),0.6f,EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ship,0.6f));
			
		}
			break;
		}
		
		//判断是否死翘翘
		if(dead){

			// Runs after any weapon branch, or at once when no case matched the id. The explosion
			// is parented to the same hit point as the weapon effect.
			GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint,false);
			blust.transform.localScale = new Vector3(1.5f,1.5f,1);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

			commonAnims[hitSoldier].Play("dead");
			// Yields on the hide coroutine, so EnemyHit ends only once the soldier has been
			// deactivated, 1.5 seconds after "dead" starts.
			yield return StartCoroutine(ActiveFalse(hitSoldier));
		}
	}

	//让士兵消失
	IEnumerator ActiveFalse(int num){
		// Leaves 1.5 seconds for the "dead" animation before the soldier disappears. After that,
		// every activeSelf check in this class skips this slot.
		yield return new WaitForSeconds(1.5f);
		soldiers[num].SetActive(false);
	}

	/// <summary>
	/// Stores the troop and decides how many soldiers to show from currentPower / MaxPower. Above
	/// 0.667 shows 3, above 0.334 shows 2, and anything else shows 1. With MaxPower 300, a power of
	/// 250 shows 3, 150 shows 2, and 100 or 0 shows 1.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;

		// All three are switched on first, so a squad reused after fatal hits or a lower power
		// starts from a full set before it is trimmed.
		soldiers[0].SetActive(true);
		soldiers[1].SetActive(true);
		soldiers[2].SetActive(true);

		// The comparisons are strict, so a power of exactly 200 out of 300 is not above 200.1 and
		// gives 2 soldiers. Slot 0 is the only slot never hidden in this method.
		if(t.currentPower > t.MaxPower * 0.667){
			soldierCount = 3;
			
		}else if(t.currentPower > t.MaxPower * 0.334){
			soldierCount = 2;
			soldiers[2].SetActive(false);
		}else{
			soldierCount = 1;
			soldiers[1].SetActive(false);
			soldiers[2].SetActive(false);
		}
	    
		// All three bodies are recoloured, including hidden ones.
		for(int i =0; i < 3;i++){
			bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
		}
	}

	//返还兵力
	public int SoldierNum(){

		// Uses the same thresholds as SetTroop, but reads the stored troop's current power each
		// time it is called. It does not count soldiers hidden by EnemyHit, and troop is null
		// until SetTroop has run.
		if(troop.currentPower > troop.MaxPower * 0.667){
			return 3;
			
		}
		
		if(troop.currentPower > troop.MaxPower * 0.334){
			return 2;
		}

		return 1;
	}

	
	//被打
	IEnumerator HitEffect(Transform hitPoint){
		// Small impact at the hit point, shared by every weapon branch except the ships. Callers
		// start it as a separate coroutine, so their own timing goes on while it plays.
		GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");

		blust.transform.SetParent(hitPoint,false);
		blust.transform.localScale = new Vector3(1.5f,1.5f,1);
		
		// Jitters the impact by up to 0.1 units on each axis, so repeated hits do not land on the
		// same spot.
		float randomX = Random.Range(-0.1f,0.1f);
		float randomY = Random.Range(-0.1f,0.1f);
		
		blust.transform.localPosition = new Vector3(randomX,randomY,0);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		
		// Yields on SelfDestroy with a 0.8-second delay, so this coroutine lasts as long as the
		// effect exists.
		yield return StartCoroutine(FightController.SelfDestroy(blust,0.8f));
	}
	
	/// <summary>
	/// Larger version of HitEffect used by the ship branches. It uses the same explosion prefab,
	/// sound and "blust" state as the dead block, and the same jitter.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

		blust.transform.SetParent(hitPoint,false);
		blust.transform.localScale = new Vector3(1.5f,1.5f,1);
		
		float randomX = Random.Range(-0.1f,0.1f);
		float randomY = Random.Range(-0.1f,0.1f);
		
		blust.transform.localPosition = new Vector3(randomX,randomY,0);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		
		// The delay is 0.7 seconds here, against 0.8 for the small effect.
		yield return StartCoroutine(FightController.SelfDestroy(blust,0.7f));
	}

}
