/*
 * ForSuperBall forces the first target's rigidbody to sleep, so physics stops moving it until it
 * is woken.
 */
using UnityEngine;

[System.Serializable]
public class SBAppend28 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend28()
	{
        targetObjects = new GameObject[1];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ForSuperBall()
	{
		targetObjects[0].GetComponent<Rigidbody>().Sleep();
	}

}
