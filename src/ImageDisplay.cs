using UnityEngine;

/// <summary>
/// Draws the image of the SwipeControl's current page over the screen, when that image is set.
/// </summary>
[System.Serializable]
public class ImageDisplay : MonoBehaviour {
	public Texture2D[] img = new Texture2D[5];

	public virtual void OnGUI () {
		SwipeControl swipe = (SwipeControl)GetComponent("SwipeControl");
		Texture2D image = img[swipe.currentValue];
		if (image != null) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image);
		}
	}
}
