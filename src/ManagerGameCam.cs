using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the camera along X and animates colours and glow power on renderers found as camera
/// children.
/// </summary>
public class ManagerGameCam : MonoBehaviour {
	
	
	//Main camera
	public Camera gameCamera;
	/// <summary>
	/// World position of the screen's top-right corner, computed once in Awake.
	/// </summary>
	public static Vector3 stageDimension;
	/// <summary>
	/// Camera X offset at startup, added to the target X so the original offset is kept while
	/// following.
	/// </summary>
	private float camEdgeX;
	

	//Other dynamic renderer
	Renderer rendBackground;
	Renderer rendForeground;
	Renderer rendGlowFog1;
	Renderer rendGlowFog2;
	
	
	
	//Common API call
	public void changeColorOfForeground(Color toColor, float speed){
		changeColorOfRenderer(rendForeground, toColor, speed);
	}
	
	//Commom API call
	public void changeGlowFog_1_color(Color toColor, float speed){
		changeColorOfRenderer(rendGlowFog1, toColor, speed);	
	}
	
	//Commom API call
	public void changeGlowFog_2_power(float toPower, float speed){
		ChangeGlowPowerOfRenderer(rendGlowFog2, toPower, speed);
	}
	
	
	//Allocate camera start position and x edge
	void Awake(){
		
		//Calcuate screen dimension
		stageDimension = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		
		//Store camera pos
		camEdgeX = gameCamera.transform.position.x;
	}
	
	
	void Start () {
		//Get child gameobjects
		rendBackground = gameCamera.transform.Find("Background").GetComponent<Renderer>();
		rendForeground = gameCamera.transform.Find("Foreground").GetComponent<Renderer>();
		// These child names must exist under the camera, or Find returns null and GetComponent
		// throws.
		rendGlowFog1 = gameCamera.transform.Find("GlowFog_1").GetComponent<Renderer>();	//This is for color change
		rendGlowFog2 = gameCamera.transform.Find("GlowFog_2").GetComponent<Renderer>();	//This is for power fadedOut
		
	}
	
	
	/// <summary>
	/// Only X follows the target; Y and Z stay where the camera already is.
	/// </summary>
	public void moveCameraToHere(Vector3 playerPos, float time) {
		
		//What position camera currently
		Vector3 currentPos = gameCamera.transform.position;
		
		//Calculate goal need to go
		Vector3 targetPos = new Vector3(playerPos.x + camEdgeX, currentPos.y, currentPos.z);
		
		//Initialize movement into effect
		StartCoroutine(transformCamera(currentPos, targetPos, time));
	}
	
	
	//Smoothly Move Camera
	IEnumerator transformCamera(Vector3 startPosition, Vector3 toPosition, float time) {
		// A time of 0 or less skips the loop and snaps straight to toPosition.
		float elapsedTime = 0;
		
		
		while (elapsedTime < time) {
			
			gameCamera.transform.position = Vector3.Lerp(startPosition, toPosition, (elapsedTime / time));
			elapsedTime += Time.deltaTime;
			
			// Steps about every 0.02 seconds rather than each frame; Lerp uses elapsed time, so
			// total duration stays close to time.
			yield return new WaitForSeconds(0.02f);
		}
		
		//Make sure its fits exactly there (loose some pixel as we use incremental addup)
		gameCamera.transform.position = toPosition;
	}
	
	
	//Smoothly lerp background color from animation
	public void changeColorsOfBackground(Color toColorTop, Color toColorBottom, float speed){
		
		// Calls are not cancelled, so overlapping requests start competing coroutines on the same
		// material.
		StartCoroutine (routineChangeBackgroundColor(toColorTop, toColorBottom, speed));
	}
	
	//Lerp route
	IEnumerator routineChangeBackgroundColor(Color toColorTop, Color toColorBottom, float speed){
		
		//Get color form render material
		Color currentTopColor = rendBackground.material.GetColor("_TopColor");
		Color currentBottomColor = rendBackground.material.GetColor("_BottomColor");
		
		//Float to progress
		float progress = 0.0f;
		
		//Check if whithin reach
		while (progress < 1.0f) {
			
			//Incrimental addup
			progress += Time.deltaTime * speed;
			
			//Lerping color values
			rendBackground.material.SetColor("_TopColor", Color.Lerp(currentTopColor, toColorTop, progress));
			rendBackground.material.SetColor("_BottomColor", Color.Lerp(currentBottomColor, toColorBottom, progress));
			
			
			// Lerp clamps progress at 1, so the last step lands exactly on the target colours.
			yield return null;
		}
		
	}
	
	
	
	
	//Smoothly lerp renderer color from animation
	public void changeColorOfRenderer(Renderer theRenderer, Color toColor, float speed){
		
		StartCoroutine (routineChangeRenderer (theRenderer, toColor, speed));
	}
	
	IEnumerator routineChangeRenderer(Renderer theRenderer, Color toColor, float speed){
		
		//Get color form render material
		Color currentColor = theRenderer.material.GetColor("_Color");
		
		//Float to progress
		float progress = 0.0f;
		
		//Check if whithin reach
		while (progress <= 1.0f) {
			
			//Incrimental addup
			progress += Time.deltaTime * speed;
			
			//Lerping color values
			theRenderer.material.SetColor("_Color", Color.Lerp(currentColor, toColor, progress));
			
			
			// Runs one extra step after reaching 1 because of <=; the clamped Lerp makes it
			// harmless.
			yield return null;
		}
		
	}
	
	//Update glow fog power
	public void ChangeGlowPowerOfRenderer(Renderer theRenderer, float toPower, float speed){
		StartCoroutine (routineChangeGlowPower (theRenderer, toPower, speed));
	}
	
	/// <summary>
	/// Pulses _Power up, holds 0.2 seconds, fades back to the starting value, then hides the
	/// object.
	/// </summary>
	IEnumerator routineChangeGlowPower(Renderer theRenderer, float toPower, float speed){
		
		//Activate the game object first
		theRenderer.gameObject.SetActive(true);
		
		//Get color form render material
		float initialPower = theRenderer.material.GetFloat("_Power");
		
		//Float to progress
		float progress = initialPower;
		
		//Check if whithin reach
		while (progress <= toPower) {
			
			//Incrimental addup
			progress += Time.deltaTime * speed;
			
			//Lerping power variable values with ease out sine
			theRenderer.material.SetFloat("_Power", Util_Easing.EaseOutSine(0, 1, progress));
			
			// A speed of 0 or below would never finish this loop.
			yield return null;
		}

		//Stay
		yield return new WaitForSeconds(0.2f);
		
		
		//Fadded back again
		while (progress >= initialPower) {
			
			//Incrimental addup
			progress -= Time.deltaTime * speed;					
			
			//Lerping power variable values
			theRenderer.material.SetFloat("_Power", progress);
			
			yield return null;
		}
		
		//Set back to initial stage
		theRenderer.material.SetFloat("_Power", initialPower);
		
		//De activate once complete
		theRenderer.gameObject.SetActive(false);
		
		
	}
	
}
