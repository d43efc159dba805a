/*
 * Shakes this transform with noise for a set duration, at full strength for the first half and
 * fading to none by the end, then puts it back where it started.
 */
using System.Collections;
using UnityEngine;

public class PerlinShakeAny : MonoBehaviour {
  public void PlayShake(float duration, float speed, float magnitude) {
    StartCoroutine(Shake(duration, speed, magnitude));
  }
  //==
  private IEnumerator Shake(float duration, float speed, float magnitude) {
    float elapsed = 0.0f; //-start from zero
    Vector3 originalPos = transform.position;
    //-start with randomPosition
    float randomStart = Random.Range(-1000.0f, 1000.0f);

    while (elapsed < duration) {
      elapsed += Time.deltaTime;
      //---
      float percentComplete = elapsed / duration;
      // For example, at 75% done: 1 - clamp(0.5) = 0.5, so half the magnitude is applied.
      float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);
      //-map noise between -1 and 1
      float alpha = randomStart + speed * percentComplete;
      // The *2-1 step maps a 0..1 value into -1..1, and each axis samples along its own noise
      // line.
      float x = (Util.Noise.GetNoise(alpha, 0.0f, 0.0f) * 2.0f - 1.0f);
      float y = (Util.Noise.GetNoise(0.0f, alpha, 0.0f) * 2.0f - 1.0f);
      float z = (Util.Noise.GetNoise(0.0f, 0.0f, alpha) * 2.0f - 1.0f);
      x *= magnitude * damper;
      y *= magnitude * damper;
      z *= magnitude * damper;
      transform.position = originalPos + new Vector3(x, y, z);
      yield return null;
    }
    //-reset
    transform.position = originalPos;
  }
}
