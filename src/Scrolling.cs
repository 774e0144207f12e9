/*
 * Places this object on the y axis by progress. Mathf.Lerp clamps progress to 0..1, so by default
 * 0 gives 3.1 and 1 gives -3.1.
 */
using UnityEngine;

public class Scrolling : MonoBehaviour {

	public static Scrolling Instance;

	public Vector2 scrollYRange = new Vector2(3.1f, -3.1f);


	void Awake () {
		Instance = this;
	}
	
	public void UpdateScrollProgress(float progress) {
		transform.position = Vector2.up * Mathf.Lerp(scrollYRange.x, scrollYRange.y, progress);
	}
}
