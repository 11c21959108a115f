/*
 * Runs a high-score screen that scales its GUI textures to the screen height, fades out the shared
 * loading overlay and draws a scrollable list of stage labels with immediate-mode GUI. Update
 * handles two buttons by mouse press and release. It also feeds single-finger drags into the
 * scroll position that OnGUI passes to the scroll view. Releasing the back button starts
 * LoadScene, which disables input and fades the overlay in before loading the title scene. The
 * same release sets _willDisappear so OnGUI stops drawing during that fade.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class HighScoreScript : MonoBehaviour {

    public GUISkin gui;		// GUI·èoER0x3òL"[

    private GameObject _loading;		// ÉçiÉÉèîÇåƒÇ—èoÇ∑
    private GameObject[] _button = new GameObject[2];		// ÉRÉ}ÉìÉhÉ{É^Éì
    private int _selectedButton = -1;
    private bool _isInputDisabled;
    /// <summary>
    /// Shared between touch dragging in Update and GUILayout.BeginScrollView in OnGUI, which
    /// returns the position it ends with.
    /// </summary>
    private Vector2 _scrollPosition;
    private bool _willDisappear;
    /// <summary>
    /// Kept from Awake so OnGUI can scale its design-space rectangles by the same factor as the
    /// textures.
    /// </summary>
    private float _screenScale;

    public virtual void Awake () {
        float screenScale;		// âÊñ ÇÃÉXÉPÅ[Éã

        screenScale = Screen.height / 512.0f;
        _screenScale = screenScale;

        // ÉçiÉÉèîÇåƒÇ—èoÇ∑
        _loading = GameObject.Find("GUI_Loading");
        if (_loading != null) {
            iTween.FadeFrom(_loading, new Hash {{"alpha", 1.0f}});
            iTween.FadeTo(_loading, new Hash {{"alpha", 0.0f}, {"time", 0.5f * Time.timeScale}});
        }

        GameObject[] images = new GameObject [5];
        images[0] = GameObject.Find("GUI_background");
        images[1] = GameObject.Find("GUI_title");
        images[2] = GameObject.Find("GUI_titleLine");
        images[3] = GameObject.Find("GUI_btnBack");
        images[4] = GameObject.Find("GUI_btnRanking");
        // âÊñ ÉXÉPÅ[Éãí≤êÆ
        for (int i=0; i<5; i++) {
            // Index 0 is the background, stretched to the full screen. The rest scale position and
            // size by the height factor, and each changed Rect copy is written back.
            if (i == 0) {
                Rect inset = images[i].GetComponent<GUITexture>().pixelInset;
                inset.width = Screen.width;
                images[i].GetComponent<GUITexture>().pixelInset = inset;
                inset = images[i].GetComponent<GUITexture>().pixelInset;
                inset.height = Screen.height;
                images[i].GetComponent<GUITexture>().pixelInset = inset;
            }else{
                Rect inset = images[i].GetComponent<GUITexture>().pixelInset;
                inset.x = inset.x * screenScale;
                images[i].GetComponent<GUITexture>().pixelInset = inset;
                inset = images[i].GetComponent<GUITexture>().pixelInset;
                inset.y = inset.y * screenScale;
                images[i].GetComponent<GUITexture>().pixelInset = inset;
                inset = images[i].GetComponent<GUITexture>().pixelInset;
                inset.width = inset.width * screenScale;
                images[i].GetComponent<GUITexture>().pixelInset = inset;
                inset = images[i].GetComponent<GUITexture>().pixelInset;
                inset.height = inset.height * screenScale;
                images[i].GetComponent<GUITexture>().pixelInset = inset;
            }
        }

        _button[0] = GameObject.Find("GUI_btnBack");
        _button[1] = GameObject.Find("GUI_btnRanking");
    }

    public virtual void Update () {
        if (_isInputDisabled) return;

        if (Input.GetMouseButtonDown(0)) {
            Vector3 pos = Input.mousePosition;
            _selectedButton = -1;
            for (int i=0; i<2; i++) {
                // The loop stops at the first button under the pointer. That button darkens to 0.2
                // grey, and the menu sound plays only when SoundEnabled is 1 or unset.
                if (_button[i].GetComponent<GUITexture>().HitTest(pos)) {
                    GameObject se = GameObject.Find("SE_Menu");
                    if (se != null && PlayerPrefs.GetInt("SoundEnabled", 1) == 1) {
                        se.GetComponent<AudioSource>().Play();
                    }
                    _selectedButton = i;
                    iTween.ColorTo(_button[i], new Hash {{"r", 0.2f}, {"g", 0.2f}, {"b", 0.2f}, {"time", 0.1f * Time.timeScale}});
                    break;
                }
            }
        }else if (Input.GetMouseButtonUp(0) && _selectedButton >= 0) {
            iTween.ColorTo(_button[_selectedButton], new Hash {{"r", 0.5f}, {"g", 0.5f}, {"b", 0.5f}, {"time", 0.3f * Time.timeScale}});

            if (_selectedButton == 0) {
                StartCoroutine(LoadScene("01.Title", true));
                // Stops OnGUI from drawing so the list is hidden while the overlay fades in.
                _willDisappear = true;
            }else if (_selectedButton == 1) {
            }

            _selectedButton = -1;
        }

        if (Input.touchCount > 0) {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Moved) {
                // Only the first touch is read. Each moved frame adds its vertical delta in
                // pixels, so a 30-pixel upward drag raises the scroll y by 30.
                _scrollPosition.y += touch.deltaPosition.y;
            }
            print("_scrollPosition:" + _scrollPosition);
        }
    }

    public virtual void OnGUI () {
        if (_willDisappear) return;

        GUI.skin = gui;
        // Everything below is laid out in the 512-tall design space, so at scale 2 the box at (20,
        // 70, 280, 290) lands at (40, 140, 560, 580) on screen.
        Matrix4x4 matrix = Matrix4x4.Scale(new Vector3(_screenScale, _screenScale, _screenScale));
        GUI.matrix = matrix;

        GUI.Box(new Rect (20,70,280,290), "");
        // The group clips the scroll view to a 260 by 270 area, inset 10 pixels inside the box.
        GUI.BeginGroup(new Rect (30, 80, 260, 270));
        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, GUILayout.Width(260), GUILayout.Height(270));

        // Produces 50 labels, Stage 1-1 through Stage 5-10, each with nothing after the colon.
        for (int i=1; i<=5; i++) {
            for (int j=1; j<=10; j++) {
                GUILayout.Label("Stage " + i + "-" + j + ": ");
            }
        }

        GUILayout.EndScrollView();

        GUI.EndGroup();
    }

    //! ÉVÅ[Éìì«Ç›çûÇ›

    // public
    public virtual IEnumerator LoadScene(string sceneName, bool isFadein) {
        // Set first so Update ignores input during the fade and a second load cannot begin.
        _isInputDisabled = true;

        // ÉçiÉ
        if (isFadein) {
            iTween.FadeTo(_loading, new Hash {{"alpha", 1.0f}, {"time", 0.5f * Time.timeScale}});
            yield return new WaitForSeconds(0.5f * Time.timeScale);
        }
        Application.LoadLevel(sceneName);
    }

    public virtual void Main () {
    }
}
