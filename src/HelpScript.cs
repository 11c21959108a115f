/*
 * Runs a help screen. On wake it scales its GUI textures to the screen height, fades out the
 * shared loading overlay and registers one back button. Update turns a mouse press on that button
 * into a darkened highlight and a sound, and turns the matching release into a call to LoadScene.
 * LoadScene blocks further input, fades the overlay back in and switches to the title scene. The
 * selected button index and the input-disabled flag carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class HelpScript : MonoBehaviour {
    private GameObject _swipeControl;
    private GameObject _loading;		// ÉçiÉÉèîÇåƒÇ—èoÇ∑
    private GameObject[] _button = new GameObject[1];		// ÉRÉ}ÉìÉhÉ{É^Éì
    /// <summary>
    /// Index into _button of the button pressed down, or -1 when none; it is set on press and
    /// cleared after release.
    /// </summary>
    private int _selectedButton = -1;
    private bool _isInputDisabled;

    public virtual void Awake () {
        float screenScale;		// âÊñ ÇÃÉXÉPÅ[Éã

        // Layout is authored for a 512-pixel-tall screen, so a 1024-pixel screen gives 2.0 and a
        // 768-pixel one gives 1.5.
        screenScale = Screen.height / 512.0f;

        _swipeControl = GameObject.Find("SwipeControlJS");

        // ÉçiÉÉèîÇåƒÇ—èoÇ∑
        _loading = GameObject.Find("GUI_Loading");
        if (_loading != null) {
            // Snaps the overlay to fully opaque first, so the following FadeTo always starts from
            // a covered screen and reveals this scene.
            iTween.FadeFrom(_loading, new Hash {{"alpha", 1.0f}});
            iTween.FadeTo(_loading, new Hash {{"alpha", 0.0f}, {"time", 0.5f * Time.timeScale}});
        }

        GameObject[] images = new GameObject [4];
        images[0] = GameObject.Find("GUI_background");
        images[1] = GameObject.Find("GUI_title");
        images[2] = GameObject.Find("GUI_titleLine");
        images[3] = GameObject.Find("GUI_btnBack");
        // âÊñ ÉXÉPÅ[Éãí≤êÆ
        for (int i=0; i<4; i++) {
            // The background only stretches to the full screen size. The other textures scale
            // position and size by screenScale, so an inset of (10, 20, 100, 40) at scale 2
            // becomes (20, 40, 200, 80).
            if (i == 0) {
                // pixelInset returns a Rect copy, so each changed field must be written back
                // before it takes effect.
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
    }

    public virtual void Update () {
        if (_isInputDisabled) return;

        if (Input.GetMouseButtonDown(0)) {
            Vector3 pos = Input.mousePosition;
            _selectedButton = -1;
            for (int i=0; i<1; i++) {
                // The first button under the pointer wins. It darkens to 0.2 grey, and the menu
                // sound plays only when SoundEnabled is 1, which is also the value when the key is
                // unset.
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
            // Release does not hit-test again, so a press on the button followed by a release
            // anywhere still counts; the button then fades back to mid grey.
            iTween.ColorTo(_button[_selectedButton], new Hash {{"r", 0.5f}, {"g", 0.5f}, {"b", 0.5f}, {"time", 0.3f * Time.timeScale}});

            if (_selectedButton == 0) {
                StartCoroutine(LoadScene("01.Title", true));
            }

            _selectedButton = -1;
        }
    }

    //! ÉVÅ[Éìì«Ç›çûÇ›

    // public
    public virtual IEnumerator LoadScene(string sceneName, bool isFadein) {
        // Set first so Update ignores clicks during the fade and a second load cannot start.
        _isInputDisabled = true;

        // ÉçiÉ
        if (isFadein) {
            iTween.FadeTo(_loading, new Hash {{"alpha", 1.0f}, {"time", 0.5f * Time.timeScale}});
            _swipeControl.active = false;
            // Waits out the fade so the overlay is opaque when the scene changes.
            yield return new WaitForSeconds(0.5f * Time.timeScale);
        }
        Application.LoadLevel(sceneName);
    }

    public virtual void Main () {
    }
}
