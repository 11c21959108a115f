/*
 * ForSuperBall moves the glass object from InputManager to a fixed world position, deactivates the
 * first target and stops tweens on the other three.
 */
using UnityEngine;

[System.Serializable]
public class SBAppend20 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend20()
	{
        // Four slots are expected: one to hide and three to stop.
        targetObjects = new GameObject[4];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ForSuperBall()
	{
		GameObject glassObject = InputManager.GetGlassObject();
		glassObject.transform.position = new Vector3(-126.7436f, 30.77554f, -69.15402f);
		targetObjects[0].active = false;
		
		// iTween.Stop on a GameObject halts every tween running on it.
		iTween.Stop(targetObjects[1]);
		iTween.Stop(targetObjects[2]);
		iTween.Stop(targetObjects[3]);
	}

}
