/*
 * ForSuperBall waits about 1.5 seconds, then pushes the first target's rigidbody along positive Z.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SBAppend17 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend17()
	{
        targetObjects = new GameObject[1];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator ForSuperBall()
	{
		yield return new WaitForSeconds(1.5f * Time.timeScale);
		
		// The force is applied once in the default Force mode, not continuously.
		targetObjects[0].GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 12500f));
	}

}
