/*
 * Plays the battle animation of a single-ship fight unit: it flies in, comes back from a charge,
 * fires one of two attacks, and reacts to being hit by an enemy weapon chosen by that weapon's id.
 * Move, Stand, Attack and EnemyHit are coroutines, and each yields for its own timing, so a caller
 * that yields on them one after another gets the steps in order. The isLeave flag links two of
 * them: Attack with order 0 leaves the ship at leavePoint, and the next Stand flies it back in
 * from beginPoint before it settles. Effects are loaded from Resources and parented under
 * hitPoints, fieldPoints or weapon2Points; they are removed by FightController.SelfDestroy, by
 * Destroy, or together with a parent that is destroyed. A killing hit also breaks the ship apart,
 * fires repeated blasts and hides the object 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class FightUnit61 : MonoBehaviour, IFightUnit {
	public Transform weapon1Point;
	/// <summary>
	/// Attack with order 1 fires one muzzle fog and one shell from each entry, 0.1 s apart.
	/// </summary>
	public Transform[] weapon2Points;
	/// <summary>
	/// Anchors for incoming projectiles, close-combat soldiers, ramming ships and death blasts.
	/// Each hit picks one at random, so the array needs at least one entry or the index lookup
	/// throws.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Used only by shielded hits from weapon ids 1 and 10, where the field effect is placed here
	/// instead of at a hit point.
	/// </summary>
	public Transform[] fieldPoints;
	/// <summary>
	/// Awake disables these so their animation stays still until a killing hit enables them and
	/// plays "hurt".
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Engine-flame animators. "lastFire" is the resting state and "lastFireBig" is used while the
	/// ship travels; all of them are disabled on death.
	/// </summary>
	public Animator[] lastFire;
	/// <summary>
	/// Body animator, driven through the states "normal", "hit" and "dead".
	/// </summary>
	public Animator commonAnim;
	/// <summary>
	/// SetTroop tints this renderer through its SwapColor component.
	/// </summary>
	public SpriteRenderer body;
	/// <summary>
	/// Set by SetTroop; in this class it is read only there.
	/// </summary>
	private Troop troop;
	/// <summary>
	/// True from the time Attack(0) sends the ship off to leavePoint until Stand brings it back.
	/// </summary>
	private bool isLeave;
	/// <summary>
	/// Local x positions: the ship enters from x = 5, rests at x = 0 and charges off to x = -10.
	/// </summary>
	private Vector3 beginPoint = new Vector3(5,0,0);
	private Vector3 standPoint = new Vector3(0,0,0);
	private Vector3 leavePoint = new Vector3(-10,0,0);
	/// <summary>
	/// Keeps the break parts idle, lets the flames animate, and starts the body in its resting pose
	/// before any battle coroutine runs.
	/// </summary>
	void Awake () {
		for(int i=0;i<breakPart.Length;i++){
			breakPart[i].enabled = false;
		}
		for(int i=0;i<lastFire.Length;i++){
			lastFire[i].enabled = true;
		}
		commonAnim.enabled = true;
		commonAnim.Play("normal");
	}
	/// <summary>
	/// Entry: snaps the ship to beginPoint and tweens it to standPoint over 1 s, then waits the
	/// same 1 s so the caller's next step starts after arrival. It also clears any pending leave
	/// state.
	/// </summary>
	public IEnumerator Move(){
		for(int i=0;i<lastFire.Length;i++){
			lastFire[i].Play("lastFire");
		}
		commonAnim.Play("normal");
		// Snapping first makes the tween start at x = 5 every time, wherever an earlier step left
		// the ship.
		transform.localPosition = beginPoint;
		transform.MoveToLocal(standPoint, 1.0f, EasingEquations.Linear);
		isLeave = false;
		yield return new WaitForSeconds(1.0f);
	}
	/// <summary>
	/// When the ship charged off in Attack(0), it replays a faster entry (0.5 s, big flames) and
	/// then settles. Otherwise it only pins the ship to standPoint and waits one frame.
	/// </summary>
	public IEnumerator Stand(){
		if(isLeave){
			for(int i=0;i<lastFire.Length;i++){
				lastFire[i].Play("lastFireBig");
			}
			transform.localPosition = beginPoint;
			transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			// The flag is cleared only after the wait, so it stays true if this coroutine is
			// stopped during the return flight.
			isLeave = false;
		}
		for(int i=0;i<lastFire.Length;i++){
			lastFire[i].Play("lastFire");
		}
		transform.localPosition = standPoint;
		// Yielding 0 waits a single frame, so a caller yielding on Stand continues on the next
		// frame.
		yield return 0;
	}
	/// <summary>
	/// Order 0 is a charge off-screen and order 1 is a cannon volley. Any other value only resets
	/// the flames and finishes at once.
	/// </summary>
	public IEnumerator Attack(int weaponOrder){
		for(int i=0;i<lastFire.Length;i++){
			lastFire[i].Play("lastFire");
		}
		if(weaponOrder == 0){
			for(int i=0;i<lastFire.Length;i++){
				lastFire[i].Play("lastFireBig");
			}
			commonAnim.Play("normal");
			// The tween starts from wherever the ship is and leaves it at x = -10. Setting isLeave
			// makes the next Stand fly it back in.
			transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			isLeave = true;
			yield return new WaitForSeconds(0.8f);
		}else if(weaponOrder == 1){
			// With three gun points, shells go out at 0, 0.1 and 0.2 s, the loop ends at 0.3 s,
			// and the extra 0.3 s wait ends the attack at 0.6 s. The last shell's 1 s flight keeps
			// going on its own after that.
			for(int i=0;i<weapon2Points.Length;i++){
				GameObject gunFog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
				gunFog.transform.SetParent (weapon2Points[i], false);
				gunFog.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
				gunFog.GetComponentInChildren<Animator> ().Play ("fog");
				// The fog is shown at 0.75 scale for 0.5 s.
				StartCoroutine (FightController.SelfDestroy (gunFog, 0.5f));
				
				GameObject canoonShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
				canoonShell.transform.SetParent (weapon2Points[i], false);
				canoonShell.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				// Positions are relative to the gun point: the shell starts 0.5 units left of it,
				// travels to x = -10 in 1 s, and is destroyed just as its flight ends.
				canoonShell.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
				canoonShell.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);
				SoundController.Instance.PlaySound("Effect/Fight/cannon");
				StartCoroutine (FightController.SelfDestroy (canoonShell, 1f));
				yield return new WaitForSeconds (0.1f);
			}
			yield return new WaitForSeconds(0.3f);
		}
	}
	/// <summary>
	/// Shows the reaction to a single enemy attack. enemyWeapon.id picks the effect, shield changes
	/// only ids 1 and 10, and dead controls whether the body goes back to normal in the
	/// close-combat cases and whether the death sequence follows. The coroutine ends before any
	/// returning soldier or ship has finished moving away.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge){
		for(int i=0;i<lastFire.Length;i++){
			lastFire[i].Play("lastFire");
		}
		// One hit point is drawn per call and reused for the main effect, its blast and the death
		// explosion.
		Transform hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
		// Factions above 16 fall back to 0 for soldier tinting. For example, 20 becomes 0 while 16
		// is kept.
		int faction = enemy.Faction;
		if(faction > 16)
			faction = 0;
		// Ids not handled here, such as 2 to 5 or 18, play no attack effect. Only the flame reset
		// and, if dead is set, the death sequence run.
		switch(enemyWeapon.id){
		case 1: //光子炮
			// Shielded: a field effect flashes at a random field point. There is no blast and no
			// "hit" pose, and the branch takes 0.3 s in total.
			if(shield){
				Transform field = fieldPoints[Random.Range(0,fieldPoints.Length)];
				GameObject efield = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
				efield.transform.SetParent(field, false);
				efield.transform.localScale = new Vector3(0.5f,0.5f,1f);
				efield.GetComponent<Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(efield, 0.6f));
				yield return new WaitForSeconds(0.2f);
			}else{
				// Unshielded: the beam effect is stretched to 1 x 0.5, the small blast runs in
				// parallel, and the body switches to "hit" after 0.1 s.
				GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
				hit.transform.SetParent(hitPoint, false);
				hit.transform.localScale = new Vector3(1f,0.5f,1f);
				hit.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/spear");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(hit, 1f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			// Both branches end in "normal". On a killing hit, the death block below then switches
			// the body to "dead".
			commonAnim.Play("normal");
			break;
			
			case 6://喷涂炮
			// The projectile starts at local x = -10 with a random y within ±0.1 and flies for 0.5
			// s to a stopping x in [-0.7, -0.5]. The negative x scale mirrors the sprite.
			GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint, false);
			cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x1 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
			cannon.transform.localPosition = new Vector3(-10f, ranY, 0f);
			cannon.transform.MoveToLocal(new Vector3(x1, ranY, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));

			// The projectile is removed the moment it arrives, while the blast it triggers starts
			// at the same time.
			Destroy(cannon);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		// Same flight as the shell case, but with an animated "fly" sprite and a stopping x in
		// [-0.2, 0], closer to the hit point.
		case 7://导弹
			GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint, false);
			missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x3 = UnityEngine.Random.Range(-0.2f, 0f);
			float ranY1 = UnityEngine.Random.Range(-0.1f, 0.1f);
			missle.transform.localPosition = new Vector3(-10f, ranY1, 0f);
			missle.GetComponent<Animator>().Play("fly");
			missle.transform.MoveToLocal(new Vector3(x3, ranY1, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			
			Destroy(missle);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		// Same flight and timing as the shell case, using a different projectile prefab.
		case 8://要塞炮
			GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint, false);
			fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x4 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float ranY2 = UnityEngine.Random.Range(-0.1f, 0.1f);
			fort.transform.localPosition = new Vector3(-10f, ranY2, 0f);
			fort.transform.MoveToLocal(new Vector3(x4, ranY2, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));

			Destroy(fort);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		// Same flight and timing as the shell case, using a different projectile prefab.
		case 9://轨道炮
			GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			rail.transform.SetParent(hitPoint, false);
			rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			float x5 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float ranY4 = UnityEngine.Random.Range(-0.1f, 0.1f);
			rail.transform.localPosition = new Vector3(-10f, ranY4, 0f);
			rail.transform.MoveToLocal(new Vector3(x5, ranY4, 0f), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));

			Destroy(rail);
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			commonAnim.Play("normal");
			break;
		// Mirrors weapon id 1, with wave prefabs and sound in both the shielded and unshielded
		// branches.
		case 10:
			if(shield){
				Transform field = fieldPoints[Random.Range(0,fieldPoints.Length)];
				GameObject efield = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
				efield.transform.SetParent(field, false);
				efield.transform.localScale = new Vector3(0.5f,0.5f,1f);
				efield.GetComponent<Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				yield return new WaitForSeconds(0.1f);
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(efield, 0.6f));
				yield return new WaitForSeconds(0.2f);
			}else{
				GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
				hit.transform.SetParent(hitPoint, false);
				hit.transform.localScale = new Vector3(1f,0.5f,1f);
				hit.GetComponent<Animator>().Play("hit");
				SoundController.Instance.PlaySound("Effect/Fight/wave");
				StartCoroutine(HitEffect(hitPoint));
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(FightController.SelfDestroy(hit, 1f));
				commonAnim.Play("hit");
				yield return new WaitForSeconds(0.3f);
			}
			commonAnim.Play("normal");
			break;
		// Close combat: the prefab for the enemy unit's Mold walks in from x = -7 for 0.8 s and
		// attacks. The blast lands 0.4 s later, and after another 0.4 s the soldier turns and
		// walks back, so the return starts 1.6 s after the call. The prefab needs a SwapColor
		// component and an Animator on its first child.
		case 11://镭射剑兵
			string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladePath));
			bladeSoldier.transform.SetParent(hitPoint, false);
			bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			bladeSoldier.GetComponent<SwapColor>().Show(faction);
			float x6 = UnityEngine.Random.Range(-0.3f, -0.2f);
			float ranY6 = 0;
			bladeSoldier.transform.localPosition = new Vector3(-7f, ranY6, -0.01f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(x6, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			// On a killing hit, the body keeps its "hit" pose until the death block sets "dead".
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			// Making the x scale positive again undoes the mirroring from the approach, so the
			// soldier turns around before walking back.
			bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
			// The soldier is destroyed when its 0.8 s walk back ends, after EnemyHit has already
			// returned.
			StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
			break;
		// Same sequence as id 11, but the blast lands 0.3 s after the attack starts and the hit
		// pose holds for 0.4 s. The total is still 1.6 s before the return.
		case 12://巨斧兵
			string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axePath));
			axeSoldier.transform.SetParent(hitPoint, false);
			axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			axeSoldier.GetComponent<SwapColor>().Show(faction);
			float x7 = UnityEngine.Random.Range(-0.3f, -0.2f);
			float ranY7 = 0;
			axeSoldier.transform.localPosition = new Vector3(-7f, ranY7, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(x7, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
			break;
		// Same sequence as id 11, with the stopping x widened to [-0.4, -0.2].
		case 13://长枪兵
			string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearPath));
			spearSoldier.transform.SetParent(hitPoint, false);
			spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			spearSoldier.GetComponent<SwapColor>().Show(faction);
			float x8 = UnityEngine.Random.Range(-0.4f, -0.2f);
			float ranY8 = 0;
			spearSoldier.transform.localPosition = new Vector3(-7f, ranY8, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(x8, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal(new Vector3(-7f, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
			break;
		// Same sequence as id 11, with the stopping x in [-0.35, -0.2].
		case 14://链刃兵
			string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerPath));
			daggerSoldier.transform.SetParent(hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			daggerSoldier.GetComponent<SwapColor>().Show(faction);
			float x9 = UnityEngine.Random.Range(-0.35f, -0.2f);
			float ranY9 = 0;
			daggerSoldier.transform.localPosition = new Vector3(-7f, ranY9, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(x9, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal(new Vector3(-7f, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
			break;
		// Timed like id 12. It stops farther out, in [-0.75, -0.6].
		case 15://重戟兵
			string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdPath));
			halberdSoldier.transform.SetParent(hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			halberdSoldier.GetComponent<SwapColor>().Show(faction);
			float x10 = UnityEngine.Random.Range(-0.75f, -0.6f);
			float ranY10 = 0;
			halberdSoldier.transform.localPosition = new Vector3(-7f, ranY10, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(x10, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal(new Vector3(-7f, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
			break;
		// Timed like id 12, with the stopping x in [-0.45, -0.25].
		case 16://剑盾兵
			string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
			swordSoldier.transform.SetParent(hitPoint, false);
			swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			swordSoldier.GetComponent<SwapColor>().Show(faction);
			float x11 = UnityEngine.Random.Range(-0.45f, -0.25f);
			float ranY11 = 0;
			swordSoldier.transform.localPosition = new Vector3(-7f, ranY11, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(x11, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal(new Vector3(-7f, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
			break;
		// A larger soldier: scale 0.75, lowered to y = -0.1, stopping in [-0.6, -0.5]. The blast
		// lands 0.4 s after the attack starts and the hit pose holds for 0.4 s, so the return
		// starts 1.7 s after the call.
		case 17://泰坦兵
			string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanPath));
			titanSoldier.transform.SetParent(hitPoint, false);
			titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
			titanSoldier.GetComponent<SwapColor>().Show(faction);
			float x12 = UnityEngine.Random.Range(-0.6f, -0.5f);
			float ranY12 = -0.1f;
			titanSoldier.transform.localPosition = new Vector3(-7f, ranY12, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(x12, ranY12, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.4f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal(new Vector3(-7f, ranY12, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
			break;
		// Ramming: a full fight-unit prefab for the enemy's Mold flies in from x = -10 to a stop
		// in [-1, -0.8] over 0.8 s. It strikes with a big blast, then backs off to x = -6 over 0.6
		// s and is destroyed. The prefab needs a first child that has an Animator, a "lastFire"
		// child, and a "weapon1" child with at least one child of its own.
		case 19://撞击巨槌：拍一下
			string ram5 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = (GameObject)Instantiate(Resources.Load(ram5));
			ramShip.transform.SetParent(hitPoint, false);
			ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
			// SetTroop tints the ramming ship with enemy.Faction directly, not with the clamped
			// faction value above.
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float x13 = UnityEngine.Random.Range(-1f, -0.8f);
			float ranY13 = 0.16f;
			ramShip.transform.localPosition = new Vector3(-10f, ranY13, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			foreach(Animator anim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()){
				anim.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(x13, ranY13, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			// The ram effect is parented under the ship's weapon, so it is destroyed together with
			// the ship.
			GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			ramShip.transform.MoveToLocal(new Vector3(-6f, ranY13, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
			break;
		// Same as id 19, but it stops farther out, in [-1.2, -1], plays the drill effect, and
		// waits 0.2 s before the blast.
		case 20://撞击巨槌：再打一下
			string drill5 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = (GameObject)Instantiate(Resources.Load(drill5));
			drillShip.transform.SetParent(hitPoint, false);
			drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float x14 = UnityEngine.Random.Range(-1.2f, -1f);
			float ranY14 = 0.16f;
			drillShip.transform.localPosition = new Vector3(-10f, ranY14, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
			foreach(Animator anim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()){
				anim.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(x14, ranY14, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds(0.8f);
			GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new WaitForSeconds(0.3f);
			if(!dead)
				commonAnim.Play("normal");
			yield return new WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			drillShip.transform.MoveToLocal(new Vector3(-6f, ranY14, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
			break;
		}
		// Runs after the chosen hit animation has finished. It plays a large blast, the "dead"
		// pose and the break parts, and starts parallel blasts. The flames are switched off and
		// the object is hidden after 1.5 s, but EnemyHit returns without waiting for any of it.
		if(dead){
			GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			
			commonAnim.Play("dead");
			for(int i=0;i<breakPart.Length;i++){
				breakPart[i].enabled = true;
				breakPart[i].Play("hurt");
			}
			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());
			for(int i=0;i<lastFire.Length;i++){
				lastFire[i].enabled = false;
			}
			//回收
			StartCoroutine(ActiveFalse());
			yield break;
		}
	}
	//回收
	IEnumerator ActiveFalse ()
	{
		// 1.5 s outlasts the last DeadEffect hit at 1.25 s and the last DeadBlust at 1.2 s.
		// Deactivating the object also stops every coroutine still running on this component.
		yield return new WaitForSeconds (1.5f);
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Stores the troop and tints the body by its faction. The body renderer needs a SwapColor
	/// component.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}
	/// <summary>
	/// Always reports a count of one.
	/// </summary>
	public int SoldierNum(){
		return 1;
	}
	/// <summary>
	/// A small blast is placed at a random offset within ±0.1 of the hit point and destroyed after
	/// 0.7 s. Because it yields on SelfDestroy, this coroutine ends only when the blast is gone.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint){
		GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		hit.transform.SetParent(hitPoint, false);
		hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
		float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
		hit.transform.localPosition = new Vector3(ranX, ranY, 0f);
		hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
	}
	/// <summary>
	/// Same as HitEffect, with the larger blast prefab and sound. The ramming cases use it.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		hit.transform.SetParent(hitPoint, false);
		hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
		float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
		hit.transform.localPosition = new Vector3(ranX, ranY, 0f);
		hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
	}
	/// <summary>
	/// Fires five small hits on random hit points, at 0.25, 0.5, 0.75, 1.0 and 1.25 s after death.
	/// </summary>
	IEnumerator DeadEffect(){
		for(int i=0;i<5;i++){
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
		}
	}
	/// <summary>
	/// Fires three large blasts on random hit points at 0.4, 0.8 and 1.2 s. It starts each blast's
	/// 0.7 s removal without waiting for it.
	/// </summary>
	IEnumerator DeadBlust(){
		for(int i=0;i<3;i++){
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
			GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			hit.transform.SetParent(hitPoint, false);
			hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
			float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
			hit.transform.localPosition = new Vector3(ranX, ranY, 0f);
			hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
		}
	}
}
