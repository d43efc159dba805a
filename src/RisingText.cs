/*
 * Floating text that rises at a steady speed and fades out, then deactivates itself so it can be
 * reused.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class RisingText : MonoBehaviour {
  
  public Color color = Color.white;
  private float alpha;
  private float decayFactor;
  private Vector3 crds_delta;
  private TextMesh tMash;

  //--
  public void setup(string points, float duration, float rise_speed) {    
    tMash.text = points;
    // For example, a duration of 2 gives a decay of 0.5 per second, so alpha reaches 0 in 2
    // seconds.
    decayFactor = 1.0f / duration;
    crds_delta.Set(0, rise_speed, 0);
  }

  /// <summary>
  /// Defaults are reset on every enable for pooled reuse, so setup must be called after activation
  /// or its values are overwritten.
  /// </summary>
  void OnEnable () {
    alpha = 1.0f;
    decayFactor = 0.5f;
    crds_delta.Set(0, 0.2f, 0);
    tMash = GetComponent<TextMesh>();
  }

  void Update () {
    alpha -= Time.deltaTime * decayFactor;
    tMash.color = new Color(color.r, color.g, color.b, alpha);
    if (alpha <= 0.0f) {
      gameObject.SetActive(false);
    }
    transform.Translate(crds_delta * Time.deltaTime);
  }
}
