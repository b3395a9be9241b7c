/*
 * Drives the on-screen battle animation for one unit, which always reports a soldier count of one.
 * SetTroop stores the troop and colours the body. Move, Stand and Attack then show either the
 * diving or the normal look, based on the troop's effect list. EnemyHit plays an incoming attack
 * chosen by the enemy weapon's id, using effects parented to a random hit point, and on death
 * starts overlapping explosion coroutines and deactivates the unit 1.5 seconds later. Every effect
 * is loaded from Resources by path and either destroyed directly or handed to
 * FightController.SelfDestroy with a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FightUnit42 : MonoBehaviour,IFightUnit {
	/// <summary>
	/// Local position Move starts from before sliding in, 5 units along x from standPoint.
	/// </summary>
	Vector3 beginPoint = new Vector3(5, 0, 0);
	/// <summary>
	/// Resting local position that Move ends at and Stand snaps to.
	/// </summary>
	Vector3 standPoint = new Vector3(0, 0, 0);
	/// <summary>
	/// Each entry gets one launch effect in Attack, in array order, so the array length sets how
	/// long Attack takes.
	/// </summary>
	public Transform[] weaponPoints;
	/// <summary>
	/// Anchor transforms for incoming effects; EnemyHit, DeadEffect and DeadBlust index this with
	/// Random.Range(0, Length), which needs at least one entry.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Damage animators kept disabled from Awake until the dead branch of EnemyHit enables them and
	/// plays "hurt".
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Animators whose GameObjects are hidden while diving and shown otherwise; EnemyHit restarts
	/// them with "lastFire" and disables them on death.
	/// </summary>
	public Animator[] lastFire;
	public Animator commonAnim;
	/// <summary>
	/// Set only by SetTroop; Move, Stand and Attack read it without a null check, so SetTroop must
	/// run first.
	/// </summary>
	Troop troop;
	public SpriteRenderer body;
	/// <summary>
	/// Object shown only in the diving look; the same toggle, commonAnim clip and lastFire
	/// visibility are repeated in Move, Stand and Attack.
	/// </summary>
	public GameObject dive;
	/// <summary>
	/// Disabling the breakPart animators here keeps them from running their default state before
	/// the unit dies.
	/// </summary>
	void Awake(){
		for(int i = 0;i<breakPart.Length;i++){
			breakPart [i].enabled = false;
		}
		commonAnim.enabled = true;
	}
	public IEnumerator Move(){

		// The diving look sets three things together: dive on, the "diving" clip, and all lastFire
		// objects hidden; the else branch reverses all three.
		if(this.troop.EffectListContain(TroopEffect.DIVING)){				//干扰
			dive.SetActive(true);
			commonAnim.Play("diving");
			for(int i=0;i<lastFire.Length;i++){
				lastFire [i].gameObject.SetActive (false);
			}
		}else{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for(int i=0;i<lastFire.Length;i++){
				lastFire [i].gameObject.SetActive (true);
			}
		}
		// Snapping to beginPoint first means every Move slides in from the same spot, no matter
		// where the unit was left.
		transform.localPosition = beginPoint;
		// The one-second linear slide matches the one-second wait below, so the coroutine ends as
		// the unit arrives.
		transform.MoveToLocal (standPoint, 1.0f, EasingEquations.Linear);
		yield return new WaitForSeconds (1.0f);
	}
	public IEnumerator Stand(){
		if(this.troop.EffectListContain(TroopEffect.DIVING)){
			dive.SetActive(true);
			commonAnim.Play("diving");
			for(int i=0;i<lastFire.Length;i++){
				lastFire [i].gameObject.SetActive (false);
			}
		}else{
			dive.SetActive(false);
			commonAnim.Play("normal");
			for(int i=0;i<lastFire.Length;i++){
				lastFire [i].gameObject.SetActive (true);
			}
		}
		// No tween here, unlike Move: the unit appears at standPoint at once and the coroutine
		// finishes after one frame.
		transform.localPosition = standPoint;

		yield return 0;
	}
	public IEnumerator Attack(int weaponOrder){
		// This checks the effect list with the literal 15, while Move and Stand use
		// TroopEffect.DIVING, but both branches set the same state as theirs.
		if (this.troop.EffectListContain (15)) {
			dive.SetActive (true);
			commonAnim.Play ("diving");
			for (int i = 0; i < lastFire.Length; i++) {
				lastFire [i].gameObject.SetActive (false);
			}
		} else {
			dive.SetActive (false);
			commonAnim.Play ("normal");
			for (int j = 0; j < lastFire.Length; j++) {
				lastFire [j].gameObject.SetActive (true);
			}
		}
		// Launches are staggered 0.5 seconds apart and followed by a one-second hold, so the total
		// is 0.5 × n + 1 seconds; with 4 weapon points, Attack takes 3 seconds.
		for (int i = 0; i < weaponPoints.Length; i++) {
			GameObject go1 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleLaunch"));
			go1.transform.SetParent (weaponPoints [i], false);
			go1.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go1.GetComponent<Animator> ().Play ("launch");
			SoundController.Instance.PlaySound ("Effect/Fight/missileLaunch");
			// SelfDestroy is started on this component rather than waited on, so the launch effect
			// is removed one second later while the loop moves on.
			StartCoroutine(FightController.SelfDestroy (go1, 1f));

			yield return new WaitForSeconds (0.5f);
		}
		yield return new WaitForSeconds (1.0f);
	}
	public IEnumerator EnemyHit ( Troop enemy , UnitWeapon enemyWeapon , bool dead,bool shield , bool dodge){
		// Being hit always switches to the normal look and replays lastFire, whatever the troop's
		// diving state.
		dive.SetActive (false);
		commonAnim.Play ("normal");
		for (int j = 0; j < lastFire.Length; j++) {
			lastFire [j].gameObject.SetActive (true);
			lastFire [j].Play ("lastFire");
		}


		int enemyF = enemy.Faction;
		// Faction values above 16 fall back to 0 before being used for soldier colours; for
		// example faction 20 is shown with colour 0, while 16 is kept.
		if (enemyF > 16) {
			enemyF = 0;
		}
		Transform hitPoint;
		// One hit point is picked per call and shared by the impact, the soldiers and the death
		// explosion below; Random.Range with ints excludes the upper bound, so every index is
		// valid.
		hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
		// Weapon ids with no case here, such as 2 to 5 or 18, play no impact and go straight to
		// the dead check.
		switch (enemyWeapon.id) {
		case 1://桔梗
			// Beam-style hit: the effect is placed right on the hit point instead of flying in,
			// then removed by SelfDestroy after one second.
			GameObject go = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
			go.transform.SetParent (hitPoint, false);
			go.transform.localScale = new Vector3 (1f, 0.5f, 1);
			go.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound ("Effect/Fight/spear");

			// HitEffect runs on its own, so the 0.1-second wait below is the only delay before the
			// hit flinch.
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);

			StartCoroutine(FightController.SelfDestroy (go, 1f));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");

			break;

		case 6://大炮
			// Shell-style hit: the projectile starts 10 units to the left of the hit point, is
			// mirrored by the negative x scale, and travels 0.5 seconds to a random x between -0.7
			// and -0.5 near the hit point.
			GameObject go5 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			go5.transform.SetParent (hitPoint, false);
			go5.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			float f5 = Random.Range(-0.7f,-0.5f);
			float h5 = Random.Range(-0.1f,0.1f);
			go5.transform.localPosition = new Vector3(-10, h5, 0);
			go5.transform.MoveToLocal(new Vector3 (f5, h5, 0), 0.5f, EasingEquations.Linear);
			// The wait matches the tween length, so the shell is destroyed directly on arrival
			// rather than through SelfDestroy.
			yield return new WaitForSeconds(0.5f);

			StartCoroutine (HitEffect (hitPoint));
			Destroy(go5);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 7://导弹
			// Same flight as the cannon shell, but it plays the "fly" clip and lands closer,
			// between -0.2 and 0 on x.
			GameObject go7 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			go7.transform.SetParent (hitPoint, false);
			go7.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			float f7 = Random.Range(-0.2f,0.0f);
			float h7 = Random.Range(-0.1f,0.1f);
			go7.transform.localPosition = new Vector3(-10, h7, 0);
			go7.GetComponent<Animator> ().Play ("fly");
			go7.transform.MoveToLocal(new Vector3 (f7, h7, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);

			StartCoroutine (HitEffect (hitPoint));
			Destroy(go7);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 8://要塞炮
			// Flight and timing are the same as the cannon shell; only the prefab differs.
			GameObject go8 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			go8.transform.SetParent (hitPoint, false);
			go8.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			float f8 = Random.Range(-0.7f,-0.5f);
			float h8 = Random.Range(-0.1f,0.1f);
			go8.transform.localPosition = new Vector3(-10, h8, 0);
			go8.transform.MoveToLocal(new Vector3 (f8, h8, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);

			StartCoroutine (HitEffect (hitPoint));
			Destroy(go8);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 9://轨道炮
			// Flight and timing are the same as the cannon shell; only the prefab differs.
			GameObject go9 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			go9.transform.SetParent (hitPoint, false);
			go9.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			float f9 = Random.Range(-0.7f,-0.5f);
			float h9 = Random.Range(-0.1f,0.1f);
			go9.transform.localPosition = new Vector3(-10, h9, 0);
			go9.transform.MoveToLocal(new Vector3 (f9, h9, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);

			StartCoroutine (HitEffect (hitPoint));
			Destroy(go9);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 10://波
			// Handled like the beam hit, but the effect is scaled to full width on x and uses the
			// wave sound.
			GameObject go10 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
			go10.transform.SetParent (hitPoint, false);
			go10.transform.localScale = new Vector3 (1, 0.5f, 1);
			go10.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound ("Effect/Fight/wave");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);

			StartCoroutine(FightController.SelfDestroy (go10, 1f));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 11://小士兵
			// The soldier prefab is chosen by the enemy unit's Mold, so each Mold needs a matching
			// prefab under CloseSoldiers.
			string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go11 = (GameObject)GameObject.Instantiate (Resources.Load (path7));
			go11.transform.SetParent (hitPoint, false);
			go11.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			// Soldiers are recoloured with the clamped faction enemyF, not the raw enemy.Faction.
			go11.GetComponent<SwapColor> ().Show (enemyF);
			float f11 = Random.Range (-0.3F, -0.2f);
			float h11 = 0;
			// Soldiers enter from x = -7; their z of -0.01 is kept the same for the run in, the
			// stop and the run out.
			go11.transform.localPosition = new Vector3(-7, h11, -0.01f);
			// The animator sits on the prefab's first child, so the prefab root must keep that
			// child first.
			go11.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go11.transform.MoveToLocal (new Vector3 (f11, h11, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go11.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");

			// Timing for this soldier is 0.8 seconds running, 0.4 seconds until the strike lands,
			// a 0.3-second flinch and 0.1 seconds more, so about 1.6 seconds pass before it turns
			// back.
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// On a lethal hit the flinch is not reset to normal, because the dead branch after the
			// switch plays "dead" next.
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			// Flipping x scale to positive turns the soldier around for the run back.
			go11.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go11.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go11.transform.MoveToLocal (new Vector3 (-7, h11, -0.01f), 0.8f, EasingEquations.Linear);
			// The 0.8-second retreat and destroy are not waited on, so EnemyHit can finish and
			// start the death sequence while the soldier is still leaving.
			StartCoroutine (FightController.SelfDestroy (go11, 0.8f));
			break;
		case 12://中士兵
			string path8 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go12 = (GameObject)GameObject.Instantiate (Resources.Load (path8));
			go12.transform.SetParent (hitPoint, false);
			// Same steps as case 11, with a 0.3-second strike delay and a 0.4-second flinch
			// instead of 0.4 and 0.3.
			go12.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			go12.GetComponent<SwapColor> ().Show (enemyF);
			float f12 = Random.Range (-0.3F, -0.2f);
			float h12 = 0.0f;
			go12.transform.localPosition = new Vector3(-7, h12, -0.01f);
			go12.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go12.transform.MoveToLocal (new Vector3 (f12, h12, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go12.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");

			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			go12.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go12.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go12.transform.MoveToLocal (new Vector3 (-7, h12, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go12, 0.8f));
			break;
		case 13://大士兵
			string path9 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go13 = (GameObject)GameObject.Instantiate (Resources.Load (path9));
			go13.transform.SetParent (hitPoint, false);
			// Same steps as case 11, but the stopping point is chosen from a wider range, -0.4 to
			// -0.2.
			go13.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			go13.GetComponent<SwapColor> ().Show (enemyF);
			float f13 = Random.Range (-0.4F, -0.2f);
			float h13 = 0.0f;
			go13.transform.localPosition = new Vector3(-7, h13, -0.01f);
			go13.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go13.transform.MoveToLocal (new Vector3 (f13, h13, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go13.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");

			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			go13.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go13.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go13.transform.MoveToLocal (new Vector3 (-7, h13, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go13, 0.8f));
			break;
		case 14://矛手
			string path10 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go14 = (GameObject)GameObject.Instantiate (Resources.Load (path10));
			go14.transform.SetParent (hitPoint, false);
			// Same steps as case 11, stopping between -0.35 and -0.2.
			go14.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			go14.GetComponent<SwapColor> ().Show (enemyF);
			float f14 = Random.Range (-0.35F, -0.2f);
			float h14 = 0.0f;
			go14.transform.localPosition = new Vector3(-7, h14, -0.01f);
			go14.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go14.transform.MoveToLocal (new Vector3 (f14, h14, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go14.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");

			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			go14.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go14.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go14.transform.MoveToLocal (new Vector3 (-7, h14, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go14, 0.8f));
			break;
		case 15://弓手
			string path11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go15 = (GameObject)GameObject.Instantiate (Resources.Load (path11));
			go15.transform.SetParent (hitPoint, false);
			// Same steps as case 12, but this soldier stops farther from the hit point, between
			// -0.75 and -0.6.
			go15.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			go15.GetComponent<SwapColor> ().Show (enemyF);
			float f15 = Random.Range (-0.75F, -0.6f);
			float h15 = 0.0f;
			go15.transform.localPosition = new Vector3(-7, h15, -0.01f);
			go15.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go15.transform.MoveToLocal (new Vector3 (f15, h15, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go15.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");

			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			go15.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go15.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go15.transform.MoveToLocal (new Vector3 (-7, h15, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go15, 0.8f));
			break;
		case 16://枪兵
			string path12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go16 = (GameObject)GameObject.Instantiate (Resources.Load (path12));
			go16.transform.SetParent (hitPoint, false);
			// Same steps as case 12, stopping between -0.45 and -0.25.
			go16.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
			go16.GetComponent<SwapColor> ().Show (enemyF);
			float f16 = Random.Range (-0.45F, -0.25f);
			float h16 = 0.0f;
			go16.transform.localPosition = new Vector3(-7, h16, -0.01f);
			go16.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go16.transform.MoveToLocal (new Vector3 (f16, h16, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go16.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");

			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			go16.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
			go16.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go16.transform.MoveToLocal (new Vector3 (-7, h16, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go16, 0.8f));
			break;
		case 17://枪骑兵
			string path13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject go17 = (GameObject)GameObject.Instantiate (Resources.Load (path13));
			go17.transform.SetParent (hitPoint, false);
			// The larger 0.75 scale and lower height of -0.1 are used for the whole approach, and
			// the flip back keeps the 0.75 size.
			go17.transform.localScale = new Vector3 (-0.75f, 0.75f, 1);
			go17.GetComponent<SwapColor> ().Show (enemyF);
			float f17 = Random.Range (-0.6F, -0.5f);
			float h17 = -0.1f;
			go17.transform.localPosition = new Vector3(-7, h17, -0.01f);
			go17.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go17.transform.MoveToLocal (new Vector3 (f17, h17, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			go17.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");

			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			go17.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
			go17.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go17.transform.MoveToLocal (new Vector3 (-7, h17, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go17, 0.8f));
			break;
		case 19://小战舰
			// Ship-type attackers reuse a full fight-unit prefab chosen by Mold, and SetTroop
			// passes it the enemy troop.
			string path19 = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject go18 = (GameObject)GameObject.Instantiate (Resources.Load (path19));
			go18.transform.SetParent (hitPoint, false);
			// The scale of -1 mirrors the whole ship so that it faces the unit it is attacking.
			go18.transform.localScale = new Vector3 (-1f, 1f, 1);
			go18.GetComponent<IFightUnit> ().SetTroop (enemy);
			float f18 = Random.Range (-1f, -0.8f);
			float h18 = 0.16f;
			go18.transform.localPosition = new Vector3(-10, h18, -0.01f);
			go18.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			// This needs the ship prefab's first child to contain a "lastFire" object and a
			// "weapon1" object that has a child; if either is missing, Find returns null and the
			// call throws.
			foreach (Animator a in go18.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ()) {
				a.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go18.transform.MoveToLocal(new Vector3 (f18, h18, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject ram = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			// The ram effect is parented under the attacking ship, so it is destroyed together
			// with the ship.
			ram.transform.SetParent (go18.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.1f);
			// Ship hits use the larger blast instead of HitEffect.
			StartCoroutine (HitEffectBig (hitPoint));

			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			// The ship leaves to x = -6 over 0.6 seconds and is destroyed when SelfDestroy's delay
			// ends.
			go18.transform.MoveToLocal (new Vector3 (-6, h18, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go18, 0.6f));
			break;
		case 20://小核潜艇
			string path20 = "Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject go19 = (GameObject)GameObject.Instantiate (Resources.Load (path20));
			go19.transform.SetParent (hitPoint, false);
			go19.transform.localScale = new Vector3 (-1f, 1f, 1);
			go19.GetComponent<IFightUnit> ().SetTroop (enemy);
			// Same steps as case 19, but the submarine stops farther out, between -1.2 and -1.0,
			// uses a drill effect, and waits 0.2 seconds before the blast.
			float f19 = Random.Range (-1.2f, -1.0f);
			float h19 = 0.16f;
			go19.transform.localPosition = new Vector3(-10, h19, -0.01f);
			go19.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			foreach (Animator a in go19.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ()) {
				a.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go19.transform.MoveToLocal(new Vector3 (f19, h19, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject drill = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drill.transform.SetParent (go19.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));

			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead)
				commonAnim.Play ("normal");
			yield return new WaitForSeconds (0.1f);

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			go19.transform.MoveToLocal (new Vector3 (-6, h19, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (go19, 0.6f));
			break;

		}
		if (dead) {
			// The large blast uses the same hit point as the killing hit.
			GameObject blu = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			blu.transform.SetParent (hitPoint, false);
			blu.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
			blu.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			commonAnim.Play ("dead");
			// This is the first time the breakPart animators run, because Awake disabled them.
			for(int i = 0;i<breakPart.Length;i++){
				breakPart [i].enabled = true;
				breakPart [i].Play ("hurt");
			}
			// DeadEffect ends after about 1.25 seconds and DeadBlust after about 1.2 seconds, both
			// before ActiveFalse deactivates the object at 1.5 seconds. Deactivation stops every
			// coroutine still running on this component.
			StartCoroutine (DeadEffect ());
			StartCoroutine (DeadBlust ());
			for(int i = 0;i<lastFire.Length;i++){
				lastFire [i].enabled = false;
			}
			StartCoroutine (ActiveFalse ());
		}
	}
	/// <summary>
	/// Runs on its own; EnemyHit returns right after starting it, so the caller is not kept waiting
	/// through the death sequence.
	/// </summary>
	IEnumerator ActiveFalse(){
		yield return new WaitForSeconds (1.5f);
		gameObject.SetActive (false);
	}
	public void SetTroop(Troop t){
		troop = t;
		// Colours the body with the troop's own faction, unlike the clamped value EnemyHit uses
		// for enemy soldiers.
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}
	public int SoldierNum(){
		return 1;
	}


	/// <summary>
	/// Small impact used by melee and beam hits: it is jittered up to 0.1 on each axis around the
	/// hit point and removed after 0.7 seconds.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint){
		GameObject go = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
		go.transform.SetParent (hitPoint, false);
		go.transform.localScale = new Vector3 (0.75f, 0.75f, 1);

		float f = Random.Range (-0.1f, 0.1f);
		float h = Random.Range (-0.1f, 0.1f);
		go.transform.localPosition = new Vector3 (f, h, 0);

		go.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
		// Waiting on SelfDestroy makes this coroutine last about as long as the effect exists.
		yield return StartCoroutine (FightController.SelfDestroy (go, 0.7f));
	}
	/// <summary>
	/// Same as HitEffect but with the blustS prefab, its "blust" clip and the big blast sound; it
	/// is used by ship attacks.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject go = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
		go.transform.SetParent (hitPoint, false);
		go.transform.localScale = new Vector3 (0.75f, 0.75f, 1);

		float f = Random.Range (-0.1f, 0.1f);
		float h = Random.Range (-0.1f, 0.1f);
		go.transform.localPosition = new Vector3 (f, h, 0);

		go.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine (FightController.SelfDestroy (go, 0.7f));
	}
	/// <summary>
	/// Five small hits, 0.25 seconds apart and at random hit points, give about 1.25 seconds of
	/// explosions after death.
	/// </summary>
	IEnumerator DeadEffect(){
		for(int i = 0;i<5;i++){ 
			yield return new WaitForSeconds (0.25f);
			Transform hitPoint;
			hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
			StartCoroutine(HitEffect(hitPoint));
		}
	}
	/// <summary>
	/// Three large blasts 0.4 seconds apart, overlapping with DeadEffect. It repeats HitEffectBig's
	/// steps inline instead of waiting on SelfDestroy, so each iteration goes straight to its next
	/// wait.
	/// </summary>
	IEnumerator DeadBlust(){
		for(int i = 0 ; i < 3 ; i ++){
			yield return new WaitForSeconds (0.4f);
			Transform hitPoint;
			hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];

			GameObject go = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			go.transform.SetParent (hitPoint, false);
			go.transform.localScale = new Vector3 (0.75f, 0.75f, 1);

			float f = Random.Range (-0.1f, 0.1f);
			float h = Random.Range (-0.1f, 0.1f);
			go.transform.localPosition = new Vector3 (f, h, 0);

			go.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			StartCoroutine (FightController.SelfDestroy (go, 0.7f));
		
		}
	
	}
}
