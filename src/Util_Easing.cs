/*
 * Maps a progress value from 0 to 1 onto a value from start to end along an easing curve. Evaluate
 * picks the curve by Ease, so FineTween can ease each axis on its own; Linear and any unlisted
 * value fall to the straight-line default.
 */
using System;
using UnityEngine;

// Standard easing equations, each from start to end as value goes from 0 to 1.
public static class Util_Easing {

	public enum Ease { Linear, EaseOutSine, EaseInOutSine, EaseOutBack, EaseOutElastic, EaseInBounce }

	public static float EaseOutSine(float start, float end, float value) {
		return start + (end - start) * Mathf.Sin(value * MathF.PI * 0.5f);
	}

	public static float EaseInOutSine(float start, float end, float value) {
		return start - (end - start) * 0.5f * (Mathf.Cos(MathF.PI * value) - 1);
	}

	// Any Ease (used by FineTween)
	public static float Evaluate(Ease ease, float start, float end, float value) {
		switch (ease) {
			case Ease.EaseOutSine: return EaseOutSine(start, end, value);
			case Ease.EaseInOutSine: return EaseInOutSine(start, end, value);
			// Overshoots end, then settles on it. With start 0, end 1 and value 0.8: v is -0.2, so
			// 0.04 × (-0.540 + 1.702) + 1 gives about 1.046. At value 1, v is 0 and the result is
			// exactly end.
			case Ease.EaseOutBack:
				float v = value - 1;
				return start + (end - start) * (v * v * (2.70158f * v + 1.70158f) + 1);
			case Ease.EaseOutElastic:
				if (value <= 0 || value >= 1) return value <= 0 ? start : end;
				return start + (end - start) * (MathF.Pow(2, -10 * value) * Mathf.Sin((value - 0.075f) * 2 * MathF.PI / 0.3f) + 1);
			// Mirrors outBounce in time, so the bounces come at the start. At value 0,
			// outBounce(1) gives 0.0156 + 0.9844 = 1, so the result is start.
			case Ease.EaseInBounce: return start + (end - start) * (1 - outBounce(1 - value));
			default: return start + (end - start) * value;
		}
	}

	// Bounce shape, 0 to 1
	static float outBounce(float t) {
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
