using System.Collections;
using UnityEngine;

// The basket level's hoop: it stands at one side of the screen and moves to the other after each basket.
public class SpawnObjectL1 : MonoBehaviour {

	// The hoop with its triggers, guards and net; it is built to stand on the right and face left
	public GameObject hoop;
	public Cloth hoopCloth;
	public GameObject topBlackHoop;
	public static Vector3 currentHopPosition;

	void Start() {
		placeHoop(1);
	}

	// Waits, as the ball is still in the net, then moves the hoop to the other side
	public void changeBusketHopPosition(int delay) {
		StartCoroutine(routineChangeHop(delay, currentHopPosition.x < 0 ? 1 : -1));
	}

	IEnumerator routineChangeHop(int delay, int side) {
		yield return new WaitForSeconds(delay);
		enableDisableHoopCloth(false);
		placeHoop(side);
		enableDisableHoopCloth(true);
	}

	// side 1 right, -1 left: a random height in the screen's upper middle, mirrored to face the middle
	void placeHoop(int side) {
		Vector3 stage = ManagerGameCam.stageDimension;
		hoop.transform.position = new Vector3(side * stage.x * 0.7f, stage.y * Random.Range(-0.1f, 0.4f), hoop.transform.position.z);
		Vector3 scale = hoop.transform.localScale;
		scale.x = side * Mathf.Abs(scale.x);
		hoop.transform.localScale = scale;
		currentHopPosition = hoop.transform.position;
	}

	public void enableDisableHoopCloth(bool enable) {
		hoopCloth.enabled = enable;
	}

	// Turns the top black hoop round its vertical axis
	public void FlipTopBlackHoop() {
		Vector3 euler = topBlackHoop.transform.eulerAngles;
		euler.y = (euler.y + 180) % 360;
		topBlackHoop.transform.eulerAngles = euler;
	}
}
