/*
 * ForSuperBall deactivates the first target together with its children, then moves the second
 * target forward.
 */
using UnityEngine;

[System.Serializable]
public class SBAppend23 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend23()
	{
        targetObjects = new GameObject[2];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ForSuperBall()
	{
		targetObjects[0].SetActiveRecursively(false);
		// Adding to the world position shifts it 24 units along world Z, relative to where it
		// currently is.
		targetObjects[1].transform.position = targetObjects[1].transform.position + new Vector3(0f, 0f, 24f);
	}

}
