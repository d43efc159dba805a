/*
 * Noise-based position shake with a static instance, so other code can call
 * PerlinShakeCam.instance.PlayShake without a reference.
 */
using System.Collections;
using UnityEngine;
//--
public class PerlinShakeCam : MonoBehaviour  {
  //--
  public static PerlinShakeCam instance;
  //---
  void Awake() {
    // The first component to wake becomes the instance, and later ones stay alive but are never
    // used through it.
    if (instance == null) {
      instance = this;
    }
  }
  //==
  public void PlayShake(float duration, float speed, float magnitude) {
    // Each coroutine saves the position at its own start, so a second shake started during one
    // restores to the displaced position.
    StartCoroutine(Shake(duration,speed,magnitude));
  }

  //==
  IEnumerator Shake(float duration, float speed, float magnitude) {
    float elapsed = 0.0f; //-start from zero

    Vector3 originalCamPos = transform.position;

    //-start with randomPosition
    float randomStart = Random.Range(-1000.0f, 1000.0f);

    while (elapsed < duration) {
      elapsed += Time.deltaTime;
      //---
      float percentComplete = elapsed / duration;
      // The damper is 1 until halfway, then falls linearly; for example, 90% done gives 1 - 0.8 =
      // 0.2.
      float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);
      //-map noise between -1 and 1
      float alpha = randomStart + speed * percentComplete;
      float x = (Util.Noise.GetNoise(alpha, 0.0f, 0.0f) * 2.0f - 1.0f);
      float y = (Util.Noise.GetNoise(0.0f, alpha, 0.0f) * 2.0f - 1.0f);
      float z = (Util.Noise.GetNoise(0.0f, 0.0f, alpha) * 2.0f - 1.0f);
      x *= magnitude * damper;
      y *= magnitude * damper;
      z *= magnitude * damper;
      transform.position = originalCamPos + new Vector3(x, y, z);
      yield return null;
    }
    //-reset
    transform.position = originalCamPos;
  }

}
