/*
 * Animates a UISprite's fill amount after a random delay, then runs a mirrored pass and restarts
 * with a new random speed and delay. Update waits out the delay and DoUpdate advances a lerp.
 * Inverse and Reset switch between the two phases.
 */
using UnityEngine;

public class TweenLine : MonoBehaviour {
    public float from;
    public float to;
    float _delay = 0;
    float _timer = 0;
    float _delaytimer = 0;
    float _speed = 1f;
    float _from = 1f;
    float _to = 1f; 
    UISprite ui2DSprite;
    public bool _forward = true;

	// Use this for initialization
	void Start () {
        ui2DSprite = this.GetComponent<UISprite>();
        _from = from;
        _to = to;
        _speed = Random.Range(0.75f, 1.25f);
        _delay = Random.Range(0.5f, 5f);
	}

    // Last known value
    public bool invert
    {
        get
        {
            return ui2DSprite.invert;
        }
        set
        {
            ui2DSprite.invert = value;
            
        }
    }

    // Last known value
    public float value
    {
        get
        {
            return ui2DSprite.fillAmount;
        }
        set
        {
            ui2DSprite.fillAmount = value;
        }
    }

    public void DoUpdate(bool reverse)
    {
        _timer += Time.deltaTime * _speed;
        // Mathf.Lerp clamps the timer at 1, so the fill reaches to after 1/_speed seconds; at
        // speed 0.8 that is 1.25 seconds.
        value = Mathf.Lerp(from, to, _timer);
        
        if ( value >= to && reverse)
        { 
            Inverse(); 
        }
        else if( value==to && !reverse ) {       
           Reset();             
        }
    }

    public void Inverse() {
        // Mirrors the saved endpoints, so 0 and 1 become 1 and 0.
        from = 1f - _from;
        to = 1f - _to;
        invert = false;
        _forward = false;
        _timer = 0;
    }

    public void Reset() {
        from = _from;
        to = _to;
        _forward = true;
        invert = true;
        _delaytimer = 0f;
        _timer = 0;
        _speed = Random.Range(0.75f, 1.0f);
        _delay = Random.Range(1f, 6f);
    }

    void Update()
    {
        _delaytimer += Time.deltaTime;
        if (_delaytimer < _delay) {
            return;
        }
        DoUpdate(_forward);
    }
}
