/*
 * A persistent singleton that turns left mouse button presses into a tap event and releases into a
 * swipe event carrying the press and release positions.
 */
using System;
using UnityEngine;

public class ManagerUserInput : MonoBehaviour {

	public static ManagerUserInput instance;

	public static event Action<Vector2> tapHappenByUser;
	public static event Action<Vector2,Vector2> swipeHappenByUser;

	Vector2 firstClickPos;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			firstClickPos = Input.mousePosition;
			tapHappenByUser?.Invoke (firstClickPos);
		}
		if (Input.GetMouseButtonUp(0)) {
			Vector2 lastClickPos = Input.mousePosition;
			// Fires on every release, even without movement, so the two points can be equal.
			swipeHappenByUser?.Invoke (firstClickPos, lastClickPos);
		}
	}

}
