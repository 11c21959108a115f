/*
 * Runs the trial-ending screen. Awake fades out the loading overlay, stretches the background to
 * fill the screen, scales both buttons by screen height over 512, then stores them. In Update, a
 * press over a button darkens it and records its index. The release restores its tint and acts on
 * it: button 0 starts LoadScene for the title scene, and button 1 opens a store page picked by
 * system language. LoadScene blocks input, optionally fades the overlay in, then loads the scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrialEndingScript : MonoBehaviour {
	private GameObject _loading;
	private GameObject[] _button = new GameObject[2];
	/// <summary>
	/// -1 means no button is held; 0 and 1 index _button.
	/// </summary>
	private int _selectedButton = -1;
	/// <summary>
	/// Only LoadScene sets this, and nothing clears it, so input stays off until the scene changes.
	/// </summary>
	private bool _isInputDisabled = false;
	private float _screenScale;

    public TrialEndingScript()
	{
    }

	public virtual void Awake()
	{
		// Float division; a 1024-pixel-high screen gives a ratio of 2.
		float ratio = Screen.height / 512f;
		_screenScale = ratio;
		
		_loading = GameObject.Find("GUI_Loading");
		if (_loading != null) {
			// The overlay is made opaque first and then faded to clear over about half a second.
			iTween.FadeFrom(_loading, new Hashtable{
				{"alpha", 1f},
			});
			iTween.FadeTo(_loading, new Hashtable{
				{"alpha", 0f},
				{"time", 0.5f * Time.timeScale},
			});
		}

		GameObject[] objects = new GameObject[3];
		objects[0] = GameObject.Find("GUI_trialEndingBG");
		objects[1] = GameObject.Find("GUI_btniTunesLink");
		objects[2] = GameObject.Find("GUI_btnBack");

		for (int i = 0; i < 3; i++) {
			if(i == 0) {
				// Rect is a struct, so each edit is made on a copy that must be written back to
				// pixelInset.
				Rect tmpRect = objects[i].GetComponent<GUITexture>().pixelInset;
				tmpRect.width = Screen.width;
				objects[i].GetComponent<GUITexture>().pixelInset = tmpRect;

				tmpRect = objects[i].GetComponent<GUITexture>().pixelInset;
				tmpRect.height = Screen.height;
				objects[i].GetComponent<GUITexture>().pixelInset = tmpRect;
			} else {
				Rect tmpRect = objects[i].GetComponent<GUITexture>().pixelInset;
				// Button layout is authored for a height of 512; at a ratio of 1.5, an x of 100
				// becomes 150.
				tmpRect.x = tmpRect.x * ratio;
				objects[i].GetComponent<GUITexture>().pixelInset = tmpRect;

				tmpRect = objects[i].GetComponent<GUITexture>().pixelInset;
				tmpRect.y = tmpRect.y * ratio;
				objects[i].GetComponent<GUITexture>().pixelInset = tmpRect;

				tmpRect = objects[i].GetComponent<GUITexture>().pixelInset;
				tmpRect.width = tmpRect.width * ratio;
				objects[i].GetComponent<GUITexture>().pixelInset = tmpRect;

				tmpRect = objects[i].GetComponent<GUITexture>().pixelInset;
				tmpRect.height = tmpRect.height * ratio;
				objects[i].GetComponent<GUITexture>().pixelInset = tmpRect;
			}
		}
		// The order differs from objects: index 0 is back and index 1 is the link, matching the
		// checks in Update.
		_button[0] = GameObject.Find("GUI_btnBack");
		_button[1] = GameObject.Find("GUI_btniTunesLink");
	}

	public virtual void Update()
	{
		if(_isInputDisabled) return;
		
		if(Input.GetMouseButtonDown(0)) {
			Vector3 mousePos = Input.mousePosition;
			// This reset means a press outside both buttons leaves nothing for the release to act
			// on.
			_selectedButton = -1;
			for(int i=0; i < 2; i++) {
				if(_button[i].GetComponent<GUITexture>().HitTest(mousePos)) {
					_selectedButton = i;
					iTween.ColorTo(_button[i], new Hashtable{
						{"r", 0.2f},
						{"g", 0.2f},
						{"b", 0.2f},
						{"time", 0.1f * Time.timeScale},
					});
					break;
				}
			}
		} else if(Input.GetMouseButtonUp(0) && _selectedButton >= 0) {
			// The release acts on the button chosen at press time, even if the pointer has left
			// it.
			iTween.ColorTo(_button[_selectedButton], new Hashtable{
				{"r", 0.5f},
				{"g", 0.5f},
				{"b", 0.5f},
				{"time", 0.3f * Time.timeScale},
			});
			
			if (_selectedButton == 0) {
				StartCoroutine(LoadScene("01.Title",true));
			} else if (_selectedButton == 1) {
				if(Application.systemLanguage.ToString() == "Japanese") {
					Application.OpenURL("http://itunes.apple.com/jp/app/id000000000?mt=8");
				}else{
					Application.OpenURL("http://itunes.apple.com/app/id000000000?mt=8");
				}
			}
			// Cleared so that a later release without a new press does nothing.
			_selectedButton = -1;
		}
	}

	public virtual IEnumerator LoadScene(string sceneName, bool isFadein)
	{
		_isInputDisabled = true;
		
		if(isFadein && _loading != null) {
			iTween.FadeTo(_loading, new Hashtable{
				{"alpha", 1f},
				{"time", 0.5f * Time.timeScale},
			});
			// Waits for the fade to finish before loading, with the same timeScale compensation.
			yield return new WaitForSeconds(0.5f * Time.timeScale);
		}
		
		// Without an overlay or fade, loading starts at once.
		Application.LoadLevel(sceneName);
	}

}
