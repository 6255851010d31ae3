/*
 * Animates two wall sprites with paired position and rotation tweens for menu transitions. Start
 * caches each wall's tween components and their configured endpoints. Reset restores those
 * endpoints and rewinds, Reverse swaps them for an exit move, and Play starts all four tweens.
 */
using UnityEngine;

public class MenuWallManager : MonoBehaviour {
    public static MenuWallManager instance = null;

	// Use this for initialization
	void Start () {
        leftTweens = new Tweeners();
        // Both walls must be assigned before Play, Reset or Reverse run, because those read the
        // tween fields without checks.
        if (leftWall != null) {
            leftTweens.rot = leftWall.GetComponent<TweenRotation>();
            leftTweens.pos  = leftWall.GetComponent<TweenPosition>();
            // The configured endpoints are saved so Reset can restore them after Reverse or
            // PlayReverse overwrite the tweens.
            leftTweens.posFrom = leftTweens.pos.from;
            leftTweens.posTo = leftTweens.pos.to;
            leftTweens.rotFrom = leftTweens.rot.from;
            leftTweens.rotTo = leftTweens.rot.to;
            
        }
        rightTweens = new Tweeners();
        if (rightWall != null)
        {
            rightTweens.rot = rightWall.GetComponent<TweenRotation>();
            rightTweens.pos = rightWall.GetComponent<TweenPosition>();
            rightTweens.posFrom = rightTweens.pos.from;
            rightTweens.posTo = rightTweens.pos.to;
            rightTweens.rotFrom = rightTweens.rot.from;
            rightTweens.rotTo = rightTweens.rot.to;
        } 
    }

    public void Play()
    {
        leftTweens.pos.PlayForward();
        leftTweens.rot.PlayForward();

        rightTweens.pos.PlayForward();
        rightTweens.rot.PlayForward();

    }


    /// <summary>
    /// The struct is passed by value, but rot and pos are component references, so Reset and
    /// Reverse still change the real tweens.
    /// </summary>
    private struct Tweeners {
        public TweenRotation rot;
        public TweenPosition pos;
        public Vector3 posTo;
        public Vector3 posFrom;
        public Vector3 rotFrom;
        public Vector3 rotTo;
    }

    private void Reset(Tweeners tween) {
        tween.pos.animationCurve = inCurve;
        tween.pos.from = tween.posFrom;
        tween.pos.to = tween.posTo;
        tween.pos.duration = .5f;
        tween.rot.animationCurve = inCurve;
        tween.rot.from = tween.rotFrom;
        tween.rot.to = tween.rotTo;
        tween.rot.duration = .5f;

        tween.pos.tweenFactor = 0;
        tween.rot.tweenFactor = 0;
    }

    /// <summary>
    /// Reset runs first to rewind the factor, then the endpoints are swapped. The rotation ends at
    /// -45 degrees around z instead of rotFrom.
    /// </summary>
    private void Reverse(Tweeners tween)
    {
        Reset(tween);
        tween.pos.animationCurve = outCurve;
        tween.pos.from = tween.posTo;
        tween.pos.to = tween.posFrom;
        tween.pos.duration = .75f;
        tween.rot.animationCurve = outCurve;
        tween.rot.from = tween.rotTo;
        tween.rot.to = new Vector3(0, 0, -45);
        tween.rot.duration = .75f;
    }

    /// <summary>
    /// Only rewinds both walls to their entry settings; nothing moves until Play is called.
    /// </summary>
    public void PlayForward() {
        Reset(leftTweens);
        Reset(rightTweens);
    }

    public void SetDelay(float delay) {
        leftTweens.pos.delay = delay;
        rightTweens.pos.delay = delay;
        leftTweens.rot.delay = delay;
        rightTweens.rot.delay = delay;
    }

    public void SetDuration(float duration) {
        leftTweens.pos.duration = duration;
        rightTweens.pos.duration = duration;
        leftTweens.rot.duration = duration;
        rightTweens.rot.duration = duration;
    }

    /// <summary>
    /// The targets set after each Reverse override its swapped endpoints, sending the left wall up
    /// 2000 units and the right wall down 2000.
    /// </summary>
    public void PlayReverse(){
        Reverse(leftTweens);
        leftTweens.pos.to = new Vector3(0, 2000, 0);
        Reverse(rightTweens);
        rightTweens.pos.to = new Vector3(0, -2000, 0);
        Play();
    }

    /// <summary>
    /// Only the left position tween gets the callback.
    /// </summary>
    public void SetOnFinished(EventDelegate del){
        leftTweens.pos.SetOnFinished(del);
    }

    public static MenuWallManager GetInstance() {
        return instance;
    }

    /// <summary>
    /// Only the first instance to wake is stored; later ones stay active but are not returned by
    /// GetInstance.
    /// </summary>
    public void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    public UI2DSprite leftWall;
    public UI2DSprite rightWall;

    public AnimationCurve inCurve;
    public AnimationCurve outCurve;
  

    private Tweeners leftTweens;
    private Tweeners rightTweens;
}
