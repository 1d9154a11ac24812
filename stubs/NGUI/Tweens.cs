// Replacement for the NGUI plugin: the tweens (UITweener and TweenAlpha, TweenPosition, TweenScale), run on game time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 over duration seconds of game time (after delay) while enabled,
/// and applies the eased factor through OnUpdate. Once: stops at 1, disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method;
	public Style style;
	public float delay, duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDelayLeft;
	bool mStarted;
	bool mForward = true;


	/// <summary>Back to factor 0, applying from at once.</summary>
	public void ResetToBeginning()
	{
		mFactor = 0f;
		mStarted = false;
		mForward = true;
		OnUpdate(0f, false);
	}

	/// <summary>Enables it and plays forward from the current factor, after delay.</summary>
	public void PlayForward()
	{
		mForward = true;
		mStarted = false;
		enabled = true;
	}

	protected void Update()
	{
		float dt = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f)
			{
				return;
			}
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		float step = duration > 0f ? dt / duration : 1f;
		mFactor += mForward ? step : -step;
		if (style == Style.Once)
		{
			if (mFactor >= 1f)
			{
				mFactor = 1f;
				OnUpdate(1f, true);
				enabled = false;
				EventDelegate.Execute(onFinished);
				return;
			}
		}
		else if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.FloorToInt(mFactor);
			}
		}
		else if (mFactor > 1f)
		{
			mFactor = Mathf.Max(0f, 2f - mFactor);
			mForward = false;
		}
		else if (mFactor < 0f)
		{
			mFactor = Mathf.Min(1f, -mFactor);
			mForward = true;
		}
		OnUpdate(Ease(mFactor), false);
	}

	float Ease(float f)
	{
		const float halfPi = (float)(System.Math.PI / 2);
		switch (method)
		{
			case Method.EaseIn:
				return 1f - (float)System.Math.Cos(f * halfPi);
			case Method.EaseOut:
				return (float)System.Math.Sin(f * halfPi);
			case Method.EaseInOut:
				return (1f - (float)System.Math.Cos(f * 2f * halfPi)) / 2f;
		}
		return f;
	}

	/// <summary>Applies the eased factor (0: from, 1: to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return a + (b - a) * f;
	}
}

/// <summary>Tweens the alpha of the widget on its object, if any.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = from + (to - from) * factor;
		}
	}
}

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool isUsingAnimationCurve;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Lerp(from, to, factor);
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Lerp(from, to, factor);
	}
}
