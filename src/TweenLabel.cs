/*
 * Tweens a UILabel's font size from its size at Awake to that size times to, writing a linear
 * blend each update truncated to an integer.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Tween/Tween Label")]
public class TweenLabel : UITweener
{
    // Tween the value
    public float from = 1f;
    public float to = 1f;
    UILabel label;
    float _from = 1f;
    float _to = 1f;

    void Awake() {
        label = GetComponent<UILabel>();
        if (label == null) {
            Debug.LogError("could not get label!");
            return;
        }
        _from = label.fontSize;
        _to = label.fontSize*to;
    }

    // Last known value
    public float value {
        get {
            return label.fontSize;
        }
        set {
            label.fontSize = (int)value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) {
        value = _from * (1f - factor) + _to * factor;   
    }
}
