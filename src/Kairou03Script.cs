/*
 * Show sends an "AnimationB" message to every GameObject in objects; Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class Kairou03Script : MonoBehaviour {
	public GameObject[] objects;

    public Kairou03Script()
	{
        objects = new GameObject[1];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Show()
	{
		for (int i = 0; i < objects.Length; i++) {
			// Every slot must hold an assigned object.
			objects[i].SendMessage("AnimationB");
		}
	}

}
