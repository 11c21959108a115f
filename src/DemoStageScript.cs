/*
 * Plays an automatic demo shot, then loads the title scene. Start fades the title mask and loading
 * overlay out when they exist and launches StartDemo. StartDemo runs the game at seven times
 * speed, spawns and launches a ball, plays audio, fades the overlays back in and loads "01.Title".
 */
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class DemoStageScript : MonoBehaviour {
	public GameObject ballOBJ;

	private GameObject _ball;
	private GameObject _titleMask;
	private GameObject _loading;
	
	public void Start() {
		_titleMask = GameObject.Find( "GUI_defaultTitle" );

		if(_titleMask!=null)	{

			_loading = GameObject.Find( "GUI_Loading" );
			if(_loading!=null)	{
				iTween.FadeFrom(
					_loading,
					new Hash {
						{ "alpha", 1.0f }
					}
				);
		
				iTween.FadeTo(
					_loading,
					new Hash {
						{ "alpha", 0.0f },
						{ "time", 0.01f*Time.timeScale }
					}
				);
			}

			iTween.FadeFrom(
				_titleMask,
				new Hash {
					{ "alpha", 1.0f }
				}
			);
		
			iTween.FadeTo(
				_titleMask,
				new Hash {
					{ "alpha", 0.0f },
					{ "time", 0.5f*Time.timeScale }
				}
			);
		}
		
		StartCoroutine( StartDemo() );
	}
	
	public void Update() {
		
	}

	// MAIN //////////////////////////////
	public IEnumerator StartDemo() {
		// Every later wait multiplies by this scale, so 0.5f * 7 is 3.5 scaled seconds, about 0.5
		// real seconds, while physics runs seven times faster.
		Time.timeScale = 7;
		yield return new WaitForSeconds(0.5f * Time.timeScale);
	
		
		_ball = (GameObject)UnityEngine.Object.Instantiate(ballOBJ, new Vector3(0,77.8383f,41.49889f), this.gameObject.transform.rotation	);
		

		GameObject lod1;
		GameObject lod2;
		GameObject lod3;
		
		lod1 = GameObject.Find("ball_lod1");
		// Setting sharedMaterial changes every renderer that uses that material, not only this
		// ball.
		lod1.GetComponent<Renderer>().sharedMaterial.color	= Color.white ;

		lod2 = GameObject.Find("ball_lod2");
		lod2.GetComponent<Renderer>().sharedMaterial.color	= Color.white ;

		lod3 = GameObject.Find("ball_lod3");
		lod3.GetComponent<Renderer>().sharedMaterial.color	= Color.white ;

		
		_ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
		_ball.GetComponent<Rigidbody>().AddForce(0, 0, -800);
		// Both messages go to the spawned ball's components and fail if no component receives
		// them.
		_ball.SendMessage("SetBallId",0);
		_ball.SendMessage("Activate");

		yield return new WaitForSeconds(1.3f * Time.timeScale);
		this.GetComponent<AudioSource>().Play();

		yield return new WaitForSeconds(1 * Time.timeScale);

		// Brings the title mask back to opaque before the scene changes.
		if(_titleMask!=null)	{
			iTween.FadeTo(
				_titleMask,
				new Hash {
					{ "alpha", 1.0f },
					{ "time", 0.5f*Time.timeScale }
				}
			);
		}

		yield return new WaitForSeconds(0.5f * Time.timeScale);

		if(_loading!=null)	{
			iTween.FadeTo(
				_loading,
				new Hash {
					{ "alpha", 1.0f },
					{ "time", 0.01f*Time.timeScale }
				}
			);
		}

		yield return new WaitForSeconds(0.01f * Time.timeScale);
		// Runs after the loading overlay is shown again.
		LoadTitle();
	}
	
	public void LoadTitle(){
		Application.LoadLevel("01.Title");
	}
}
