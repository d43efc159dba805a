using System.Collections;
using UnityEngine;

// Tweens of this object's position, scale and rotation; a new tween of a kind replaces the running one of that kind.
public class FineTween : MonoBehaviour {

	// True while a move runs; set it false to stop the move
	public bool isMoveEnable;
	Coroutine moveRoutine, scaleRoutine, rotateRoutine;

	// A from of zero starts where the object is now; with isLoop the tween goes to and back, back eased by easeBack
	public void doMove(Vector3 from, Vector3 to, float time, float delay, Util_Easing.Ease ease, bool isLoop = false, Util_Easing.Ease easeBack = Util_Easing.Ease.Linear) {
		isMoveEnable = true;
		moveRoutine = restart(moveRoutine, runTween(0, from, to, false, time, delay, ease, isLoop, easeBack));
	}

	public void doScale(Vector3 from, Vector3 to, float time, float delay, Util_Easing.Ease ease, bool isLoop = false, Util_Easing.Ease easeBack = Util_Easing.Ease.Linear) {
		scaleRoutine = restart(scaleRoutine, runTween(1, from, to, false, time, delay, ease, isLoop, easeBack));
	}

	// To toEuler, or by toEuler with isRelative
	public void doRotation(Vector3 toEuler, float time, float delay, Util_Easing.Ease ease, bool isLoop, bool isRelative, Util_Easing.Ease easeBack) {
		rotateRoutine = restart(rotateRoutine, runTween(2, Vector3.zero, toEuler, isRelative, time, delay, ease, isLoop, easeBack));
	}

	Coroutine restart(Coroutine old, IEnumerator routine) {
		if (old != null) StopCoroutine(old);
		return StartCoroutine(routine);
	}

	// kind: 0 position, 1 scale, 2 euler angles
	IEnumerator runTween(int kind, Vector3 from, Vector3 to, bool isRelative, float time, float delay, Util_Easing.Ease ease, bool isLoop, Util_Easing.Ease easeBack) {
		if (delay > 0) yield return new WaitForSeconds(delay);
		Vector3 now = kind == 0 ? transform.position : kind == 1 ? transform.localScale : transform.eulerAngles;
		if (from == Vector3.zero) from = now;
		// An absolute rotation takes the short way round
		if (kind == 2) to = now + (isRelative ? to : new Vector3(shortAngle(to.x - now.x), shortAngle(to.y - now.y), shortAngle(to.z - now.z)));
		bool back = false;
		float t = 0;
		while (kind != 0 || isMoveEnable) {
			float p = time > 0 ? Mathf.Clamp01(t / time) : 1;
			Vector3 a = back ? to : from, b = back ? from : to;
			Util_Easing.Ease e = back ? easeBack : ease;
			Vector3 v = new Vector3(Util_Easing.Evaluate(e, a.x, b.x, p), Util_Easing.Evaluate(e, a.y, b.y, p), Util_Easing.Evaluate(e, a.z, b.z, p));
			if (kind == 0) transform.position = v; else if (kind == 1) transform.localScale = v; else transform.eulerAngles = v;
			if (p >= 1) {
				if (!isLoop) break;
				back = !back;
				t = 0;
			}
			yield return null;
			t += Time.deltaTime;
		}
		if (kind == 0) isMoveEnable = false;
	}

	static float shortAngle(float a) {
		a %= 360;
		return a > 180 ? a - 360 : a < -180 ? a + 360 : a;
	}
}
