// Stand-in for the NGUI user-interface plug-in: labels, check boxes (with radio groups), the
// colour tween that the game's effects play and the button message that passes a tap on.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UICheckbox : MonoBehaviour
{
    public bool startsChecked;
    public bool isChecked;
    /// <summary>Boxes under the same root act as radio buttons.</summary>
    public Transform radioButtonRoot;

    void Start() { isChecked = startsChecked; }

    void OnClick()
    {
        if (radioButtonRoot == null) { isChecked = !isChecked; return; }
        foreach (GameObject g in Engine.objects)
        {
            var box = g.GetComponent<UICheckbox>();
            if (box != null && box.radioButtonRoot == radioButtonRoot) box.isChecked = box == this;
        }
    }
}

public class TweenColor : MonoBehaviour
{
    public Color from = Color.white;
    public Color to = Color.white;
    public float duration = 1;
    float factor;
    bool playing, forward = true;

    public void Play(bool forward)
    {
        this.forward = forward;
        playing = true;
    }

    public void Reset() { factor = forward ? 0 : 1; }

    void Update()
    {
        if (!playing) return;
        factor += (forward ? 1 : -1) * Time.deltaTime / duration;
        if (factor >= 1 || factor <= 0) { factor = Mathf.Clamp01(factor); playing = false; }
        var label = GetComponent<UILabel>();
        if (label != null) label.color = Color.Lerp(from, to, factor);
    }
}

/// <summary>On a tap (OnClick) it sends functionName to target.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick() { target.SendMessage(functionName); }
}
