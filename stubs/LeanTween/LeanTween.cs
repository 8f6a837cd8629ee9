// Stands in for LeanTween (the tweening library): a plain stand-in written for this project, not the
// library. Only the members the game's code calls. Tweens run once per engine frame on scaled time
// (Engine.FrameCallbacks) and are dropped when their GameObject is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBounce
}

/// <summary>One running tween; the setters return it so calls chain.</summary>
public class LTDescr
{
	internal enum Kind { Value, Move, MoveLocal, RotateLocal }

	internal GameObject go;
	internal Kind kind;
	internal Vector3 from, to;
	internal float time, delay, elapsed;
	internal bool started;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action<float> onUpdate;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

	/// <summary>Advances by dt seconds; true once finished.</summary>
	internal bool Advance(float dt)
	{
		elapsed += dt;
		if (elapsed < delay) return false;
		Transform t = go.transform;
		if (!started)
		{
			// Like LeanTween, move and rotate start from where the object is when the delay ends.
			started = true;
			if (kind == Kind.Move) from = t.position;
			else if (kind == Kind.MoveLocal) from = t.localPosition;
			else if (kind == Kind.RotateLocal)
			{
				from = t.localEulerAngles;
				to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
			}
		}
		float ratio = time <= 0f ? 1f : Mathf.Min(1f, (elapsed - delay) / time);
		float e = Ease(ease, ratio);
		Vector3 v = from + (to - from) * e;
		switch (kind)
		{
			case Kind.Value: if (onUpdate != null) onUpdate(v.x); break;
			case Kind.Move: t.position = v; break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.RotateLocal: t.localEulerAngles = v; break;
		}
		return ratio >= 1f;
	}

	/// <summary>The angle equal to <paramref name="to"/> (mod 360) nearest to <paramref name="from"/>.</summary>
	static float ClosestRot(float from, float to)
	{
		while (to - from > 180f) to -= 360f;
		while (from - to > 180f) to += 360f;
		return to;
	}

	static float Ease(LeanTweenType type, float r)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad: return r * r;
			case LeanTweenType.easeOutQuad: return r * (2f - r);
			case LeanTweenType.easeInOutQuad: return r < 0.5f ? 2f * r * r : 1f - (2f - 2f * r) * (2f - 2f * r) / 2f;
			case LeanTweenType.easeOutBounce:
				if (r < 1f / 2.75f) return 7.5625f * r * r;
				if (r < 2f / 2.75f) { r -= 1.5f / 2.75f; return 7.5625f * r * r + 0.75f; }
				if (r < 2.5f / 2.75f) { r -= 2.25f / 2.75f; return 7.5625f * r * r + 0.9375f; }
				r -= 2.625f / 2.75f; return 7.5625f * r * r + 0.984375f;
			default: return r;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
	static readonly Action s_Step = Step;

	/// <summary>Tweens a float from..to over time seconds, handing each value to setOnUpdate.</summary>
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(gameObject, LTDescr.Kind.Value, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time);
	}

	/// <summary>Moves the object's world position to <paramref name="to"/>.</summary>
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Add(gameObject, LTDescr.Kind.Move, Vector3.zero, to, time);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(gameObject, LTDescr.Kind.MoveLocal, Vector3.zero, to, time);
	}

	/// <summary>Turns the object's local euler angles to <paramref name="to"/> the short way round.</summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(gameObject, LTDescr.Kind.RotateLocal, Vector3.zero, to, time);
	}

	static LTDescr Add(GameObject go, LTDescr.Kind kind, Vector3 from, Vector3 to, float time)
	{
		// The engine's reset clears its frame callbacks: the tweens of the old world go with them.
		if (!Engine.FrameCallbacks.Contains(s_Step))
		{
			s_Tweens.Clear();
			Engine.FrameCallbacks.Add(s_Step);
		}
		LTDescr d = new LTDescr { go = go, kind = kind, from = from, to = to, time = time };
		s_Tweens.Add(d);
		return d;
	}

	static void Step()
	{
		float dt = Time.deltaTime;
		foreach (LTDescr d in s_Tweens.ToArray())
		{
			if (d.go == null) { s_Tweens.Remove(d); continue; }
			if (!d.Advance(dt)) continue;
			s_Tweens.Remove(d);
			if (d.onComplete != null) d.onComplete();
		}
	}
}
