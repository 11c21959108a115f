using UnityEngine;

/// <summary>
/// Pages through 0..maxValue with horizontal drags; a drag to the left shows the next page.
/// </summary>
[System.Serializable]
public class SwipeControl : MonoBehaviour {
	public int currentValue;
	public int maxValue;
	// A drag shorter than this, in screen pixels, leaves the page as it is.
	public float minSwipeDistance = 50;

	private float _startX;

	public virtual void Update () {
		if (Input.GetMouseButtonDown(0)) {
			_startX = Input.mousePosition.x;
		} else if (Input.GetMouseButtonUp(0)) {
			float dx = Input.mousePosition.x - _startX;
			if (Mathf.Abs(dx) < minSwipeDistance) return;
			currentValue += dx < 0 ? 1 : -1;
			if (currentValue < 0) currentValue = 0;
			if (currentValue > maxValue) currentValue = maxValue;
		}
	}
}
