/*
 * Replays every UITweener on this object in a loop. Once all factors reach 0.99, it waits the
 * delay of the last tween seen in Start, then rewinds and replays them all.
 */
using UnityEngine;

public class TweenRepeater : MonoBehaviour {
    UITweener[] tweens;
    float timer = 0;
    float waitTime = 0f;
    void Start() {
        tweens = this.GetComponents<UITweener>();
        foreach (UITweener tween in tweens) {
            if (tween) {
                tween.PlayForward();
                waitTime = tween.delay;
            }
        }
    }

    void Update() {
        foreach (UITweener tween in tweens) {

            if (tween.tweenFactor < .99) {
                timer = 0f;
                return;
            }
        }
        timer += Time.deltaTime;
        if (timer < waitTime) {
            return;
        }
        timer = 0f;
        foreach (UITweener tween in tweens) {
            tween.tweenFactor = 0f;
            tween.PlayForward();
        }
    }

}
