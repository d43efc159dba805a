/*
 * Drives the basketball player. Taps launch it toward the hoop's side of the stage. An energy
 * timer drains while a scored game runs and refills on each basket. Contacts with the hoop's
 * guards, ring, floor, coins and success trigger feed scoring and a streak of trail effects. Input
 * and UI events arrive through static events subscribed in OnEnable, and other scripts read the
 * player's position from the static playerPosition. Two coroutines started in Start loop for the
 * object's lifetime: one toggles rain at random intervals and one wraps the player across the
 * stage edges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManagerPlayerBusket : MonoBehaviour {
	public GameObject gameManger;
	// Particles--------
	public ParticleSystem hitParticle;
	public ParticleSystem trailParticle0;
	public ParticleSystem trailParticle1;
	public ParticleSystem trailParticle2;
	public GameObject rainParticle;
	public GameObject magicPortal;
	public GameObject emptyRisingPoint;
    public GameObject hopNetCollider;
	
	private SpriteRenderer playerSpRanderer;
	public static Vector3 playerPosition = Vector3.zero;
	private Rigidbody2D playerBody2D;
	private bool isReverseTouch = false;
	/// <summary>
	/// forceSpeed is the upward push of each tap and horizontalSpeed the sideways one;
	/// horizontalDirection is -1 or 1 and is set again on every tap.
	/// </summary>
	private float forceSpeed = 700, horizontalSpeed = 170, horizontalDirection = -1 ;
	/// <summary>
	/// Energy is counted in seconds because LateUpdate subtracts Time.deltaTime, so with fullEnergy
	/// 8 the player has about 8 s between baskets.
	/// </summary>
	private float fullEnergy = 8, currentEnergy;
	private bool isScoreLocked = false;

	/// <summary>
	/// Streak level read by playTrailEffects, which raises it on clean baskets and can reset it to
	/// 0.
	/// </summary>
	private int trailState = 0;
	private int stepAfterFloorTouch = 0; 
	/// <summary>
	/// Ring contacts minus back-guard contacts since the last basket, so it can go negative; three
	/// or more stop the streak from growing.
	/// </summary>
	private int outsideBallTouches = 0;
	private bool isBackGuardTouches = false;
	
	private ManagerGameCam componontGameCam;
	private SpawnObjectL1 componontSpawnObjectL1;

	/// <summary>
	/// Refills the energy value at once but animates the bar from empty to full over about
	/// 1/howFast seconds; 1.1 gives roughly 0.9 s.
	/// </summary>
	private IEnumerator resetEnergyToFull(float howFast){
		currentEnergy = fullEnergy;
		float tempEnergy = 0;
		while (tempEnergy < 1) {
			tempEnergy += Time.deltaTime * howFast;
			ManagerUI.instance.updateEnergyBar(Util_Easing.EaseInOutSine(0, 1, tempEnergy));
			yield return null;
		}
	}
	
	void Awake() {	
		componontGameCam = gameManger.GetComponent<ManagerGameCam>();
		componontSpawnObjectL1 = gameManger.GetComponent<SpawnObjectL1>();
		playerSpRanderer = transform.Find("PlayerSprite").GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Handlers are removed in OnDisable so the static events stop calling this player once it is
	/// disabled.
	/// </summary>
	private void OnEnable(){
		ManagerUserInput.tapHappenByUser += onTapByUser;
		ManagerUserInput.swipeHappenByUser += onSwipeByUser;
		ManagerUI.afterGameStart += refreshAtGameStart;
		ManagerUI.afterPlayerRestart += refreshAtGameStart;
		ManagerCrtrSelection.CrtrChangedHappend += refreshCharacter;
		
	}
	
	private void OnDisable() {
		ManagerUserInput.tapHappenByUser -= onTapByUser;
		ManagerUserInput.swipeHappenByUser -= onSwipeByUser;
		ManagerUI.afterGameStart -= refreshAtGameStart;
		ManagerUI.afterPlayerRestart -= refreshAtGameStart;
		ManagerCrtrSelection.CrtrChangedHappend -= refreshCharacter;	
	}
	
	void refreshAtGameStart(){
		StartCoroutine(resetEnergyToFull(1.1f));
	}
	
	void refreshCharacter() {
		playerSpRanderer.sprite = ManagerCrtrSelection.instance.getCurrentCrtrImage(DataPreferance.getSelectedCrtrId());
	}
	
	void Start(){
		
	
		// Resets the per-run basket count and picks a target of 12 to 17, since the integer
		// Random.Range excludes 18.
		ManagerUIScore.currentSuccess = 0;
		ManagerUIScore.estimateSuccess = Random.Range(12, 18);
		refreshCharacter();
		magicPortal.SetActive(false);
		playerBody2D = GetComponent<Rigidbody2D>();

		if (DataPreferance.currentGameState == DataPreferance.GameState.Running) {
			ManagerUI.instance.onPlayerRestart();
		}
		StartCoroutine(RoutineRain());
		StartCoroutine(wrapAroundScreenEdges());
	}
	
	/// <summary>
	/// Loops forever: 15 to 59 s dry, then 15 to 29 s of rain, with the integer upper bounds
	/// excluded.
	/// </summary>
	private IEnumerator RoutineRain() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(15, 60));
			rainParticle.SetActive(true);
			yield return new WaitForSeconds(Random.Range(15, 30));
			rainParticle.SetActive(false);
		}
	}
	
	void Update() {
		// wrapAroundScreenEdges reads this value after Update in the same frame.
		playerPosition = transform.position;
	}

    /// <summary>
    /// When the player passes 0.3 units beyond either stage edge, it is placed exactly on the
    /// opposite threshold, and the strict comparisons keep it from jumping back next frame. The
    /// hoop cloth is switched off for the move and on again right after.
    /// </summary>
    private IEnumerator wrapAroundScreenEdges() {
        while (true) {
			yield return null;
            if (playerPosition.x < -ManagerGameCam.stageDimension.x - 0.3f) {
				
                componontSpawnObjectL1.enableDisableHoopCloth(false);
                transform.position = new Vector3(ManagerGameCam.stageDimension.x + 0.3f, transform.position.y, transform.position.z);
                componontSpawnObjectL1.enableDisableHoopCloth(true);
            }
            else if (playerPosition.x > ManagerGameCam.stageDimension.x + 0.3f) {
				
                componontSpawnObjectL1.enableDisableHoopCloth(false);
                transform.position = new Vector3(-ManagerGameCam.stageDimension.x - 0.3f, transform.position.y, transform.position.z);
                componontSpawnObjectL1.enableDisableHoopCloth(true);
            }
        }
    }
	
	void LateUpdate () {
		// Energy drains only after the first point and while running, so the opening has no timer;
		// the -0.3 threshold gives a short grace after the bar hits zero.
		if (ManagerUIScore.currentScore > 0 && DataPreferance.currentGameState == DataPreferance.GameState.Running)
		{
			currentEnergy -= Time.deltaTime;	
			if (currentEnergy < -0.3f)
			{
				currentEnergy = 0;
				ManagerUI.instance.onPlayerDie();
			}
			ManagerUI.instance.updateEnergyBar(currentEnergy / fullEnergy);
		}

	}
	
	public void onTapByUser(Vector2 tapPosition) {	
        // The sideways push points toward the half of the stage holding the hoop, wherever the tap
        // lands.
        if (SpawnObjectL1.currentHopPosition.x < 0) {
		    horizontalDirection = -1;
        }
        else {
            horizontalDirection = 1;
        }

		if (DataPreferance.currentGameState == DataPreferance.GameState.Running && currentEnergy > 0) {
			ManagerSound.instance.playSound( ManagerSound.player_step );
			stepAfterFloorTouch++;


			float force = forceSpeed;
			// On the third tap since a floor touch, and when the score manager reports non-normal
			// behaviour, the lift becomes 910 if the hoop is left of the player and 490 otherwise
			// (700 times 1.3 or 0.7).
			if (!ManagerUIScore.instance.isNormalBehave() && stepAfterFloorTouch == 3) {
				if (SpawnObjectL1.currentHopPosition.x < playerPosition.x) {
					force = forceSpeed * 1.3f;
					
				}
				else {
					force = forceSpeed * 0.7f;
				}
			}

			// Clearing velocity first makes each tap give the same jump, whatever the player's
			// speed at that moment.
			playerBody2D.velocity = Vector3.zero;
			playerBody2D.AddForce(new Vector2(horizontalDirection * horizontalSpeed, force));
			Debug.Log("force----: " + force);
			
			
			playTrailEffects(false);
		}
	}
	public void onSwipeByUser(Vector2 firstClickPos, Vector2 secondClickPos)
	{
		// A drag longer than 200 always pauses the game; the tap tutorial is shown only when the
		// game was running.
		if ((firstClickPos - secondClickPos).magnitude > 200) 
		{				
			if (DataPreferance.currentGameState == DataPreferance.GameState.Running)
			{
				ManagerTutorial.instance.ShowTutorialDoTap();
				
			}
			DataPreferance.currentGameState = DataPreferance.GameState.Pause;
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.CompareTag( "tag_guard_back")) {
			outsideBallTouches -= 1;
			isBackGuardTouches = true;
		}    
		if(coll.gameObject.CompareTag( "tag_guard_ring")) {
			outsideBallTouches += 1;
		} 
		// Floor contact restarts the tap count used by the third-tap force rule.
		if(coll.gameObject.CompareTag( "tag_boundary")) {
			stepAfterFloorTouch = 0;
		}    
        
	}

	void OnTriggerEnter2D(Collider2D coll) {	
		// For 1.2 s after a fault trigger, isReverseTouch stops a success trigger from counting.
		if(coll.gameObject.CompareTag("tag_success") && !isReverseTouch && DataPreferance.currentGameState == DataPreferance.GameState.Running) {
			// Checked before the increment, so from the eleventh basket on the energy refills to 5
			// s instead of 8.
			if (ManagerUIScore.currentSuccess == 10 ) {
				fullEnergy -= 3;
			}
			currentEnergy = fullEnergy;
			
			Camera.main.GetComponent<PerlinShakeCam>().PlayShake( 0.2f, 10.0f, 0.05f);
			ManagerUIScore.currentSuccess += 1;
			ManagerUIScore.instance.addToScoreAndRefresh(1, true, true, 0, emptyRisingPoint.transform.position);
			
			
			componontSpawnObjectL1.changeBusketHopPosition(1);
			ManagerSound.instance.playSound( ManagerSound.player_success );
			playTrailEffects(true);
			
		    // One random index picks from every color array, so each must be at least as long as
		    // bgTopColors.
		    int bgThemeNum = Random.Range(0, DataConstants.bgTopColors.Length);
            componontGameCam.changeColorsOfBackground(DataConstants.convertToColor(DataConstants.bgTopColors[bgThemeNum]), 
                DataConstants.convertToColor(DataConstants.bgBottomColors[bgThemeNum]), 0.5f);
            
            componontGameCam.changeColorOfForeground(DataConstants.convertToColor(DataConstants.foregroundColors[bgThemeNum]), 0.5f);
            componontGameCam.changeGlowFog_1_color(DataConstants.convertToColor(DataConstants.GlowFog_1Colors[bgThemeNum]), 0.5f);
            componontGameCam.changeGlowFog_2_power(0.15f, 2.0f);
           
		}

		// Coins touched during the 3 s lock are not collected.
		if(coll.gameObject.CompareTag("tag_coin") && !isScoreLocked) {
			StartCoroutine(lockScoreForSeconds(3));
			
			
			ManagerSound.instance.playSound( ManagerSound.collect_item );
			StartCoroutine(collectGameCoinAnimation(coll));
			
			
			ManagerUIScore.instance.addToTotalCoinWithAnim(1, 1f, false);
		}

		if(coll.gameObject.CompareTag("tag_fault")) {
			StartCoroutine(lockReverseTouchForSceond());
		}

	}
	
	private IEnumerator lockScoreForSeconds(float theTime) {
		isScoreLocked = true;
		yield return new WaitForSeconds(theTime);
		isScoreLocked = false;
	}
	
	private IEnumerator lockReverseTouchForSceond() {
		isReverseTouch = true;
		yield return new WaitForSeconds(1.2f);
		isReverseTouch = false;
	}

	/// <summary>
	/// Called with false on each tap and true on each basket. For a clean basket at streak 2, the
	/// third trail shows, the hoop is not flipped, and the streak becomes 3.
	/// </summary>
	private void playTrailEffects(bool isBasketSuccess) {
		if(trailState == 0) {
			trailParticle0.Play();
		}
		else if (trailState == 1 ||trailState == 2) {
			trailParticle1.Play();
			if (trailState == 2) {
				magicPortal.SetActive(true);
			}
		}
			
		if (isBasketSuccess) {
			if(trailState >= 2) {
				trailParticle2.gameObject.SetActive(true);
				if (trailState >= 3) {
					componontSpawnObjectL1.FlipTopBlackHoop();
				}
                // Touching the back guard before a basket resets the streak and hides the portal,
                // third trail and rain, except during the first-run phase.
                if (isBackGuardTouches && !DataPreferance.eachFirstRun) {
					trailState = 0;
					magicPortal.SetActive(false);
					trailParticle2.gameObject.SetActive(false);
					rainParticle.SetActive(false);
					
					
				}

			}
				
			// Runs after a possible reset, so a reset streak can rise to 1 on the same basket.
			if (outsideBallTouches < 3 || DataPreferance.eachFirstRun){
				hitParticle.Play();
				trailState++;
			}
			// The first-run phase ends once the streak passes 4.
			if(trailState > 4 && DataPreferance.eachFirstRun) {
				DataPreferance.eachFirstRun = false;
			}
			isBackGuardTouches = false;
			outsideBallTouches = 0;
		}
	}
	

	private IEnumerator collectGameCoinAnimation(Collider2D coll) {
		yield return null;
		coll.gameObject.GetComponent<FineTween>().doMove(Vector3.zero, new Vector3(2.32f, 7.8f, 0), 0.8f, 0, 
		   Util_Easing.Ease.EaseInOutSine, false, Util_Easing.Ease.EaseInOutSine);
		yield return new WaitForSeconds(0.8f);
		coll.gameObject.SetActive(false);
	}
}
