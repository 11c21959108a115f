/*
 * Runs a score-attack menu screen. On wake it fades out a loading overlay, starts the title music
 * if sound is enabled, scales the GUI textures to the screen height and caches five button
 * objects. A press hit-tests those buttons, darkens the one hit and stores its index. A release
 * restores that button's tint and acts on the index: it returns to the title, shows a ranking or
 * loads one of three stages. Scene loads run through a coroutine that blocks further input and
 * fades the overlay back in first.
 */
using UnityEngine;
using System.Collections;

public class ScoreAttackScript : MonoBehaviour {

	//ゲームセンターを使用できるかどうか
	[System.NonSerialized]
	public static bool _isGameCenterAvailable = false;

	GameObject 	_loading;
	GameObject[] _button = new GameObject[5];
	/// <summary>
	/// A value of -1 means no button is held; a press sets it and a release uses it and resets it.
	/// </summary>
	int 		_selectedButton = -1;
	bool		_isInputDisabled = false;

	float _screenScale;

	//------------------------------------------------------
	//初期化
	public void Awake () {

		// The layout is authored for a 512-pixel-tall screen, so a 1024-pixel-tall screen gives a
		// scale of 2, doubling each inset's position and size.
		float screenScale = Screen.height / 512.0f;
		_screenScale = screenScale;

		//ローディング画面
		_loading = GameObject.Find("GUI_Loading");
		if(_loading != null){
			iTween.FadeFrom(_loading, iTween.Hash("alpha", 1.0f));
			iTween.FadeTo(_loading, iTween.Hash("alpha", 0.0f, "time", 0.5f*Time.timeScale));
		}

		//BGM
		GameObject bgm = GameObject.Find("BGM_Title");
		if(bgm != null && !bgm.GetComponent<AudioSource>().isPlaying && PlayerPrefs.GetInt("SoundEnabled", 1) == 1){ bgm.GetComponent<AudioSource>().Play(); }

		//各GUIサイズ調整
		GameObject[] rArray_gui = { GameObject.Find("GUI_background"),
									GameObject.Find("GUI_title"),
									GameObject.Find("GUI_titleLine"),
									GameObject.Find("GUI_btnBack"),
									GameObject.Find("GUI_btnRanking"),
									GameObject.Find("GUI_btnSelectEasy"),
									GameObject.Find("GUI_btnSelectNormal"),
									GameObject.Find("GUI_btnSelectHard"),
									GameObject.Find("GUI_frame") };

		for(int i = 0; i < rArray_gui.Length; i++) {
			Rect inset = rArray_gui[i].GetComponent<GUITexture>().pixelInset;
			// Index 0 is the background, which is stretched to the full screen instead of scaled,
			// so it covers any aspect ratio.
			if (i == 0) {
				//背景画像はスクリーンサイズと同じに
				inset.width  = Screen.width;
				inset.height = Screen.height;
			} else {
				inset.x 		= inset.x * screenScale;
				inset.y 		= inset.y * screenScale;
				inset.width 	= inset.width  * screenScale;
				inset.height 	= inset.height * screenScale;
			}
			rArray_gui[i].GetComponent<GUITexture>().pixelInset = inset;
		}

		_button[0] 	= GameObject.Find("GUI_btnBack");
		_button[1] 	= GameObject.Find("GUI_btnRanking");
		_button[2] 	= GameObject.Find("GUI_btnSelectEasy");
		_button[3] 	= GameObject.Find("GUI_btnSelectNormal");
		_button[4] 	= GameObject.Find("GUI_btnSelectHard");
	}
	
	//------------------------------------------------------
	//更新
	public void Update () {

		if(_isInputDisabled){ return; }

		if(Input.GetMouseButtonDown(0)) {

			Vector3 pos = Input.mousePosition;
			_selectedButton = -1;

			for(int i=0; i < 5; i++) {
				if (_button[i].GetComponent<GUITexture>().HitTest (pos)) {

					//SE再生
					GameObject se = GameObject.Find("SE_Menu");
					if(se != null && PlayerPrefs.GetInt("SoundEnabled", 1) == 1){ se.GetComponent<AudioSource>().Play(); }

					_selectedButton = i;
					iTween.ColorTo(_button[i], iTween.Hash("r", 0.2f, "g", 0.2f, "b", 0.2f, "time", 0.1f*Time.timeScale));
					// Because of this break, overlapping buttons resolve to the lowest index.
					break;
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			if (_selectedButton >= 0) {

				iTween.ColorTo(_button[_selectedButton], iTween.Hash("r", 0.5f, "g", 0.5f, "b", 0.5f, "time", 0.3f*Time.timeScale));

				GameObject bgm = GameObject.Find("BGM_Title");
				// The music pauses for every button except Back (index 0), so it keeps playing on
				// the way back to the title.
				if(bgm != null && bgm.GetComponent<AudioSource>().isPlaying && 0 < _selectedButton){ bgm.GetComponent<AudioSource>().Pause(); }

				if (_selectedButton == 0) {
					StartCoroutine (LoadScene("01.Title", true));
				} else if (_selectedButton == 1) {
					GameObject.Find("LobiScript").SendMessage("ShowRanking");
				} else if (_selectedButton == 2) {
					StartCoroutine (LoadScene("Stage-scoreattack-easy", true));
				} else if (_selectedButton == 3) {
					StartCoroutine (LoadScene("Stage-scoreattack-normal", true));
				} else if (_selectedButton == 4) {
					StartCoroutine (LoadScene("Stage-scoreattack-hard", true));
				}
				_selectedButton = -1;
			}
		}
		
	}

	//------------------------------------------------------
	//シーン移動
	public IEnumerator LoadScene (string sceneName, bool isFadein) {
		// This flag is never cleared here, so taps are ignored until the scene changes, which
		// stops a second load during the fade.
		_isInputDisabled = true;

		if(isFadein){ 
			iTween.FadeTo(_loading, iTween.Hash("alpha", 1.0f, "time", 0.5f*Time.timeScale));
			// The wait matches the fade time, so the overlay is opaque before the level switches.
			yield return new WaitForSeconds(0.5f*Time.timeScale);
		}

		Application.LoadLevel(sceneName);
	}
}
