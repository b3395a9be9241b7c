/*
 * Plays the battle animations for one unit: it enters, idles, fires, takes hits and dies. Awake
 * puts the animators in their idle state. The public coroutines each restart the engine-fire loop
 * and then drive transforms, prefab effects and sounds on timed waits. EnemyHit picks an attack
 * animation by the attacker's weapon id and, on a kill, runs the death sequence. Shared helpers
 * spawn the hit and explosion effects, and the last step deactivates the whole GameObject after a
 * fixed delay.
 */
using UnityEngine;
using System.Collections;

public class FightUnit89 : MonoBehaviour,IFightUnit {
	/// <summary>
	/// Mount points for outgoing fire. Attack launches one shot from each entry, in array order.
	/// </summary>
	public Transform[] weaponPoints;
	/// <summary>
	/// Impact points. EnemyHit and both death coroutines pick one at random with the int
	/// Random.Range, whose upper bound is exclusive, so the index stays in range. The array must
	/// not be empty: Random.Range(0, 0) returns 0, and hitPoints[0] would then throw.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Impact points used in place of hitPoints when EnemyHit is told the hit was shielded. The
	/// same non-empty rule applies whenever shield is true.
	/// </summary>
	public Transform[] fieldPoints;
	/// <summary>
	/// Damage animators. They stay disabled from Awake until the death branch of EnemyHit enables
	/// them and plays "hurt".
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Engine-fire animators. Every public coroutine replays "lastFire" on them, and they are
	/// disabled only on death.
	/// </summary>
	public Animator[] lastFire;
	/// <summary>
	/// Hull animator. It switches between the "normal", "hit" and "dead" states.
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Set only by SetTroop. Only SetTroop reads it, to colour the body.
	/// </summary>
	private Troop troop;
	public SpriteRenderer body;
	/// <summary>
	/// Sets the starting animator state before any coroutine runs, so the damage parts stay still
	/// until death while the engine fire and hull idle play.
	/// </summary>
	private void Awake(){
		for (int i = 0; i < breakPart.Length; i++) {
			breakPart [i].enabled = false;
		}
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].enabled = true;
		}
		commonAnim.enabled = true;
		commonAnim.Play ("normal");
	}

	/// <summary>
	/// Local start and end of the entry slide: five units along +x, then the parent origin.
	/// </summary>
	private Vector3 beginPoint=new Vector3(5f,0f,0f);
	private Vector3 standPoint=new Vector3(0f,0f,0f);
	/// <summary>
	/// Entry coroutine. It snaps the unit to beginPoint and tweens it to standPoint over 1.0 s. The
	/// matching 1.0 s wait keeps a caller that yields on this coroutine blocked until the slide has
	/// finished.
	/// </summary>
	public IEnumerator Move(){
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		transform.localPosition = beginPoint;
		transform.MoveToLocal (standPoint, 1.0f, EasingEquations.Linear);
		yield return new WaitForSeconds (1.0f);
	}

	/// <summary>
	/// Places the unit at standPoint at once, with no tween, for callers that skip the entry slide.
	/// </summary>
	public IEnumerator Stand(){
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		transform.localPosition =standPoint;
		// Yielding 0 waits a single frame, so a caller yielding on Stand resumes on the next
		// frame.
		yield return 0;
	}

	//move the weapon way
	public IEnumerator Attack(int weaponOrder){
		// The weaponOrder argument is not read. Every weapon point fires in turn, whatever the
		// order asked for.
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}

		// Each pass takes 0.6 s, because the wait sits inside the loop, and the final wait adds
		// 0.3 s. Two weapon points give 0.6 + 0.6 + 0.3 = 1.5 s in all, and zero points give only
		// the 0.3 s.
		for (int i = 0; i < weaponPoints.Length; i++) {
			// The launch flash is parented with worldPositionStays false, so it takes its position
			// from the weapon point.
			GameObject launch = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunLaunch"));
			launch.transform.SetParent (weaponPoints[i],false);
			launch.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
			launch.GetComponent<Animator> ().Play ("launch");
			StartCoroutine (FightController.SelfDestroy (launch, 1.0f));

			// The shell appears only after the flash has played for 0.6 s.
			yield return new WaitForSeconds (0.6f);
			//cannon shell move
			GameObject cashell=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
			cashell.transform.SetParent(weaponPoints[i],false);
			cashell.transform.localScale=new Vector3(0.5f,0.5f,1f);
			// The shell starts half a unit in front of the muzzle and travels to -10 on local x in
			// 0.6 s. Its SelfDestroy call gets the same 0.6 s as the flight.
			cashell.transform.localPosition=new Vector3(-0.5f,0f,0f);
			cashell.transform.MoveToLocal(new Vector3(-10f,0f,0f),0.6f,EasingEquations.Linear);
			SoundController.Instance.PlaySound("Effect/Fight/cannon");
			StartCoroutine (FightController.SelfDestroy (cashell, 0.6f));
		}
		// Gives the last shell some extra time in flight before the caller resumes.
		yield return new WaitForSeconds (0.3f);

	}

	/// <summary>
	/// Plays the incoming attack that matches enemyWeapon.id, and then the death sequence when dead
	/// is true. The dodge argument is not read. An id with no matching case skips the attack
	/// animation entirely, but the dead branch still runs. The melee and ship cases load prefabs by
	/// appending enemy.unit.Mold to a path, so a Mold with no prefab makes Instantiate fail on a
	/// null object.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		// The random impact point is chosen once. The attack effect, the HitEffect calls and the
		// death explosion all share it.
		Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
		int faction=enemy.Faction;
		// Factions above 16 are replaced by 0 before the melee soldier is coloured, so faction 20
		// becomes 0 and faction 16 stays 16. SetTroop passes troop.Faction to SwapColor unchanged.
		if (faction >16) {
			faction = 0;
		}
		// A shielded hit moves the impact onto a fieldPoints entry. Only cases 6 to 9 also show a
		// field effect; cases 1 and 10 still play the hull "hit" state.
		if (shield) {
			hitPoint = fieldPoints [Random.Range(0,fieldPoints.Length)];
		}

		switch (enemyWeapon.id) {
		// Instant beam-style hit. The effect appears at the impact point, and the spark and hull
		// "hit" start after a 0.1 s offset. The hull returns to "normal" after 0.3 s, even when
		// dead is true, before the death branch sets "dead".
		case 1:
			GameObject spear=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
			spear.transform.SetParent(hitPoint,false);
			spear.transform.localScale = new Vector3 (1f, 0.5f, 1f);
			spear.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(spear,1.0f));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		// Cases 6 to 9 share one pattern and differ in prefab, target spread and whether "fly"
		// plays. A projectile mirrored by the negative x scale starts 10 units to the left of the
		// impact point. It flies to a random x just in front of the point in 0.5 s, with y held
		// constant so the path is horizontal.
		case 6:
			GameObject cannon=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint,false);
			cannon.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			// Example: x1 = -0.6 and ranY = 0.05 give a straight flight from (-10, 0.05) to (-0.6,
			// 0.05).
			float x1=Random.Range(-0.7f,-0.5f);
			float ranY=Random.Range(-0.1f,0.1f);
			cannon.transform.localPosition =new Vector3 (-10f, ranY, 0);
			cannon.transform.MoveToLocal (new Vector3 (x1, ranY, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			// The projectile is destroyed directly once the flight wait ends, rather than through
			// SelfDestroy, so it disappears as the spark appears.
			Destroy (cannon);
			// The shielded branch shows the field effect for 0.5 s and leaves the hull in
			// "normal". The unshielded branch plays the hull "hit" for 0.3 s.
			if (shield) {
				GameObject field=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field.transform.SetParent(hitPoint,false);
				field.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				field.GetComponent<Animator> ().Play ("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine (FightController.SelfDestroy (field, 0.5f));
				yield return new WaitForSeconds (0.5f);
			}else{
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			}
			commonAnim.Play ("normal");
			break;
		case 7://missle
			GameObject missle=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint,false);
			missle.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			// The missile lands closer to the impact point than the shells, between -0.2 and 0.
			float x2=Random.Range(-0.2f,-0f);
			float ranY1=Random.Range(-0.1f,0.1f);
			missle.transform.localPosition =new Vector3 (-10f, ranY1, 0);
			missle.GetComponent<Animator> ().Play ("fly");
			missle.transform.MoveToLocal (new Vector3 (x2, ranY1, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (missle);
			if (shield) {
				GameObject field=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field.transform.SetParent(hitPoint,false);
				field.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				field.GetComponent<Animator> ().Play ("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine (FightController.SelfDestroy (field, 0.5f));
				yield return new WaitForSeconds (0.5f);
			}else{
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			}
			commonAnim.Play ("normal");
			break;
		case 8://fort
			GameObject fort=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint,false);
			fort.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			float x3=Random.Range(-0.7f,-0.5f);
			float ranY2=Random.Range(-0.1f,0.1f);
			fort.transform.localPosition =new Vector3 (-10f, ranY2, 0);
			fort.transform.MoveToLocal (new Vector3 (x3, ranY2, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (fort);
			if (shield) {
				GameObject field=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field.transform.SetParent(hitPoint,false);
				field.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				field.GetComponent<Animator> ().Play ("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine (FightController.SelfDestroy (field, 0.5f));
				yield return new WaitForSeconds (0.5f);
			}else{
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			}
			commonAnim.Play ("normal");
			break;
		case 9://rail
			GameObject rail=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			rail.transform.SetParent(hitPoint,false);
			rail.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			float x4=Random.Range(-0.7f,-0.5f);
			float ranY3=Random.Range(-0.1f,0.1f);
			rail.transform.localPosition =new Vector3 (-10f, ranY3, 0);
			rail.transform.MoveToLocal (new Vector3 (x4, ranY3, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (rail);
			if (shield) {
				GameObject field=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field.transform.SetParent(hitPoint,false);
				field.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				field.GetComponent<Animator> ().Play ("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine (FightController.SelfDestroy (field, 0.5f));
				yield return new WaitForSeconds (0.5f);
			}else{
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			}
			commonAnim.Play ("normal");
			break;
		// Same timing as case 1, with the wave prefab and sound.
		case 10:
			GameObject wave=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
			wave.transform.SetParent(hitPoint,false);
			wave.transform.localScale = new Vector3 (1f, 0.5f, 1f);
			wave.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(wave,1.0f));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		// Cases 11 to 17 share a melee pattern. A soldier prefab chosen by the attacker's Mold is
		// tinted with the clamped faction. It runs in from x = -7 for 0.8 s, swings, then faces
		// the other way and runs back to -7. Cases differ only in target x range, swing and recoil
		// waits, sound and, for case 17, size.
		case 11://blade
			string bladeName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject bladeSoldier=(GameObject)Instantiate(Resources.Load(bladeName));
			bladeSoldier.transform.SetParent(hitPoint,false);
			// The negative x scale makes the soldier face the unit. Setting scale x positive again
			// on the way out turns it around for the retreat.
			bladeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			SwapColor swap=bladeSoldier.GetComponent<SwapColor> ();
			swap.Show (faction);
			float x5 = Random.Range (-0.3f, -0.2f);
			float ranY4=0;
			// z is set to -0.01, just in front of the impact point, presumably so the soldier
			// draws over the hull.
			bladeSoldier.transform.localPosition = new Vector3(-7f,ranY4,-0.01f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3 (x5, ranY4, -0.01f), 0.8f, EasingEquations.Linear);
			// The swing waits for the 0.8 s run to end, so the soldier arrives before "attack"
			// plays.
			yield return new WaitForSeconds (0.8f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// On a kill the hull stays in "hit" until the death branch switches it to "dead", with
			// no brief return to idle in between.
			if (!dead) {
				commonAnim.Play ("normal");
			}
			// Example for this case: 0.8 run + 0.4 swing + 0.3 hit + 0.1 = 1.6 s before the
			// retreat starts. The death branch then runs at once, while the soldier is still
			// walking away.
			yield return new WaitForSeconds (0.1f);
			bladeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3(-7f,ranY4,-0.01f), 0.8f, EasingEquations.Linear);
			// The retreat tween and the SelfDestroy call both use 0.8 s, matching the run-in time.
			StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.8f));
			break;
		case 12://axe
			string axeName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject axeSoldier=(GameObject)Instantiate(Resources.Load(axeName));
			axeSoldier.transform.SetParent(hitPoint,false);
			axeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			SwapColor swap1=axeSoldier.GetComponent<SwapColor> ();
			swap1.Show (faction);
			float x6 = Random.Range (-0.3f, -0.2f);
			float ranY5=0;
			axeSoldier.transform.localPosition = new Vector3(-7f,ranY5,-0.01f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (x6, ranY5, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			// The axe's swing and hit waits are 0.3 s and 0.4 s, the reverse of the blade's 0.4 s
			// and 0.3 s. The total before the retreat is still 1.6 s.
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			axeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3(-7f,ranY5,-0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.8f));
			break;
		case 13://spear
			string spearName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject spearSoldier=(GameObject)Instantiate(Resources.Load(spearName));
			spearSoldier.transform.SetParent(hitPoint,false);
			spearSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			SwapColor swap2=spearSoldier.GetComponent<SwapColor> ();
			swap2.Show (faction);
			float x7 = Random.Range (-0.4f, -0.2f);
			float ranY6=0;
			spearSoldier.transform.localPosition = new Vector3(-7f,ranY6,-0.01f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (x7, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			spearSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3(-7f,ranY6,-0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.8f));
			break;
		case 14://dagger
			string daggerName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject daggerSoldier=(GameObject)Instantiate(Resources.Load(daggerName));
			daggerSoldier.transform.SetParent(hitPoint,false);
			daggerSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			SwapColor swap3=daggerSoldier.GetComponent<SwapColor> ();
			swap3.Show (faction);
			float x8 = Random.Range (-0.35f, -0.2f);
			float ranY7=0;
			daggerSoldier.transform.localPosition = new Vector3(-7f,ranY7,-0.01f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (x8, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			daggerSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3(-7f,ranY7,-0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.8f));
			break;
		case 15://halberd
			string halberdName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject halberdSoldier=(GameObject)Instantiate(Resources.Load(halberdName));
			halberdSoldier.transform.SetParent(hitPoint,false);
			halberdSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			SwapColor swap4=halberdSoldier.GetComponent<SwapColor> ();
			swap4.Show (faction);
			// The halberd stops farther away, at -0.75 to -0.6, than the other soldiers, which
			// stop at -0.45 to -0.2.
			float x9 = Random.Range (-0.75f, -0.6f);
			float ranY8=0;
			halberdSoldier.transform.localPosition = new Vector3(-7f,ranY8,-0.01f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (x9, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			halberdSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3(-7f,ranY8,-0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.8f));
			break;
		case 16://sword
			string swordName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject swordSoldier=(GameObject)Instantiate(Resources.Load(swordName));
			swordSoldier.transform.SetParent(hitPoint,false);
			swordSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			SwapColor swap5=swordSoldier.GetComponent<SwapColor> ();
			swap5.Show (faction);
			float x10 = Random.Range (-0.45f, -0.25f);
			float ranY9=0;
			swordSoldier.transform.localPosition = new Vector3(-7f,ranY9,-0.01f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (x10, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			swordSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3(-7f,ranY9,-0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.8f));
			break;
		// Same melee pattern at scale 0.75 instead of 0.5, fixed 0.1 below the impact point, with
		// 0.4 s waits for both the swing and the hit.
		case 17:
			string titanName="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject titanSoldier=(GameObject)Instantiate(Resources.Load(titanName));
			titanSoldier.transform.SetParent(hitPoint,false);
			titanSoldier.transform.localScale = new Vector3 (-0.75f, 0.75f, 1f);
			SwapColor swap6=titanSoldier.GetComponent<SwapColor> ();
			swap6.Show (faction);
			float x11 = Random.Range (-0.6f, -0.5f);
			float ranY10=-0.1f;
			titanSoldier.transform.localPosition = new Vector3(-7f,ranY10,-0.01f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (x11, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			titanSoldier.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3(-7f,ranY10,-0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));
			break;
		// Cases 19 and 20 spawn a whole fight-unit prefab for the attacker's Mold as the rammer.
		// It enters from x = -10 in 0.8 s, triggers a ram effect on its weapon, then backs off to
		// -6 in 0.6 s. The two cases differ in target spread, effect prefab and the wait before
		// impact.
		case 19:
			string ramName="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject ramShip=(GameObject)Instantiate(Resources.Load(ramName));
			ramShip.transform.SetParent(hitPoint,false);
			// A scale of -1 on x mirrors the attacking ship to face this unit. Unlike the
			// soldiers, it is not flipped back for the exit.
			ramShip.transform.localScale = new Vector3 (-1f, 1f, 1f);
			// The spawned ship is given the enemy troop through its own SetTroop, so it is
			// coloured like the attacker.
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float x12 = Random.Range (-1f, -0.8f);
			float ranY11=0.16f;
			ramShip.transform.localPosition = new Vector3(-10f,ranY11,-0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			// Requires the spawned prefab's first child to contain "lastFire" and "weapon1"
			// children. Transform.Find returns null when either is missing, and the next call
			// would then throw.
			Animator[] breaks=ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			foreach (Animator breakPart in breaks) {
				breakPart.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal (new Vector3 (x12, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			// The ram effect is parented under the first child of "weapon1", so it follows the
			// ship's weapon tip.
			GameObject ramShell=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			ramShell.transform.SetParent(ramShip.transform.GetChild (0).Find("weapon1").GetChild(0),false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds (0.1f);
			// Ship impacts use the larger blustS spark from HitEffectBig instead of HitEffect.
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship backs off only to x = -6, not off-screen. Its SelfDestroy call uses the
			// same 0.6 s as the move.
			ramShip.transform.MoveToLocal (new Vector3(-6f,ranY11,-0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));
			break;
		case 20:
			string drillName="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject drillShip=(GameObject)Instantiate(Resources.Load(drillName));
			drillShip.transform.SetParent(hitPoint,false);
			drillShip.transform.localScale = new Vector3 (-1f, 1f, 1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			// The drill stops slightly farther out than the ram and waits 0.2 s, not 0.1 s, before
			// the spark.
			float x13 = Random.Range (-1.2f, -1f);
			float ranY12=0.16f;
			drillShip.transform.localPosition = new Vector3(-10f,ranY12,-0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			Animator[] breaks1=drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			foreach (Animator breakPart in breaks1) {
				breakPart.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (x13, ranY12, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject drillShell=(GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drillShell.transform.SetParent(drillShip.transform.GetChild (0).Find("weapon1").GetChild(0),false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3(-6f,ranY12,-0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));
			break;
		}

		// The death sequence runs after any case, or straight away for an unmatched id. It always
		// uses the hitPoint chosen above, so the big explosion can land on a field point when
		// shield is also true.
		if (dead) {
			GameObject blust=(GameObject)Instantiate(Resources.Load ("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent (hitPoint, false);
			blust.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
			blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			commonAnim.Play ("dead");
			// The damage animators are enabled here for the first time since Awake, so their
			// "hurt" state plays only on death.
			for (int i = 0; i < breakPart.Length; i++) {
				breakPart [i].enabled = true;
				breakPart [i].Play("hurt");
			}
			// DeadEffect spawns 5 sparks at 0.25 s steps, the last at 1.25 s. DeadBlust spawns 3
			// explosions at 0.4 s steps, the last at 1.2 s. Both finish before ActiveFalse
			// deactivates the object at 1.5 s, and Unity stops this object's coroutines on
			// deactivation.
			StartCoroutine (DeadEffect ());
			StartCoroutine (DeadBlust ());
			// The engine-fire animators are switched off so they freeze on death.
			for (int i = 0; i < lastFire.Length; i++) {
				lastFire [i].enabled = false;
			}
			// EnemyHit returns right after starting this, so a caller that yields on EnemyHit
			// resumes before the unit disappears.
			StartCoroutine (ActiveFalse ());
		}
	}

	/// <summary>
	/// Hides the destroyed unit 1.5 s after the death sequence starts. It only deactivates the
	/// object and never destroys it.
	/// </summary>
	IEnumerator ActiveFalse(){
		yield return new WaitForSeconds (1.5f);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Stores the troop and tints the body by its raw Faction, with no clamp. The body's
	/// SpriteRenderer must carry a SwapColor component, or GetComponent returns null and Show
	/// throws.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;
		body.GetComponent<SwapColor> ().Show (troop.Faction);
	}

	/// <summary>
	/// Always 1 for this unit type.
	/// </summary>
	public int SoldierNum(){
		return 1;
	}

	/// <summary>
	/// Small spark plus sound at a random offset of up to ±0.1 on x and y around the given point.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint){
		GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		go.transform.SetParent (hitPoint, false);
		go.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
		// Float Random.Range includes both bounds, so an offset can reach exactly ±0.1.
		float randomX = Random.Range (-0.1f, 0.1f);
		float randomY = Random.Range (-0.1f, 0.1f);
		go.transform.localPosition = new Vector3 (randomX, randomY, 0);
		go.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
		// Yielding on the SelfDestroy coroutine keeps HitEffect running until SelfDestroy
		// finishes. Callers here start it without waiting, so it runs in parallel.
		yield return StartCoroutine(FightController.SelfDestroy (go, 0.7f));
	}

	/// <summary>
	/// Same as HitEffect, but with the blustS prefab, the "blust" state and the big explosion
	/// sound.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		go.transform.SetParent (hitPoint, false);
		go.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
		float randomX = Random.Range (-0.1f, 0.1f);
		float randomY = Random.Range (-0.1f, 0.1f);
		go.transform.localPosition = new Vector3 (randomX, randomY, 0);
		go.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine(FightController.SelfDestroy (go, 0.7f));
	}

	/// <summary>
	/// The wait comes before each spark, so the first appears 0.25 s after death starts. Each spark
	/// picks its own random hit point.
	/// </summary>
	IEnumerator DeadEffect(){
		for (int i = 0; i < 5; i++) {
			yield return new WaitForSeconds (0.25f);
			Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
			StartCoroutine (HitEffect (hitPoint));
		}
	}

	/// <summary>
	/// Repeats the HitEffectBig steps inline three times, 0.4 s apart. Each explosion is started
	/// without waiting for SelfDestroy, so the 0.4 s spacing alone sets the timing.
	/// </summary>
	IEnumerator DeadBlust(){
		for (int i = 0; i < 3; i++) {
			yield return new WaitForSeconds (0.4f);
			Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
			GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			go.transform.SetParent (hitPoint, false);
			go.transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
			float randomX = Random.Range (-0.1f, 0.1f);
			float randomY = Random.Range (-0.1f, 0.1f);
			go.transform.localPosition = new Vector3 (randomX, randomY, 0);
			go.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			StartCoroutine (FightController.SelfDestroy (go, 0.7f));
		}
	}
}
