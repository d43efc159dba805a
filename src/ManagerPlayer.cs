using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the thrown knife: swipe into force, stick on platforms, scoring, and timed resets.
/// </summary>
public class ManagerPlayer : MonoBehaviour {

	//Singlton instance
	public static ManagerPlayer instance = null;
	
	//Keep player current position
	public static Vector3 playerCurrenPosition;

	//Player attributes
	public GameObject knifeHitParticle;




	//Local Var
	private int currentGameModeID;
	
	//Physics system
	private Rigidbody2D playerBody2D;
	
	//player Move towards dir.
	private float currentForce, maxForce = 400, minForce = 70; 		//Player slider force max min for constraint
	/// <summary>
	/// Rotation speed is fixed at 20 in Start; neither field shown is read elsewhere in this class.
	/// </summary>
	private int forceAngle;
	
	
	
	//Player Rotation attributes
	private float playerGravity = 1;
	private int rotationSpeedOfKnife;
	
	
	float torqueValue;
	
	//Knife hit effects
	ParticleSystem hitPtSystem;


	//Point freeze condition on particular event
	bool isPlayerFreezed,isBodyCollisionHappen,isSwiped,isResetting;


	//Player flying state
      public static bool isFlyingActivated;

	
	
	
	//Initializing instances
	void Awake(){
		
		//Checking if data is visible
		if (instance == null) {
			instance = this;
		} else {
			// Only one player stays; later copies destroy themselves.
			Destroy(gameObject);  //Destroy if there is already playerr varuable in the hierarchy
		}
	}


	void OnEnable() {
		ManagerUserInput.swipeHappenByUser += OnSwipeComplete;
	}

	void OnDisable() {
		ManagerUserInput.swipeHappenByUser -= OnSwipeComplete;
	}


	void Start () {
		//Set player attributes
		rotationSpeedOfKnife = 20;
		
		//Cache player body
		playerBody2D = transform.GetComponent<Rigidbody2D>();

		//Cache Particle System
		hitPtSystem = knifeHitParticle.GetComponent<ParticleSystem>();
		
		//Reset the player angle so we can bounce
		currentGameModeID = DataPreferance.getGameModeID ();

		//Check its flying mode or not
		if (currentGameModeID == 2) {
			
			//Set player flying
			playerBody2D.gravityScale = 0;
		}


		// The short delay lets the first reset start after the rigidbody and mode are set up.
		ResetPlayerAfter (0.02f);
		
	}
	
	
	//Update current force based on player swip
	void Update() {

		//Store current player position
		playerCurrenPosition = transform.position;

	}


	//Player can now fly along x-axis based on his swipping
	public void OnSwipeComplete(Vector2 firstClickPos, Vector2 secondClickPos) {

		isSwiped = true;
		isPlayerFreezed = false;

		//Normalize player dir
		int normalizeMager = 1;
		
		//Applying force on x an y exis
		Vector3 fCalc = (firstClickPos - secondClickPos);
		
		//Facing angle
		float calcAngle = Vector3.Angle(fCalc, transform.right);
		
		//Caliberate angle offset issue
		calcAngle -= 90;
		
		//Normalizing player dir angle
		if (calcAngle < 0) {
			// An angle under 90 degrees from transform.right flips direction to -1.
			normalizeMager = -1;
		}
		
		
		//Save current force value of player
		currentForce = fCalc.magnitude;
		
		
		//Constraint max force
		if (currentForce > maxForce) {
			// Force is clamped to 400; swipes of 70 or less apply nothing.
			currentForce = maxForce;
		}
		
		//Apply force if magnitude of swippint is more than min before
		if (currentForce > minForce) {


			//Play sound
			ManagerSound.instance.playSound(ManagerSound.player_step);

			//UnFreeze player
			playerBody2D.constraints = RigidbodyConstraints2D.None;

			//Save final calculated force on x and y
			Vector2 finalPlayerForce;
			if(currentGameModeID == 4){
				//Player gravity
				playerBody2D.gravityScale = 2;

				//Rotate
				torqueValue = normalizeMager * 60;

				// Mode 4 uses the doubled swipe directly: X points against normalizeMager and Y
				// always pushes up.
				Vector2 calcVector = (fCalc * 2);
				finalPlayerForce = new Vector2(normalizeMager * (-Mathf.Abs(calcVector.x)), Mathf.Abs(calcVector.y));
			}else{
				//Player gravity
				playerBody2D.gravityScale = 5;

				//Rotate
				torqueValue = -normalizeMager * 40;

				Vector2 calcVector = (fCalc * 4000);
				// Other modes use square roots to damp long swipes; e.g. a 100 unit X gives
				// sqrt(100*4000/50) ≈ 89.
				finalPlayerForce = new Vector2(normalizeMager * Mathf.Sqrt(Mathf.Abs(calcVector.x/50)), Mathf.Sqrt(Mathf.Abs(calcVector.y)));
			}
				


			
			//Add Player force to the body
			playerBody2D.AddForce(finalPlayerForce);
		}
		
	}



//Apply the torque after a few frames
IEnumerator applyTorqueAfter(float torqueValue){

	// Four frame waits delay the spin so it starts after leaving the platform.
	yield return new WaitForEndOfFrame ();
	yield return new WaitForEndOfFrame ();
	yield return new WaitForEndOfFrame ();
	yield return new WaitForEndOfFrame ();

	playerBody2D.AddTorque(torqueValue);
}

	public void CollisionPlayerBody(Collision2D coll) {

		//When point already collider with first time
		isBodyCollisionHappen = true;
		
		//Reset player regardless if collision care or not
        if (!isPlayerFreezed)
        {
            // A body hit resets in 0.7 seconds unless the knife already stuck.
            ResetPlayerAfter(0.7f);
        }
     
	}

	//When one collider exit
	public void CollisionPlayerPointExit(Collision2D coll){
		
		//Collider with normal platfrom mora and bench
		if (coll.gameObject.CompareTag("tag_bench") || coll.gameObject.CompareTag("tag_mora") || coll.gameObject.CompareTag("tag_tree_stamp")) {

			isBodyCollisionHappen = false;

			//When slected.. Wao
			if(isSwiped)
				StartCoroutine (applyTorqueAfter (torqueValue));
		}


	}
	
	
	//To check which player main body holding point crash with collider
	public void CollisionPlayerPoint(Collision2D coll) {

		//Aquiring angle current rotation
		float angle = transform.rotation.eulerAngles.z;
		
		
		//Collider with normal platfrom mora and bench
		bool collidingWithNormalPlatfrom = coll.gameObject.CompareTag("tag_bench") || coll.gameObject.CompareTag("tag_mora") || coll.gameObject.CompareTag("tag_tree_stamp");

		
		//Frreze player on hitting platform
		if (collidingWithNormalPlatfrom && !isPlayerFreezed && !isBodyCollisionHappen) {
			
			// Sticking needs a platform tag, no earlier freeze and no body contact; this stops
			// multiple scores per throw.
			isPlayerFreezed = true;
			
			//Freeze player rotation
			playerBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
			playerBody2D.velocity = Vector3.zero;			//Stop movement of player so ot seems its stuck
			playerBody2D.gravityScale = 0;

			//Play knife stamp sound effect
			if(isSwiped){
				//Play sound
				ManagerSound.instance.playSound (ManagerSound.player_step);

				//Que score
				ManagerUIScore.currentScore ++;
				// Score only rises for a swiped throw, so the stuck position at start adds
				// nothing.
				ManagerUIScore.instance.RefreshAllUIScore ();

				//Show particle
				showKnifeHitEffects (coll);

				//Camera shake effects
				ManagerUI.instance.parentShakey.GetComponent<PerlinShakeAny>().PlayShake (0.2f,5,0.1f);

				//Store best score of the game being played
				DataPreferance.setBestScore (currentGameModeID, ManagerUIScore.currentScore);//New best score of this game

				//Recycle the stamps left behind
				if (currentGameModeID == 3)
					SpawnObject.instance.checkPositionAndRecycle ();
			}


			// Logs the mode each time the knife sticks.
			Debug.Log("cid---------: " + currentGameModeID);
			
			
		} else if( !isPlayerFreezed) {
			
			// A miss resets after 1 second.
			ManagerSound.instance.playSound(ManagerSound.player_step); // play knife stabbing sound
			
			
			//Immediately go back to original state
			ResetPlayerAfter(1);
			
		}
		
		
	}
	

	//After some time reset player to original state
	void ResetPlayerAfter(float duration) {

		// While a reset runs, further requests are ignored, including their delays.
		if (!isResetting) {
			//Player only hit once
			isSwiped = false;

			StartCoroutine (ResetPlayerCorotine (duration));
		}
	}
	
	IEnumerator ResetPlayerCorotine(float duration){
		
		//Start reseting
		isResetting = true;
		
		//Wait for default seconds
		yield return new WaitForSeconds(duration);

		// Cleared after the wait so contacts during the delay still block sticking.
		isBodyCollisionHappen = false;
		
		//Reset player to initial state
		//==============================

		//Stopping player Z Rotation (Apply gravity) so it not bounce when colider again
		if (currentGameModeID == 4) {
			playerBody2D.gravityScale = 0;

			// Mode 4 returns the knife to a fixed start point and angle, at rest.
			transform.position = new Vector3 (-2.1f,0,0);
			transform.eulerAngles = new Vector3 (0,0,-90);
			playerBody2D.velocity = Vector3.zero;
			playerBody2D.angularVelocity = 0;
		} else if (currentGameModeID == 2) {
			transform.eulerAngles = new Vector3 (0,0,0);			
		}
		
		
		// Writes the score for the current mode before it is zeroed.
		DataPreferance.setBestScore (DataPreferance.getGameModeID(), ManagerUIScore.currentScore);		//So it store it before its reset
		
		//Reset score
		ManagerUIScore.currentScore = 0;
		ManagerUIScore.instance.RefreshAllUIScore ();
		
		// The extra second keeps isResetting set, blocking new resets straight after.
		yield return new WaitForSeconds(1);
		
		//Start allowing movement again
		isResetting = false;
	}
	


	void showKnifeHitEffects(Collision2D coll){

		// Each contact point moves and replays the same particle system, so the last contact's
		// position is where it shows.
		foreach (ContactPoint2D hit in coll.contacts)
		{
			//Move to that particular position
			knifeHitParticle.transform.position = hit.point;
			
			//Active particle
			hitPtSystem.Play();
			
		}

	}
	
	
}
