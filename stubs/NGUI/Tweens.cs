// Small working replacement for the NGUI interface library's tweens and event delegates, written
// from what the project's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Empty, or wrapping a callback.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public void Execute()
	{
		if (callback != null)
			callback();
	}
}

/// <summary>
/// Runs only while enabled: after the delay the factor moves by deltaTime/duration, the curve is
/// sampled, and at 1 it stops and runs onFinished once.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float startTime = -1;

	public float tweenFactor
	{
		get { return factor; }
		set { factor = Mathf.Clamp01(value); }
	}

	public void PlayForward()
	{
		startTime = -1;
		enabled = true;
	}

	public void SetOnFinished(EventDelegate.Callback del) { SetOnFinished(new EventDelegate(del)); }

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate.Callback del) { AddOnFinished(new EventDelegate(del)); }

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	protected void Update()
	{
		if (startTime < 0)
			startTime = Time.time + delay;
		if (Time.time < startTime)
			return;
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		bool finished = factor >= 1f;
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, finished);
		if (finished)
		{
			enabled = false;
			foreach (EventDelegate d in onFinished.ToArray())
				if (d != null)
					d.Execute();
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Changes the colour of the UIWidget on this object, or else of its SpriteRenderer.</summary>
	protected void Tint(Func<Color, Color> change)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = change(widget.color);
		else
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null)
				sr.color = change(sr.color);
		}
	}
}

/// <summary>Fades a UIWidget, or else a SpriteRenderer, on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f, bool isFinished)
	{
		float value = from + (to - from) * f;
		Tint(c => new Color(c.r, c.g, c.b, value));
	}
}

/// <summary>Tints a UIWidget, or else a SpriteRenderer, on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f, bool isFinished)
	{
		Color value = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
		Tint(c => value);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f, bool isFinished)
	{
		transform.localScale = Vector3.LerpUnclamped(from, to, f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f, bool isFinished)
	{
		transform.localPosition = Vector3.LerpUnclamped(from, to, f);
	}
}

/// <summary>Turns its transform between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f));
	}
}
