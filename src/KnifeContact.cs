using UnityEngine;

/// <summary>
/// Sits on the knife's tip and body colliders and hands their contacts on to ManagerPlayer.
/// </summary>
public class KnifeContact : MonoBehaviour {

	//True on the tip collider, false on the body
	public bool isPoint;

	void OnCollisionEnter2D(Collision2D coll) {
		if (isPoint) {
			ManagerPlayer.instance.CollisionPlayerPoint(coll);
		} else {
			ManagerPlayer.instance.CollisionPlayerBody(coll);
		}
	}

	void OnCollisionExit2D(Collision2D coll) {
		if (isPoint) {
			ManagerPlayer.instance.CollisionPlayerPointExit(coll);
		}
	}
}
