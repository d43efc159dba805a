/*
 * Moves the player forward along z at a fixed speed while a finger drag or horizontal mouse motion
 * rolls it around its z axis, and spins an inner ball. It publishes its position through a static
 * field, and trigger contacts either collect a coin or end the run.
 */
using UnityEngine;

public class ManagerPlayerJet : MonoBehaviour {
	
	public static ManagerPlayerJet instance;
	public static Vector3 playerCurrenPosition;
	private float forwardSpeed = 10;
    public GameObject innerBall;
    public ParticleSystem trailParticle;
	
	private float timeCounter;
	private bool Direction ;
	private float posZ;
	private float roatationSpeed;
	private ParticleSystem PT_system;
	
	void Awake() {
		if (!instance) {
			instance = this;
		}
		else {
			Destroy(gameObject);
		}
		
	}
	
	private void Start() {
		
	}
    
	void Update() {
        innerBall.transform.Rotate(new Vector3(Time.deltaTime * 200 , 0,0));
		playerCurrenPosition = transform.position;
		// Forward travel is kept in posZ and written back each frame, leaving x and y unchanged.
		posZ += forwardSpeed * Time.deltaTime;
		
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved) {
				// A single moving touch turns the player by 0.42 degrees per unit of that frame's
				// drag; without exactly one touch, mouse X drives the turn at a scale of 120 per
				// second.
				roatationSpeed = touch.deltaPosition.x *0.42f;
			}
			else {
				roatationSpeed = 0;
			}
		}
		else {
			roatationSpeed = Input.GetAxis("Mouse X") * Time.deltaTime * 120 ;
		}
		
		transform.Rotate(new Vector3(0, 0, roatationSpeed));
		transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
		
		
	}
	
	
	/// <summary>
	/// A coin is collected and the run goes on; any other trigger contact ends the run.
	/// </summary>
	void OnTriggerEnter (Collider coll) {
		Debug.Log("Elmevo55----: " + coll.gameObject.tag);
		if(coll.gameObject.CompareTag("tag_coin")) {
			coll.gameObject.SetActive(false);
			ManagerUIScore.instance.addToTotalCoinWithAnim(1, 0, false);
			return;
		}
		forwardSpeed = 0;
		ManagerUI.instance.onPlayerDie();
		Destroy(gameObject);
		
	}
}
