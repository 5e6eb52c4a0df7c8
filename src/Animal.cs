/*
 * Drives a hunted animal over the NavMesh: it alternates idle pauses with walks to randomly
 * sampled points, and it runs once the shared Alert flag is set. Start sizes the wander radius
 * from the weapon-series preference and launches move, which picks a target, random clip indices
 * and a pause. Update sets the animation and agent speed each frame and restarts move when the
 * agent nears its target. Under alert, bears and rhinos switch after a random delay to chasing the
 * player, and they start the game-over coroutine on contact.
 */
using UnityEngine;
using System.Collections;

public class Animal : MonoBehaviour {

	/// <summary>
	/// Static, so a single alert is shared by every animal. Each animal's Start resets it to false.
	/// </summary>
	public static bool Alert;
	
	public enum Animals{ Deer , Bear , Rhino , Rabit };
	public Animals TypeOfAnimal;
	private Animation anim;
	public bool isStop;
	/// <summary>
	/// Clip name lists. move and LetsChange pick a random index into each list so animals vary
	/// their animations.
	/// </summary>
	public string[] walkAnim,runAnim,idleAnim;
	public string attackAnim;
	public Vector3 currTarget;
	public NavMeshAgent agent;
	private NavMeshPath path;
	public Material[] Mats;
	public SkinnedMeshRenderer Skin;
	public GameObject player;
	GamePlayController GPC;
	
	void Start () {
		
		GPC = FindObjectOfType<GamePlayController>();


		// Rifle animals wander up to 30 units and shotgun animals up to 15. Any other series keeps
		// the field default of 5.
		if(PlayerPrefs.GetString("CurrentSeries") == "rifle"){
			walkRadius = 30f;
		} else if(PlayerPrefs.GetString("CurrentSeries") == "shotgun"){
			walkRadius = 15f;
		}

		agent = this.gameObject.GetComponent<NavMeshAgent>();
		agent.updateRotation = true;
		Alert=false;
		path = agent.path;
		player = GameObject.FindWithTag("Player");
		anim = GetComponent<Animation>();
		if(TypeOfAnimal.Equals(Animals.Deer))
		{
				Material[] materials = Skin.materials;
				// Deer get a random material from Mats. The array is copied, changed and assigned
				// back, because Renderer.materials returns a copy.
				materials[0] = Mats[Random.Range(0, Mats.Length)];
				Skin.materials = materials;
		}
		StartCoroutine(move());
	}
	
	public Vector3 getPos()
	{
		Vector3 finalPosition;
		NavMeshHit hit;

		// The offset is scaled by the radius in force before this call. The shotgun branch below
		// changes walkRadius only for this call's sample distance and for later offsets.
		Vector3 randomDirection = Random.insideUnitSphere * walkRadius;
		
		if (PlayerPrefs.GetString("CurrentSeries") == "rifle")
		{
			// With rifle, the point lies around the animal. For any series other than rifle or
			// shotgun, the point stays around the world origin.
			randomDirection += transform.position;
		}
		else if(PlayerPrefs.GetString("CurrentSeries") == "shotgun")
		{
			print("Distance : " + Vector3.Distance(player.transform.position, transform.position));
			// With shotgun, an animal more than 40 units from the player samples near the player,
			// which pulls it into range. For example, at 50 units the offset is added to the
			// player's position and the sample searches 25 units.
			if(Vector3.Distance(player.transform.position, transform.position) > 40f){
				walkRadius = 25f;
				randomDirection += player.transform.position;
			} else{
				walkRadius = 15f;
				randomDirection += transform.position;
			}
		}

		// Snaps the point to the nearest NavMesh position within walkRadius, limited to area mask
		// 1.
		NavMesh.SamplePosition(randomDirection, out hit, walkRadius, 1);
		finalPosition = hit.position;
		
		print("Getting pos again ");
		return finalPosition;
	}
	
	
	IEnumerator LetsChange()
	{
		if(Alert) {
			yield return new WaitForSeconds(2f);
			currTarget = getPos();
			agent.SetDestination(currTarget);
		} else {
			indexOfIdle = Random.Range(0,idleAnim.Length);
			indexOfWalk = Random.Range(0,walkAnim.Length);
			indexOfRun = Random.Range(0,runAnim.Length);
			isStop = false;
			currTarget = getPos();
			agent.SetDestination(currTarget);
			yield return new WaitForSeconds(5f);
			isStop = true;
		}
	}
	
	
	public float walkRadius=5f;
	/// <summary>
	/// The next target is set at once, and then the coroutine waits before clearing isStop: 5 s of
	/// idle when calm, 0.1 s when alerted.
	/// </summary>
	IEnumerator move()
	{
		path = new NavMeshPath();
		currTarget = getPos();

		// An infinite x means the sample failed, so move starts itself again on the next frame to
		// try another point.
		if(currTarget.x != Mathf.Infinity) {
			agent.SetDestination(currTarget);
			indexOfIdle = Random.Range(0,idleAnim.Length);
			indexOfWalk = Random.Range(0,walkAnim.Length);
			indexOfRun = Random.Range(0,runAnim.Length);
			if(Alert){
				yield return new WaitForSeconds(0.1f);
			}else{
				yield return new WaitForSeconds(5f);
			}
			isStop = false;
		
		} else {
			yield return null;
			StartCoroutine(move());
		}
		
	}
	
	int indexOfWalk , indexOfRun ,indexOfIdle ;
	void OnAlertReaction() {
		
	}
	
	bool isDirectAlert = false;
	IEnumerator searchingForShooterDelay() {
		// The integer Range gives a whole 5 to 14 seconds before a bear or rhino switches from
		// fleeing to charging the player.
		yield return new WaitForSeconds(Random.Range(5,15));
		isDirectAlert = true;
	} 

	void Update () {
		
		if(Alert) {
			
			// Under alert, bears and rhinos get a fresh random speed between 3 and 6 every frame,
			// and they charge once isDirectAlert is set.
			if(TypeOfAnimal.Equals(Animals.Bear) || TypeOfAnimal.Equals(Animals.Rhino))
			{
				agent.acceleration = 2f;
				agent.speed = Random.Range(3f,6f);
				
				if(isDirectAlert == false) {
					
					if (!anim.IsPlaying(runAnim[indexOfRun]))
					{
						anim.clip = anim.GetClip(runAnim[indexOfRun]);
						anim.CrossFade(runAnim[indexOfRun]);
						StartCoroutine(searchingForShooterDelay());
					}
					
					// Near the run target a new point is chosen, so the animal keeps moving.
					if (agent.remainingDistance < 2f)
					{
						StartCoroutine(move());
					}	
					
				}else {
					agent.SetDestination(player.transform.position);
					// Within 3 units the agent stops hard (acceleration 60, speed 0). OnGameOver
					// starts only when the attack clip was not already playing.
					if (Vector3.Distance(gameObject.transform.position,player.transform.position) < 3 ) {
						agent.acceleration = 60f;
						agent.speed = 0; 
						if(!anim.IsPlaying(attackAnim)){
							anim.CrossFade(attackAnim);
							StartCoroutine(GPC.OnGameOver());
						}
					}
				}
				
			}else{
				if (!anim.IsPlaying(runAnim[indexOfRun]))
				{
					anim.clip = anim.GetClip(runAnim[indexOfRun]);
					anim.CrossFade(runAnim[indexOfRun]);
					agent.acceleration = 2f;

					// Deer and rabbit speeds are rerolled only when the run clip restarts, not
					// every frame.
					if(TypeOfAnimal.Equals(Animals.Deer)){
						agent.speed = Random.Range(2.5f,3.5f);
					}
					else if(TypeOfAnimal.Equals(Animals.Rabit)){
						agent.speed = Random.Range(0.5f,1.5f);
					}
					
				}
				if (agent.remainingDistance < 2f)
				{
					StartCoroutine(move());
				}
			}
		} else {
			
			if(isStop) {
				if (!anim.IsPlaying(idleAnim[indexOfIdle]))
				{
					anim.clip = anim.GetClip(idleAnim[indexOfIdle]);
					anim.CrossFade(idleAnim[indexOfIdle]);
				}
				// A high acceleration with zero speed brings the agent to a quick stop while
				// idling.
				agent.acceleration = 60f;
				agent.speed = 0;
			} else {
				if(!anim.IsPlaying(walkAnim[indexOfWalk]))
				{
					anim.clip = anim.GetClip(walkAnim[indexOfWalk]);
					anim.CrossFade(walkAnim[indexOfWalk]);
				}
				agent.acceleration = 2f;
				if(TypeOfAnimal.Equals(Animals.Bear)) 
				{
					agent.speed = 1f;
				}   
				else if(TypeOfAnimal.Equals(Animals.Rhino)) 
				{ 
					agent.speed = 1f; 
				}
				else if(TypeOfAnimal.Equals(Animals.Deer)) 
				{ 
					agent.speed = 0.4f; 
				}   
				else if(TypeOfAnimal.Equals(Animals.Rabit)) 
				{ 
					agent.speed = 0.35f; 
				}   
				
				// Within 5 units of the walk target, the animal goes idle and move schedules the
				// next walk after its pause.
				if (agent.remainingDistance < 5f)
				{
					isStop = true;
					StartCoroutine(move());
				}
				
			}
		}
	}
}
