/*
 * Once, on wake, when the screen is taller than 3:2, shrinks the camera viewport to a centred
 * horizontal band, then removes this component.
 */
using UnityEngine;

public class SingleCamera : MonoBehaviour
{
	private void Awake ()
	{
		Camera parent = this.gameObject.GetComponent<Camera> ();

		// 3:2 base aspect (height / width).
		float wantAspect = 0.6666667f;
		// current window's aspect.
		float currentAspect = (float)Screen.height / (float)Screen.width;

		if (wantAspect > currentAspect) {
		} else {
			// For 1080x1920, 0.6667/1.778 gives 0.375 height at y 0.3125.
			float negativeFill = wantAspect / currentAspect;

			parent.rect = new Rect (0, (1f - negativeFill) * 0.5f, 1f, negativeFill);
		}

		Destroy (this);
	}
}
