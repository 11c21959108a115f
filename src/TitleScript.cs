/*
 * Sets up and runs the title screen. It fades out the loading and default-title overlays, rescales
 * the background, logos and buttons against a 288 by 512 layout, and plays a slide-in intro only
 * the first time the title is shown in a run, tracked by the static _isStarted. When ads are not
 * disabled, Start keeps a launch counter and a timestamp in PlayerPrefs. Update turns a press and
 * release on a button into a scene load or a message, and LoadScene blocks further input and fades
 * the loading overlay back in before switching scenes.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class TitleScript : MonoBehaviour
{
	[NonSerialized]
	public static bool _isStarted;
	[NonSerialized]
	public static bool _isGameCenterAvailable;
	[NonSerialized]
	public static int _gameCenterChkCnt;
	private GameObject _loading;
	private GameObject[] _button;
	/// <summary>
	/// -1 means no button is pressed; Update sets it on press and resets it after acting on
	/// release.
	/// </summary>
	private int _selectedButton;
	/// <summary>
	/// Only LoadScene sets this, and nothing here clears it, so input stays off until the scene
	/// changes.
	/// </summary>
	private bool _isInputDisabled;

	public TitleScript()
	{
		_button = new GameObject[6];
		_selectedButton = -1;
	}

	public virtual void Awake()
	{
		// Adjust display size when the aspect is not 9:16
		float yScale = Screen.height/512.0f;
		// Scale factors against a 288 by 512 layout: a 576 by 1024 screen gives 2 for both.
		float xScale = Screen.width/288.0f;
		GameObject titleMask = GameObject.Find("GUI_defaultTitle");
		// When the default title image exists, both overlays vanish almost at once and
		// DidFadeoutTitleMask destroys the mask; otherwise only the loading overlay fades, over
		// half a second.
		if (titleMask != null) {
			// _loading is kept because LoadScene fades this same overlay back in.
			_loading = GameObject.Find("GUI_Loading");
			if (_loading != null) {
				iTween.FadeFrom(
					_loading,
					new Hashtable() {
						{"alpha", 1.0f}
					}
				);
				iTween.FadeTo(
					_loading,
					new Hashtable() {
						{"alpha", 0},
						{"time", 0.01f * Time.timeScale}
					}
				);
			}
			iTween.FadeFrom(
				titleMask,
				new Hashtable() {
					{"alpha", 1.0f}
				}
			);
			iTween.FadeTo(
				titleMask,
				new Hashtable() {
					{"alpha", 0},
					{"time", 0.01f * Time.timeScale}
				}
			);
			StartCoroutine(DidFadeoutTitleMask());
		}
		else {
			_loading = GameObject.Find("GUI_Loading");
			if (_loading != null) {
				iTween.FadeFrom(
					_loading,
					new Hashtable() {
						{"alpha", 1.0f}
					}
				);
				iTween.FadeTo(
					_loading,
					new Hashtable() {
						{"alpha", 0},
						{"time", 0.5f * Time.timeScale}
					}
				);
			}
		}
		GameObject bgm = GameObject.Find("BGM_Title");
		// The music starts only when it is not already playing, so coming back to the title does
		// not restart it.
		if(bgm != null && !bgm.GetComponent<AudioSource>().isPlaying)
			if(PlayerPrefs.GetInt("SoundEnabled", 1) == 1)
			   bgm.GetComponent<AudioSource>().Play();
		// 背景
		GameObject bg = GameObject.Find("GUI_background");
		float aspect = (float)Screen.height / Screen.width;
		float aspectIpadRetina = 1.5058824f;
		// Screens no taller than the aspectIpadRetina ratio scale by width over 340, taller ones
		// by height over 512: 768 by 1024 (ratio 1.33) gives about 2.26, and 640 by 1136 (ratio
		// 1.78) gives about 2.22.
		float bgScale = (aspect <= aspectIpadRetina) ? (Screen.width / 340.0f) : (Screen.height / 512.0f);
		Rect bgInset = bg.GetComponent<GUITexture>().pixelInset;
		bgInset.x = bgInset.x * bgScale;
		bgInset.y = bgInset.y * bgScale;
		bgInset.width = bgInset.width * bgScale;
		bgInset.height = bgInset.height * bgScale;
		bg.GetComponent<GUITexture>().pixelInset = bgInset;
		// ロゴ
		GameObject[] title = new GameObject[3];
		title[0] = GameObject.Find("GUI_Title");
		title[1] = GameObject.Find("GUI_Title2");
		title[2] = GameObject.Find("GUI_logoTrial");
		for(int i = 0; i < 3; i++) {
			Rect titleInset = title[i].GetComponent<GUITexture>().pixelInset;
			titleInset.x = titleInset.x * xScale;
			titleInset.y = titleInset.y * yScale;
			titleInset.width = titleInset.width * xScale;
			// Height uses xScale, like width, so logos keep their proportions; only y uses yScale.
			titleInset.height = titleInset.height * xScale;
			title[i].GetComponent<GUITexture>().pixelInset = titleInset;
		}
		// The third logo shows only in the trial version, and the intro below animates it only
		// when it is active.
		if(InitGameScript.isTrialVersion == false) title[2].active = false;
		
		// Intro: the main logo fades in over 2 seconds and the second logo slides into place over
		// 1.2 seconds.
		if(_isStarted == false) {
			iTween.FadeFrom(
				title[0],
				new Hashtable() {
					{"alpha", 0.0f}
				}
			);
			iTween.FadeTo(
				title[0],
				new Hashtable() {
					{"alpha", 1.0f},
					{"time", 2.0f * Time.timeScale}
				}
			);
			iTween.MoveFrom(
				title[1],
				new Hashtable() {
					{"x", 1.5f}
				}
			);
			iTween.MoveTo(
				title[1],
				new Hashtable() {
					{"x", 0.5f},
					{"time", 1.2f * Time.timeScale}
				}
			);
			if(title[2].active) {
				iTween.MoveFrom(
					title[2],
					new Hashtable() {
						{"x", -2.5f}
					}
				);
				iTween.MoveTo(
					title[2],
					new Hashtable() {
						{"x", 0.76f},
						{"time", 2.8f * Time.timeScale}
					}
				);
			}
		}
		// ボタン
		_button[0] = GameObject.Find("GUI_btnPlay");
		_button[1] = GameObject.Find("GUI_btnHighscore");
		_button[2] = GameObject.Find("GUI_btnHelp");
		_button[3] = GameObject.Find("GUI_btnOption");
		_button[4] = GameObject.Find("GUI_btnMoreGames");
		_button[4].active = false;
		for(int i = 0; i < 5; i++){
			// Missing or inactive buttons are skipped.
			if(_button[i] == null || _button[i].active == false)
				continue;
			Rect buttonInset = _button[i].GetComponent<GUITexture>().pixelInset;
			// Button size follows xScale on both axes, and the position is left unchanged.
			buttonInset.width = buttonInset.width * xScale;
			buttonInset.height = buttonInset.height * xScale;
			_button[i].GetComponent<GUITexture>().pixelInset = buttonInset;
			if(i == 4) {
				buttonInset = _button[i].GetComponent<GUITexture>().pixelInset;
				buttonInset.x = Screen.width - buttonInset.width;
				_button[i].GetComponent<GUITexture>().pixelInset = buttonInset;
			}
			if(_isStarted == false){
				if(i < 4){
					Vector3 pos = _button[i].GetComponent<GUITexture>().transform.position;
					pos.x = -5;
					_button[i].GetComponent<GUITexture>().transform.position = pos;
					iTween.MoveFrom(
						_button[i],
						new Hashtable() {
							{"x", -0.7f}
						}
					);
					// Delays grow by 0.2 seconds per button (0.2, 0.4, 0.6 and 0.8 for buttons 0
					// to 3), so the buttons arrive one after another.
					iTween.MoveTo(
						_button[i],
						new Hashtable() {
							{"x", 0},
							{"delay", (0.2f + i * 0.2f) * Time.timeScale},
							{"time", 1.2f * Time.timeScale}
						}
					);
				}else{
					Vector3 pos = _button[i].GetComponent<GUITexture>().transform.position;
					pos.x = 5;
					_button[i].GetComponent<GUITexture>().transform.position = pos;
					iTween.MoveFrom(
						_button[i],
						new Hashtable() {
							{"x", 2}
						}
					);
					iTween.MoveTo(
						_button[i],
						new Hashtable() {
							{"x", 0},
							{"delay", 1.0f * Time.timeScale},
							{"time", 1.2f * Time.timeScale}
						}
					);
				}
			}
		}
		// This is set last, so the intro above still ran on this call if it was false.
		_isStarted = true;
	}
	
	public virtual void Start()
	{
		// A missing DisableAds key reads as 0, so this block runs by default.
		if(PlayerPrefs.GetInt("DisableAds") == 0){
			long lastDateTime = 0;
			long nowDateTime = System.DateTime.Now.Ticks;
			int launchCnt = PlayerPrefs.GetInt("AppLaunchCnt", 1);
			// チャートブースト
			string wStrDateTime = PlayerPrefs.GetString("ChartBoostDatetime", string.Empty);
			// With no stored time, tick zero is used, which makes the elapsed time huge and passes
			// the time test.
			if(wStrDateTime == string.Empty){
				lastDateTime = 0;
			}else{
				lastDateTime = Convert.ToInt64(wStrDateTime);
			}
			// Ticks are 100-nanosecond units, so dividing by TicksPerSecond gives whole seconds
			// and 600 is ten minutes.
			long timeSpan = (nowDateTime - lastDateTime) / TimeSpan.TicksPerSecond;
			// When ten minutes have passed and the count has reached 5, the time is stored and the
			// count reset, so the saved count becomes 1; otherwise the count just goes up by one.
			if(timeSpan >= 600 && launchCnt >= 5){
				PlayerPrefs.SetString("ChartBoostDatetime", nowDateTime.ToString());
				launchCnt = 0;
			}
			PlayerPrefs.SetInt("AppLaunchCnt", launchCnt + 1);
		}
	}

	public virtual void Update()
	{
		// Once a scene load has started, every tap is ignored.
		if(_isInputDisabled == true) return;

		if ( Input.GetMouseButtonDown(0) ){
			Vector3 selectedPos = Input.mousePosition;
			_selectedButton = -1;
			for(int i = 0; i < 5; i++){
				// Only the first active button under the press is chosen, and it is darkened to
				// 0.2 gray as feedback.
				if(_button[i].active && _button[i].GetComponent<GUITexture>().HitTest(selectedPos)){
					// SEを鳴らす
					GameObject se = GameObject.Find("SE_Menu");
					if(se != null && PlayerPrefs.GetInt("SoundEnabled", 1) == 1) 
				   		se.GetComponent<AudioSource>().Play();
					_selectedButton = i;
					// ボタンを光らせる
					iTween.ColorTo(
						_button[i],
						new Hashtable() {
							{"r", 0.2f},
							{"g", 0.2f},
							{"b", 0.2f},
							{"time", 0.1f * Time.timeScale}
						}
					);
					break;
				}
			}
		}else if ( Input.GetMouseButtonUp(0) ){
			// The action fires on release for the button chosen at press, wherever the pointer is
			// released.
			if(_selectedButton >= 0){
				// ボタンを通常光に戻す
				iTween.ColorTo(
					_button[_selectedButton],
					new Hashtable() {
						{"r", 0.5f},
						{"g", 0.5f},
						{"b", 0.5f},
						{"time", 0.3f * Time.timeScale}
					}
				);
				// 画面遷移
				if(_selectedButton == 0)
					StartCoroutine(LoadScene("02.StageSelect",true));
				else if(_selectedButton == 1)
					StartCoroutine(LoadScene("03.ScoreAttack",true));
				else if(_selectedButton == 2)
					StartCoroutine(LoadScene("04.Help",true));
				else if(_selectedButton == 3)
					StartCoroutine(LoadScene("05.OptionNGUI",true));
				else if(_selectedButton == 4)
					gameObject.SendMessage("ShowChartBoost");
				// 初期化
				_selectedButton = -1;
			}
		}
	}
	
	public virtual IEnumerator DidFadeoutTitleMask()
	{
		// The wait outlasts the 0.01 second fade started in Awake before the mask is removed.
		yield return new WaitForSeconds(0.1f * Time.timeScale);
		GameObject titleMask = GameObject.Find("GUI_defaultTitle");
		if(titleMask != null){
			titleMask.active = false;
			Destroy(titleMask);
		}
	}
	
	public virtual IEnumerator LoadScene(string sceneName, bool isFadein)
	{
		_isInputDisabled = true;
		// With fade-in, the loading overlay turns opaque over half a second, and the wait lets it
		// finish so the load happens behind it.
		if(isFadein == true) {
			iTween.FadeTo(
				_loading,
				new Hashtable() {
					{"alpha", 1.0f},
					{"time", 0.5f * Time.timeScale}
				}
			);
			yield return new WaitForSeconds(0.5f * Time.timeScale);
		}
		Application.LoadLevel(sceneName);
	}	
}
