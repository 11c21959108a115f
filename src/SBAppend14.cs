/*
 * After about one second, ForSuperBall applies the same negative X-axis torque to the rigidbodies
 * of both target objects.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SBAppend14 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend14()
	{
        targetObjects = new GameObject[2];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator ForSuperBall()
	{
		yield return new WaitForSeconds(1f * Time.timeScale);
		
		// Both slots must hold objects with a Rigidbody. The torque uses the default Force mode.
		targetObjects[0].GetComponent<Rigidbody>().AddTorque(-1250f, 0f, 0f);
		targetObjects[1].GetComponent<Rigidbody>().AddTorque(-1250f, 0f, 0f);
	}

}
