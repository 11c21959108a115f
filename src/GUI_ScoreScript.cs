/*
 * Runs the in-game HUD for a ball game. It scales hand-placed GUITexture and GUIText layouts to
 * the screen, draws digit sprites for stage, score, ball count and a countdown, and animates start
 * labels, a pause window and a result window with iTween. InitAll must run first: it looks up
 * every object by name, fills the button, pause and result arrays, hides the windows and starts
 * InitGameView. InitGameView stamps _timerStartOffset, and only then can Update run the countdown.
 * Input comes in two calls: ButtonHitTest on press picks and darkens a button, and ButtonUp acts
 * on it and clears the choice. Waits and tweens multiply by Time.timeScale so that their real
 * duration stays fixed while the game runs at 6x.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class GUI_ScoreScript : MonoBehaviour {

    /// <summary>
    /// Indexed by a single decimal digit 0..9 in the Updated* methods. Each digit on screen is its
    /// own fresh instance of one of these.
    /// </summary>
    public GameObject[] numberPrefab = new GameObject[10];
    /// <summary>
    /// Indexed by the index argument of ShowGlassinEffect.
    /// </summary>
    public GameObject[] effectPrefab = new GameObject[5];
    /// <summary>
    /// Element 0 and element 1 are the two labels that slide across the screen in turn in
    /// InitGameView.
    /// </summary>
    public GameObject[] startLabelPrefab = new GameObject[2];
    /// <summary>
    /// Replaces the font of result-window texts when _screenScale is at least 1.8, which means a
    /// screen height of at least 921.6 pixels.
    /// </summary>
    public Font retinaFont;

    /// <summary>
    /// Found in InitGameView and may be null. Every later use checks for null first.
    /// </summary>
    private GameObject _loading;

    /// <summary>
    /// Height ratio against a 512-pixel layout. It scales x and y positions, while _screenScaleX
    /// scales widths and heights.
    /// </summary>
    private float _screenScale;
    private float _screenScaleX;

    private bool _soundEnabled;

    /// <summary>
    /// Each list holds the digit instances of one counter now on screen, so that the matching
    /// Updated* call can destroy them before drawing the new value.
    /// </summary>
    private Array _stageNoObjects = new Array();
    private Array _scoreObjects = new Array();
    private Array _ballNoObjects = new Array();
    private Array _timerNoObjects = new Array();

    /// <summary>
    /// The index of a button here is the code that ButtonHitTest returns and that ButtonUp switches
    /// on. The order is set by the lookups in InitAll.
    /// </summary>
    private GameObject[] _btnObjects = new GameObject[9];
    /// <summary>
    /// Entry 0 is the pause button, which stays on the HUD. Entries 1 to 4 are the pause window
    /// parts, shown and hidden together.
    /// </summary>
    private GameObject[] _pauseObjects = new GameObject[5];
    /// <summary>
    /// The order comes from InitResultObjects. ShowResultWindow relies on entry 6 for the cleared
    /// label, 7 for the failed label, 10 and 11 for the high score and score texts, and 12 for the
    /// new-high-score label.
    /// </summary>
    private GameObject[] _resultObjects = new GameObject[13];

    /// <summary>
    /// A value of -1 means no button is selected.
    /// </summary>
    private int _selectedButton = -1;
    /// <summary>
    /// Latches after the first ButtonHitTest of a press, so later calls during the same press
    /// return the first choice without testing again. ButtonUp clears it.
    /// </summary>
    private bool _isPressed = false;
    /// <summary>
    /// Set by ShowResultWindow. Once it is set, HidePauseWindow no longer brings the pause button
    /// back.
    /// </summary>
    private bool _isGameFinished = false;
    /// <summary>
    /// Set when a stage fails or in score attack. ButtonHitTest then skips button 4, and ButtonUp
    /// ignores it.
    /// </summary>
    private bool _isNextStageDisabled = false;
    private bool _isTweetEnabled = true;

    /// <summary>
    /// Selects the mode. Score attack shows the score and the timer. The other mode shows the stage
    /// number and the ball count.
    /// </summary>
    public bool isScoreAttack = false;

    public int stageNo = 0;
    public int highScore = 0;
    public int score = 0;
    public int ballNo = 0;

    /// <summary>
    /// Length of the countdown in seconds.
    /// </summary>
    public int timerValue = 60;
    /// <summary>
    /// The timer value now on display. Update compares against it to redraw only when the value
    /// changes.
    /// </summary>
    private int _timerNo;
    /// <summary>
    /// The Time.timeSinceLevelLoad at which the countdown began. Zero means it has not started.
    /// </summary>
    private float _timerStartOffset = 0.0f;



    // constructor

    public GUI_ScoreScript() {
    }

    //============================================================
    // function for MonoBehaviour

    // Awake is called when the script instance is being loaded.
    public virtual void Awake () {
        // For example, a 640x1136 screen gives _screenScale 1136/512 = 2.21875 and _screenScaleX
        // 640/288 ≈ 2.222.
        _screenScale = Screen.height/512.0f;
        _screenScaleX = Screen.width/288.0f;

        // This copies timerValue as it is set on the object. Update later compares against
        // timerValue as it is then.
        _timerNo = timerValue;
    }

    // Update is called once per frame
    public virtual void Update () {
        // The countdown runs only in score attack and only after InitGameView has stamped
        // _timerStartOffset. Until then the offset stays 0 and the timer does not move. Under the 0
        // time scale of the pause window it does not move either.
        if(isScoreAttack && _timerStartOffset > 0 && Time.timeScale > 0) {
            // Elapsed time is divided by Time.timeScale, so the game's 6x speed-up does not make
            // the clock run faster. For example, with offset 10, timeSinceLevelLoad 22 and
            // timeScale 6, diff = floor(12/6) = 2 and the display shows 58 when timerValue is 60.
            int diff = Mathf.FloorToInt((Time.timeSinceLevelLoad - _timerStartOffset)/Time.timeScale);
            // Digits are rebuilt only when the computed second differs from the one on display. A
            // negative result is stored but not drawn.
            if((timerValue - diff) != _timerNo) {
                _timerNo = timerValue - diff;
                if(_timerNo >= 0) {
                    UpdatedTimerNo();
                    if(_timerNo == 0) {
                        // The timeout goes as a message to the object named "Main Camera", so that
                        // object must exist and be found by that name.
                        GameObject camera = GameObject.Find("Main Camera");
                        camera.SendMessage("OnScoreAttackTimeout");
                    }
                }
            }
        }
    }

    //============================================================
    // functions

    // initialize all gui objects
    public virtual void InitAll() {
        // The sound preference is read once here, defaulting to 1 when unset. ButtonHitTest reads
        // the preference again on every press.
        _soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
        // GameObject.Find returns null for a missing name. ButtonHitTest skips null entries, but
        // the Init* calls below need every named object to be present.
        _btnObjects[0] = GameObject.Find("GUI_btnPause");
        _btnObjects[1] = GameObject.Find("GUI_btnPauseClose");
        _btnObjects[2] = GameObject.Find("GUI_btnPauseMenu");
        _btnObjects[3] = GameObject.Find("GUI_btnPauseRetry");
        _btnObjects[4] = GameObject.Find("GUI_btnResultNext");
        _btnObjects[5] = GameObject.Find("GUI_btnResultMenu");
        _btnObjects[6] = GameObject.Find("GUI_btnResultRetry");
        _btnObjects[7] = GameObject.Find("GUI_btnResultFacebook");
        _btnObjects[8] = GameObject.Find("GUI_btnResultTweet");

        // These calls scale and hide everything before the coroutine starts, and InitGameView uses
        // the _pauseObjects[0] that InitPauseObjects sets.
        InitScoreObjects();
        InitPauseObjects();
        InitResultObjects();
        StartCoroutine(InitGameView());
    }

    public virtual void InitScoreObjects() {
        GameObject[] scoreObjects = new GameObject[4];
        scoreObjects[0] = GameObject.Find("GUI_labelStage");
        scoreObjects[1] = GameObject.Find("GUI_labelScore");
        scoreObjects[2] = GameObject.Find("GUI_labelBall");
        scoreObjects[3] = GameObject.Find("GUI_scoreLine");

        // Rect is a struct, so each change to the inset must be assigned back to pixelInset to
        // take effect. x and y scale by height, and width and height scale by width.
        for(int i=0;i<4;++i) {
            Rect inset;

            inset = scoreObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.x = inset.x * _screenScale;
            scoreObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            inset = scoreObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.y = inset.y * _screenScale;
            scoreObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            inset = scoreObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.width = inset.width * _screenScaleX;
            scoreObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            inset = scoreObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.height = inset.height * _screenScaleX;
            scoreObjects[i].GetComponent<GUITexture>().pixelInset = inset;
        }

        // Score attack hides the stage and ball labels. The other mode hides the score label,
        // which matches UpdatedScore drawing digits only in score attack.
        if(isScoreAttack) {
            scoreObjects[0].active = false;
            scoreObjects[2].active = false;
        }
        else {
            scoreObjects[1].active = false;
        }
    }

    public virtual void InitPauseObjects() {
        Rect inset;

        // The pause button keeps its left-edge placement and is scaled like the HUD labels.
        _pauseObjects[0] = GameObject.Find("GUI_btnPause");
        inset = _pauseObjects[0].GetComponent<GUITexture>().pixelInset;
        inset.x = inset.x * _screenScale;
        _pauseObjects[0].GetComponent<GUITexture>().pixelInset = inset;
        
        inset = _pauseObjects[0].GetComponent<GUITexture>().pixelInset;
        inset.y = inset.y * _screenScale;
        _pauseObjects[0].GetComponent<GUITexture>().pixelInset = inset;

        inset = _pauseObjects[0].GetComponent<GUITexture>().pixelInset;
        inset.width = inset.width * _screenScaleX;
        _pauseObjects[0].GetComponent<GUITexture>().pixelInset = inset;

        inset = _pauseObjects[0].GetComponent<GUITexture>().pixelInset;
        inset.height = inset.height * _screenScaleX;
        _pauseObjects[0].GetComponent<GUITexture>().pixelInset = inset;

        _pauseObjects[1] = GameObject.Find("GUI_btnPauseClose");
        _pauseObjects[2] = GameObject.Find("GUI_btnPauseMenu");
        _pauseObjects[3] = GameObject.Find("GUI_btnPauseRetry");
        _pauseObjects[4] = GameObject.Find("GUI_windowPause");
        for(int i=1;i<5;++i) {
            inset = _pauseObjects[i].GetComponent<GUITexture>().pixelInset;
            // The window is laid out on a 320-wide design centred at x = 160, so the offset from
            // 160 is scaled and added to the real screen centre. For example, inset.x 60 on a
            // 640-wide screen with _screenScale 2.21875 gives 320 - 100*2.21875 = 98.125.
            inset.x = Screen.width/2 - (160 - inset.x)*_screenScale;
            _pauseObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            inset = _pauseObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.y = inset.y * _screenScale;
            _pauseObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            inset = _pauseObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.width = inset.width * _screenScaleX;
            _pauseObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            inset = _pauseObjects[i].GetComponent<GUITexture>().pixelInset;
            inset.height = inset.height * _screenScaleX;
            _pauseObjects[i].GetComponent<GUITexture>().pixelInset = inset;

            // The window parts stay hidden until ShowPauseWindow activates them.
            _pauseObjects[i].active = false;
        }
    }

    public virtual void InitResultObjects() {
        _resultObjects[0] = GameObject.Find("GUI_btnResultNext");
        _resultObjects[1] = GameObject.Find("GUI_btnResultMenu");
        _resultObjects[2] = GameObject.Find("GUI_btnResultRetry");
        _resultObjects[3] = GameObject.Find("GUI_btnResultFacebook");
        _resultObjects[4] = GameObject.Find("GUI_btnResultTweet");
        _resultObjects[5] = GameObject.Find("GUI_windowResult");
        _resultObjects[6] = GameObject.Find("GUI_labelStageClear");
        _resultObjects[7] = GameObject.Find("GUI_labelStageFailed");
        _resultObjects[8] = GameObject.Find("GUI_lblResultHighScore");
        _resultObjects[9] = GameObject.Find("GUI_lblResultScore");
        _resultObjects[10] = GameObject.Find("GUI_txtHighScore");
        _resultObjects[11] = GameObject.Find("GUI_txtScore");
        _resultObjects[12] = GameObject.Find("GUI_lblResultNewHiScore");

        for(int i=0;i < 13;++i) {
            // Each entry has either a GUITexture, whose inset is scaled fully, or a GUIText, whose
            // offset is only moved. The GUIText size is not scaled; a larger font is swapped in on
            // tall screens instead. An entry with neither component is only deactivated.
            if(_resultObjects[i].GetComponent<GUITexture>() != null) {
                Rect inset;

                inset = _resultObjects[i].GetComponent<GUITexture>().pixelInset;
                inset.x = Screen.width/2 - (160 - inset.x)*_screenScale;
                _resultObjects[i].GetComponent<GUITexture>().pixelInset = inset;

                inset = _resultObjects[i].GetComponent<GUITexture>().pixelInset;
                inset.y = inset.y * _screenScale;
                _resultObjects[i].GetComponent<GUITexture>().pixelInset = inset;

                inset = _resultObjects[i].GetComponent<GUITexture>().pixelInset;
                inset.width = inset.width * _screenScaleX;
                _resultObjects[i].GetComponent<GUITexture>().pixelInset = inset;

                inset = _resultObjects[i].GetComponent<GUITexture>().pixelInset;
                inset.height = inset.height * _screenScaleX;
                _resultObjects[i].GetComponent<GUITexture>().pixelInset = inset;
            }
            else if(_resultObjects[i].GetComponent<GUIText>() != null) {
                Vector2 offset;

                offset = _resultObjects[i].GetComponent<GUIText>().pixelOffset;
                offset.x = Screen.width/2 - (160 - offset.x)*_screenScale;
                _resultObjects[i].GetComponent<GUIText>().pixelOffset = offset;

                offset = _resultObjects[i].GetComponent<GUIText>().pixelOffset;
                offset.y = offset.y * _screenScale;
                _resultObjects[i].GetComponent<GUIText>().pixelOffset = offset;

                if(_screenScale >= 1.8f) {
                    _resultObjects[i].GetComponent<GUIText>().font = retinaFont;
                }
            }
            // All 13 entries start hidden. ShowResultWindow activates them.
            _resultObjects[i].active = false;
        }
    }

    // initialize all gui objects
    public virtual IEnumerator InitGameView() {
        // The loading overlay fades from opaque to clear over one real second and is then
        // deactivated, so that it no longer covers anything.
        _loading = GameObject.Find("GUI_Loading");
        if(_loading != null) {
            iTween.FadeFrom(_loading, iTween.Hash("alpha", 1f));
            iTween.FadeTo(_loading, iTween.Hash("alpha", 0f, "time", 1*Time.timeScale));
            // WaitForSeconds counts scaled time, so multiplying by Time.timeScale keeps the real
            // duration at the given number. At scale 6, a wait of 6 lasts one real second.
            yield return new WaitForSeconds(1 * Time.timeScale);
            _loading.active = false;
        }
        // Draws the full timerValue before the countdown begins.
        if(isScoreAttack) {
            UpdatedTimerNo();
        }

        GameObject mainCamera = GameObject.Find("Main Camera");
        InputManager inputManager = (InputManager)mainCamera.GetComponent("InputManager");
        // The start labels begin 2.2 seconds before cameraMoveTime has passed, counted from this
        // point.
        var waitTime = inputManager.cameraMoveTime - 2.2f;

        yield return new WaitForSeconds(waitTime*Time.timeScale);

        GameObject prefab1 = (GameObject)Instantiate(startLabelPrefab[0], Vector3.zero, startLabelPrefab[0].transform.rotation);
        Rect inset;

        inset = prefab1.GetComponent<GUITexture>().pixelInset;
        inset.x = inset.x * _screenScale;
        prefab1.GetComponent<GUITexture>().pixelInset = inset;
        
        inset = prefab1.GetComponent<GUITexture>().pixelInset;
        inset.y = inset.y * _screenScale;
        prefab1.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab1.GetComponent<GUITexture>().pixelInset;
        inset.width = inset.width * _screenScaleX;
        prefab1.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab1.GetComponent<GUITexture>().pixelInset;
        inset.height = inset.height * _screenScaleX;
        prefab1.GetComponent<GUITexture>().pixelInset = inset;

        // The first label slides from x = -0.3 to the centre at 0.5, holds there for the
        // one-second wait, then leaves to the right at 1.3.
        iTween.MoveFrom(prefab1, iTween.Hash("x", -0.3f));
        iTween.MoveTo(prefab1, iTween.Hash("x", 0.5f, "time", 1 * Time.timeScale));
        yield return new WaitForSeconds(1 * Time.timeScale);
        iTween.MoveTo(prefab1, iTween.Hash("x", 1.3f, "time", 1 * Time.timeScale));

        GameObject prefab2 = (GameObject)Instantiate(startLabelPrefab[1], Vector3.zero, startLabelPrefab[1].transform.rotation);

        inset = prefab2.GetComponent<GUITexture>().pixelInset;
        inset.x = inset.x * _screenScale;
        prefab2.GetComponent<GUITexture>().pixelInset = inset;
        
        inset = prefab2.GetComponent<GUITexture>().pixelInset;
        inset.y = inset.y * _screenScale;
        prefab2.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab2.GetComponent<GUITexture>().pixelInset;
        inset.width = inset.width * _screenScaleX;
        prefab2.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab2.GetComponent<GUITexture>().pixelInset;
        inset.height = inset.height * _screenScaleX;
        prefab2.GetComponent<GUITexture>().pixelInset = inset;

        // The second label follows the same path from x = -0.2, starting as the first label
        // leaves.
        iTween.MoveFrom(prefab2, iTween.Hash("x", -0.2f));
        iTween.MoveTo(prefab2, iTween.Hash("x", 0.5f, "time", 1 * Time.timeScale));
        yield return new WaitForSeconds(1 * Time.timeScale);
        iTween.MoveTo(prefab2, iTween.Hash("x", 1.2f, "time", 1 * Time.timeScale));

        // The countdown starts only after the second label has reached the centre. From here,
        // Update begins to count down.
        if(isScoreAttack) {
            _timerStartOffset = Time.timeSinceLevelLoad;
        }

        // The pause button slides in from off-screen left, at x = -0.14, to its home at x = 0.
        iTween.MoveFrom(_pauseObjects[0], iTween.Hash("x", -0.14f));
        iTween.MoveTo(_pauseObjects[0], iTween.Hash("x", 0f, "time", 0.2f*Time.timeScale));

        // The labels are destroyed only after their exit tweens have had time to finish.
        yield return new WaitForSeconds(1*Time.timeScale);
        Destroy(prefab1);
        Destroy(prefab2);
    }

    public virtual void ShowPauseWindow() {
        // A time scale of 0 freezes scaled time, so these tweens pass ignoretimescale and use
        // plain durations. It also stops the countdown, because Time.timeSinceLevelLoad does not
        // advance while the scale is 0.
        Time.timeScale = 0.0f;

        // Each position is snapped to the tween's start point first, so the slide always begins
        // from a known place whatever earlier tweens left behind.
        Vector3 position = _pauseObjects[0].transform.position;
        position.x = 0;
        _pauseObjects[0].transform.position = position;
        iTween.MoveTo(_pauseObjects[0], iTween.Hash("x", -0.14f, "time", 0.3f, "ignoretimescale", true));

        for(var i=1;i < 5;++i) {
            _pauseObjects[i].active = true;
            position = _pauseObjects[i].transform.position;
            position.x = -1.0f;
            _pauseObjects[i].transform.position = position;
            iTween.MoveTo(_pauseObjects[i], iTween.Hash("x", 0f, "time", 0.3f, "ignoretimescale", true));
        }
    }

    public virtual IEnumerator HidePauseWindow() {
        Vector3 position;

        // After a result window has appeared, the pause button stays away.
        if(!_isGameFinished) {
            position = _pauseObjects[0].transform.position;
            position.x = -0.14f;
            _pauseObjects[0].transform.position = position;
            iTween.MoveTo(_pauseObjects[0], iTween.Hash("x", 0f, "time", 0.3f, "ignoretimescale", true));
        }

        for(var i=1;i < 5;++i) {
            position = _pauseObjects[i].transform.position;
            position.x = 0;
            _pauseObjects[i].transform.position = position;
            iTween.MoveTo(_pauseObjects[i], iTween.Hash("x", -1f, "time", 0.3f, "ignoretimescale", true));
        }
        // The scale must be non-zero before this wait, or a scaled wait would never end. 0.3 * 6 =
        // 1.8 scaled seconds is 0.3 real seconds, which matches the slide-out.
        Time.timeScale = 6.0f;
        yield return new WaitForSeconds(0.3f * Time.timeScale);

        // The parts are deactivated only after they have slid off to the left.
        for(int i=1;i < 5;++i) _pauseObjects[i].active = false;
    }

    public virtual IEnumerator ShowResultWindow(bool isCleared) {
        // Set before the first yield, so a HidePauseWindow that runs after this point leaves the
        // pause button hidden.
        _isGameFinished = true;

        yield return new WaitForSeconds(0.1f * Time.timeScale);

        // The pause button is slid away only if it is still on screen, that is at x of 0 or more.
        if(_pauseObjects[0].transform.position.x >= 0) {
            iTween.MoveFrom(_pauseObjects[0], iTween.Hash("x", 0f));
            iTween.MoveTo(_pauseObjects[0], iTween.Hash("x", -0.14f, "time", 0.3f*Time.timeScale));
        }

        // Both texts first show the stored values, before any ball bonus is added.
        _resultObjects[10].GetComponent<GUIText>().text = highScore.ToString();
        _resultObjects[11].GetComponent<GUIText>().text = score.ToString();

        // In the stage mode each remaining ball is worth 800. For example, score 5000 with 3 balls
        // gives 7400, which is saved under "score" plus stageNo if it beats highScore. This
        // happens before the count-up animation.
        var tmpScore = score;

        if(!isScoreAttack) {
            tmpScore += ballNo * 800;
        }

        if(tmpScore > highScore) {
            PlayerPrefs.SetInt("score" + stageNo, tmpScore);
        }

        // The next button is darkened at once, with time 0, and disabled when the stage failed or
        // in score attack.
        if(!isCleared || isScoreAttack) {
            iTween.ColorTo(_resultObjects[0], iTween.Hash("r", 0.2f, "g", 0.2f, "b", 0.2f, "time", 0*Time.timeScale));
            _isNextStageDisabled = true;
        }

        // Every entry drops in from y = 1 except entry 12. Of the cleared label (6) and the failed
        // label (7), only the one that matches isCleared is shown.
        for(var i=0;i < 13;++i) {
            if(i == 7) {
                if(isCleared) {
                    continue;
                }
            }
            else if(i == 6) {
                if(!isCleared) {
                    continue;
                }
            }
            if(i == 12) {
               continue;
            }
            _resultObjects[i].active = true;
            iTween.MoveFrom(_resultObjects[i], iTween.Hash("y", 1f));
            iTween.MoveTo(_resultObjects[i], iTween.Hash("y", 0f, "time", 0.5f * Time.timeScale));
        }
        yield return new WaitForSeconds(0.6f * Time.timeScale);

        if(!isScoreAttack) {
            // The count is copied because ballNo falls inside the loop. Each step moves one ball
            // into 800 points, redraws both values, plays a sound and waits 0.2 real seconds. The
            // final score then equals tmpScore above.
            var count = ballNo;

            for(int i=0;i < count;++i) {
                ballNo--;
                UpdatedBallNo();
                score += 800;
                _resultObjects[11].GetComponent<GUIText>().text = score.ToString();
                if(_soundEnabled) _resultObjects[11].GetComponent<AudioSource>().Play();
                yield return new WaitForSeconds(0.2f * Time.timeScale);
            }
        }

        // The comparison uses the score after the bonus. The new-high-score label fades in, holds
        // about 0.3 seconds and fades out.
        if(score > highScore) {
            _resultObjects[10].GetComponent<GUIText>().text = score.ToString();
            _resultObjects[12].active = true;
            iTween.FadeFrom(_resultObjects[12], iTween.Hash("alpha", 0f));
            iTween.FadeTo(_resultObjects[12], iTween.Hash("alpha", 1f, "time", 0.7f * Time.timeScale));
            yield return new WaitForSeconds(1 * Time.timeScale);
            iTween.FadeTo(_resultObjects[12], iTween.Hash("alpha", 0f, "time", 0.7f * Time.timeScale));
        }
    }

    public virtual IEnumerator HideResultWindow() {
        yield return new WaitForSeconds(0.1f * Time.timeScale);

        // Only entries that are active slide up. Entry 12 is left alone because it fades out by
        // itself.
        for(var i=0;i < 13;++i) {
            if(!_resultObjects[i].active) {
                continue;
            }
            if(i==12) {
                continue;
            }
            iTween.MoveFrom(_resultObjects[i], iTween.Hash("y", 0f));
            iTween.MoveTo(_resultObjects[i], iTween.Hash("y", 1f, "time", 0.3f * Time.timeScale));
        }

        yield return new WaitForSeconds(0.2f * Time.timeScale);

        // Only the first six entries are deactivated once the 0.2-second wait is over.
        for(int i=0;i < 6;++i) _resultObjects[i].active = false;
    }

    public virtual IEnumerator LoadScene(string sceneName, bool isFadein) {
        // When isFadein is true, the overlay fades to opaque over 0.5 real seconds. The wait runs
        // even without an overlay. Preferences are saved just before the scene changes.
        yield return new WaitForSeconds(0.1f * Time.timeScale);
        if(isFadein) {
            if(_loading != null) {
                _loading.active = true;
                iTween.FadeTo(_loading, iTween.Hash("alpha", 1f, "time", 0.5f * Time.timeScale));
            }
            yield return new WaitForSeconds(0.5f * Time.timeScale);
        }
        PlayerPrefs.Save();
        Application.LoadLevel(sceneName);
    }

    public virtual int ButtonHitTest() {

        // The first hit in index order wins. Missing or inactive buttons are skipped, and a
        // disabled next button lets the loop go on to later indices.
        if(!_isPressed) {
            _selectedButton = -1;
            for(var i=0;i < 9;++i) {
                if(_btnObjects[i] != null && _btnObjects[i].active && _btnObjects[i].GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
                    if(i==4 && _isNextStageDisabled) {
                        continue;
                    }
                    _selectedButton = i;
                    // The selected button is darkened to 0.2 grey. ButtonUp returns it to 0.5.
                    iTween.ColorTo(_btnObjects[i], iTween.Hash("r", 0.2f, "g", 0.2f, "b", 0.2f, "time", 0.1f * Time.timeScale));

                    var seObject = GameObject.Find("SE_Menu");
                    if(seObject != null && PlayerPrefs.GetInt("SoundEnabled", 1) == 1) seObject.GetComponent<AudioSource>().Play();

                    break;
                }
            }
        }

        _isPressed = true;
        return _selectedButton;
    }

    public virtual void ButtonUp() {
        // Every action fires on release, and only for a button chosen by ButtonHitTest during the
        // same press.
        if(_selectedButton >= 0) {
            iTween.ColorTo(_btnObjects[_selectedButton], iTween.Hash("r", 0.5f, "g", 0.5f, "b", 0.5f, "time", 0.1f * Time.timeScale));
            if(_selectedButton == 0) {
                ShowPauseWindow();
            }
            else if(_selectedButton == 1) {
                StartCoroutine(HidePauseWindow());
            }
            else if(_selectedButton == 2 || _selectedButton == 5) {
                // The menu buttons of the pause and result windows reset the time scale to 6,
                // because pause left it at 0 and the scaled waits in LoadScene would otherwise
                // never finish. Score attack returns to "03.ScoreAttack", and the other mode
                // returns to "02.StageSelect".
                Time.timeScale = 6.0f;
                if(isScoreAttack) {
                    StartCoroutine(LoadScene("03.ScoreAttack", true));
                }
                else {
                    StartCoroutine(LoadScene("02.StageSelect", true));
                }
            }
            else if(_selectedButton == 3 || _selectedButton == 6) {
                // Retry reloads the current level at once, with no fade. The overlay is only
                // switched on.
                Time.timeScale = 6.0f;
                if(_loading != null) _loading.active = true;
                Application.LoadLevel(Application.loadedLevelName);
            }
            else if(_selectedButton == 4) {
                if(_isNextStageDisabled) {
                    // nop
                }
                else {
                    // stageNo itself is the index into InitGameScript.sceneList. Once stageNo
                    // reaches unlockedSceneCnt, the current level is loaded again instead.
                    if(stageNo < InitGameScript.unlockedSceneCnt) {
                        StartCoroutine(LoadScene(InitGameScript.sceneList[stageNo], true));
                    }
                    else {
                        StartCoroutine(LoadScene(Application.loadedLevelName, true));
                    }
                }
            }
            else if(_selectedButton == 7) {
            }
            else if(_selectedButton == 8) {
                if(_isTweetEnabled) {
                    // twitter share
                    Debug.Log("Twitter:Other");
                }
            }
        }
        // Always cleared, so the next press is tested again.
        _selectedButton = -1;
        _isPressed = false;
    }

    public virtual bool IsPauseWindowVisibled() {
        // The pause window counts as shown while its window object, entry 4, is active.
        if(_pauseObjects[4] != null && _pauseObjects[4].active) {
            return true;
        }
        else {
            return false;
        }
    }

    public virtual bool IsResultWindowVisibled() {
        // Reports entry 3 of _resultObjects, which ShowResultWindow activates and HideResultWindow
        // deactivates.
        if(_resultObjects[3] != null && _resultObjects[3].active) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// The effect is centred on point in screen pixels and raised by 60*_screenScale. It fades in
    /// over 0.35 seconds, holds 0.35 seconds, fades out and is destroyed. In the stage mode, the
    /// cleared label's AudioSource then plays.
    /// </summary>
    public virtual IEnumerator ShowGlassinEffect(int index, Vector3 point) {
        GameObject prefab = (GameObject)Instantiate(effectPrefab[index], Vector3.zero, effectPrefab[index].transform.rotation);
        Rect inset;

        inset = prefab.GetComponent<GUITexture>().pixelInset;
        inset.width = inset.width * _screenScaleX;
        prefab.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab.GetComponent<GUITexture>().pixelInset;
        inset.height = inset.height * _screenScaleX;
        prefab.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab.GetComponent<GUITexture>().pixelInset;
        // Width and height are scaled first, because centring subtracts half of the scaled size.
        inset.x = point.x - inset.width/2;
        prefab.GetComponent<GUITexture>().pixelInset = inset;

        inset = prefab.GetComponent<GUITexture>().pixelInset;
        inset.y = point.y - inset.height/2 + 60*_screenScale;
        prefab.GetComponent<GUITexture>().pixelInset = inset;

        iTween.FadeFrom(prefab, iTween.Hash("alpha", 0f));
        iTween.FadeTo(prefab, iTween.Hash("alpha", 1f, "time", 0.35f * Time.timeScale));

        yield return new WaitForSeconds(0.7f * Time.timeScale);
        iTween.FadeTo(prefab, iTween.Hash("alpha", 0f, "time", 0.35f * Time.timeScale));

        yield return new WaitForSeconds(0.35f * Time.timeScale);
        Destroy(prefab);

        yield return new WaitForSeconds(0.1f * Time.timeScale);
        if(_soundEnabled && !isScoreAttack) _resultObjects[6].GetComponent<AudioSource>().Play();
    }

    public virtual void UpdatedStageNo() {
        // The previous digits are destroyed first, so that redraws do not stack.
        foreach(GameObject goObj in _stageNoObjects) {
            Destroy(goObj);
        }
        _stageNoObjects.Clear();

        if(!isScoreAttack) {
            var tmpStageNo = stageNo;
            var sttCnt = 1;
            var colCnt = 0;
            // This first loop only counts digits: sttCnt ends as the digit count, 1 for 0 to 9 and
            // 2 for 10 to 99. colCnt is reset before drawing.
            while(tmpStageNo >= 0) {
                tmpStageNo /= 10;
                if(tmpStageNo <= 0) {
                    break;
                }
                sttCnt++;
                colCnt++;
            }
            tmpStageNo = stageNo;
            colCnt = 0;
            // Digits are drawn ones digit first, at x = (52 + 12*(sttCnt - colCnt)), so the ones
            // digit takes the rightmost slot. For stageNo 12, the 2 goes at 76 and the 1 at 64,
            // both times _screenScale. Zero draws a single 0, and a negative value draws nothing.
            while(tmpStageNo >= 0) {
                var keta = tmpStageNo%10;
                GameObject prefab = (GameObject)Instantiate(numberPrefab[keta], Vector3.zero, numberPrefab[keta].transform.rotation);
                Rect inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.x = (52 + 12*(sttCnt - colCnt))*_screenScale;
                prefab.GetComponent<GUITexture>().pixelInset = inset;
                
                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.y = 432*_screenScale;
                prefab.GetComponent<GUITexture>().pixelInset = inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.width = inset.width * _screenScaleX;
                prefab.GetComponent<GUITexture>().pixelInset = inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.height = inset.height * _screenScaleX;
                prefab.GetComponent<GUITexture>().pixelInset = inset;
        
                _stageNoObjects.Push(prefab);

                tmpStageNo /= 10;
                if(tmpStageNo <= 0) break;
                colCnt++;
            }
        }
    }

    public virtual void UpdatedScore() {
        // Works the same way as UpdatedStageNo with a base of 58 and draws only in score attack.
        // For example, score 345 puts the 5 at 94, the 4 at 82 and the 3 at 70, each times
        // _screenScale.
        foreach(GameObject goObj in _scoreObjects) {
            Destroy(goObj);
        }
        _scoreObjects.Clear();

        if(isScoreAttack) {
            var tmpScore = score;
            var sttCnt = 1;
            var colCnt = 0;
            while(tmpScore >= 0) {
                tmpScore /= 10;
                if(tmpScore <= 0) {
                    break;
                }
                sttCnt++;
                colCnt++;
            }
            tmpScore = score;
            colCnt = 0;
            while(tmpScore >= 0) {
                var keta = tmpScore%10;
                GameObject prefab = (GameObject)Instantiate(numberPrefab[keta], Vector3.zero, numberPrefab[keta].transform.rotation);
                Rect inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.x = (58 + 12*(sttCnt - colCnt))*_screenScale;
                prefab.GetComponent<GUITexture>().pixelInset = inset;
                
                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.y = 432*_screenScale;
                prefab.GetComponent<GUITexture>().pixelInset = inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.width = inset.width * _screenScaleX;
                prefab.GetComponent<GUITexture>().pixelInset = inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.height = inset.height * _screenScaleX;
                prefab.GetComponent<GUITexture>().pixelInset = inset;
        
                _scoreObjects.Push(prefab);

                tmpScore /= 10;
                if(tmpScore <= 0) break;
                colCnt++;
            }
        }
    }

    public virtual void UpdatedBallNo() {
        // Works the same way with a base of 266, drawing only in the stage mode. This is the same
        // slot the timer uses in score attack.
        foreach(GameObject goObj in _ballNoObjects) {
            Destroy(goObj);
        }
        _ballNoObjects.Clear();

        if(!isScoreAttack) {
            var tmpBallNo = ballNo;
            var sttCnt = 1;
            var colCnt = 0;
            while(tmpBallNo >= 0) {
                tmpBallNo /= 10;
                if(tmpBallNo <= 0) {
                    break;
                }
                sttCnt++;
                colCnt++;
            }
            tmpBallNo = ballNo;
            colCnt = 0;
            while(tmpBallNo >= 0) {
                var keta = tmpBallNo%10;
                GameObject prefab = (GameObject)Instantiate(numberPrefab[keta], Vector3.zero, numberPrefab[keta].transform.rotation);
                Rect inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.x = (266 + 12*(sttCnt - colCnt))*_screenScale;
                prefab.GetComponent<GUITexture>().pixelInset = inset;
                
                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.y = 432*_screenScale;
                prefab.GetComponent<GUITexture>().pixelInset = inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.width = inset.width * _screenScaleX;
                prefab.GetComponent<GUITexture>().pixelInset = inset;

                inset = prefab.GetComponent<GUITexture>().pixelInset;
                inset.height = inset.height * _screenScaleX;
                prefab.GetComponent<GUITexture>().pixelInset = inset;
        
                _ballNoObjects.Push(prefab);

                tmpBallNo /= 10;
                if(tmpBallNo <= 0) break;
                colCnt++;      
            }
        }
    }

    /// <summary>
    /// Draws _timerNo rather than timerValue, in any mode, at the same 266 base as the ball count.
    /// </summary>
    public virtual void UpdatedTimerNo() {
        foreach(GameObject goObj in _timerNoObjects) {
            Destroy(goObj);
        }
        _timerNoObjects.Clear();

        var tmpTimerNo = _timerNo;
        var sttCnt = 1;
        var colCnt = 0;
        while(tmpTimerNo >= 0) {
            tmpTimerNo /= 10;
            if(tmpTimerNo <= 0) {
                break;
            }
            sttCnt++;
            colCnt++;
        }
        tmpTimerNo = _timerNo;
        colCnt = 0;
        while(tmpTimerNo >= 0) {
            var keta = tmpTimerNo%10;
            GameObject prefab = (GameObject)Instantiate(numberPrefab[keta], Vector3.zero, numberPrefab[keta].transform.rotation);
            Rect inset;

            inset = prefab.GetComponent<GUITexture>().pixelInset;
            inset.x = (266 + 12*(sttCnt - colCnt))*_screenScale;
            prefab.GetComponent<GUITexture>().pixelInset = inset;
            
            inset = prefab.GetComponent<GUITexture>().pixelInset;
            inset.y = 432*_screenScale;
            prefab.GetComponent<GUITexture>().pixelInset = inset;

            inset = prefab.GetComponent<GUITexture>().pixelInset;
            inset.width = inset.width * _screenScaleX;
            prefab.GetComponent<GUITexture>().pixelInset = inset;

            inset = prefab.GetComponent<GUITexture>().pixelInset;
            inset.height = inset.height * _screenScaleX;
            prefab.GetComponent<GUITexture>().pixelInset = inset;
   
            _timerNoObjects.Push(prefab);

            tmpTimerNo /= 10;
            if(tmpTimerNo <= 0) break;
            colCnt++;   
        }
    }

    /// <summary>
    /// Builds share text for the current mode: the cleared stage number or the score. needSuffix
    /// appends a fixed line with a link and a tag.
    /// </summary>
    public virtual string CreatePostString(bool needSuffix) {
        string postString = null;

        if(!isScoreAttack) {
            postString = "I have just cleared stage " + stageNo + ". \n";
        }
        else {
            postString = "I just got a score of " + score + ". \n";
        }   

        if(needSuffix) postString = postString + "http://share.example/ #glasspong2\n";

        return postString;
    }

    public virtual void TestFunction() {
        Debug.Log("TestFunction");
    }
}
