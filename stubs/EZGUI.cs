// Stand-in for the EZ GUI plug-in (sprites and tweening) that the scripts call. Sprites keep their
// state and draw nothing; the animations really run over the frames, in EZAnimator's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
}

public class PackedSprite : MonoBehaviour {
	public string defaultAnim = string.Empty;
	public string CurAnim { get; private set; }

	public void Hide (bool hide) {
		Renderer r = GetComponent<Renderer>();
		if (r) r.enabled = !hide;
	}

	/// <summary>
	/// This stub only stores the name so CurAnim can read it back; EZ GUI's PackedSprite plays the
	/// named animation's frames on the sprite.
	/// </summary>
	public void PlayAnim (string name) {
		CurAnim = name;
	}

	/// <summary>
	/// Here only CurAnim is cleared; the real method also stops the running animation and shows the
	/// sprite's static frame.
	/// </summary>
	public void RevertToStatic () {
		CurAnim = null;
	}
}

public class EZAnimation {
	public enum ANIM_MODE { To, By, FromTo }
	public delegate float Interpolator (float time, float start, float delta, float duration);
	public delegate void CompletionDelegate (EZAnimation anim);

	internal GameObject target;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	internal ANIM_MODE mode;
	internal bool hasBegin, isPunch, started;
	internal Vector3 begin, dest, from, delta;
	internal Interpolator interp;
	internal float duration, delay, time;
	internal CompletionDelegate startDel, endDel;

	internal void Begin () {
		started = true;
		from = hasBegin ? begin : get();
		delta = isPunch || (mode == ANIM_MODE.By && !hasBegin) ? dest : dest - from;
		if (startDel != null) startDel(this);
	}

	internal bool Advance (float dt) {
		time += dt;
		if (time >= duration) {
			set(isPunch ? from : from + delta);
			return true;
		}
		float t = time / duration;
		if (isPunch) {
			set(from + delta * (Mathf.Sin(t * (float)Math.PI * 4f) * (1f - t)));
		} else {
			set(new Vector3(interp(time, from.x, delta.x, duration), interp(time, from.y, delta.y, duration), interp(time, from.z, delta.z, duration)));
		}
		return false;
	}

	internal static void Start (GameObject go, Func<Vector3> get, Action<Vector3> set, ANIM_MODE mode, bool hasBegin, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel, bool isPunch) {
		EZAnimation a = new EZAnimation();
		a.target = go; a.get = get; a.set = set; a.mode = mode; a.hasBegin = hasBegin; a.begin = begin; a.dest = dest;
		a.interp = interp; a.duration = dur; a.delay = delay; a.startDel = startDel; a.endDel = endDel; a.isPunch = isPunch;
		EZAnimator.instance.Add(a);
	}

	public static float linear (float t, float b, float c, float d) {
		return c * t / d + b;
	}

	public static float quinticIn (float t, float b, float c, float d) {
		t /= d;
		return c * t * t * t * t * t + b;
	}

	public static float quinticOut (float t, float b, float c, float d) {
		t = t / d - 1f;
		return c * (t * t * t * t * t + 1f) + b;
	}

	public static float expOut (float t, float b, float c, float d) {
		return c * (1f - (float)Math.Pow(2, -10 * t / d)) + b;
	}

	public static float spring (float t, float b, float c, float d) {
		t /= d;
		return c * (1f - (float)(Math.Cos(t * Math.PI * 2.5f) * Math.Exp(-5 * t))) + b;
	}

	public static float elasticOut (float t, float b, float c, float d) {
		t /= d;
		return c * (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * (2 * Math.PI) / 0.3f) + 1) + b;
	}

	public static float backIn (float t, float b, float c, float d) {
		t /= d;
		return c * t * t * (2.70158f * t - 1.70158f) + b;
	}

	public static float backOut (float t, float b, float c, float d) {
		t = t / d - 1f;
		return c * (t * t * (2.70158f * t + 1.70158f) + 1f) + b;
	}
}

public class AnimatePosition {
	public static void Do (GameObject go, EZAnimation.ANIM_MODE mode, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localPosition, v => go.transform.localPosition = v, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, endDel, false);
	}

	public static void Do (GameObject go, EZAnimation.ANIM_MODE mode, Vector3 begin, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localPosition, v => go.transform.localPosition = v, mode, true, begin, dest, interp, dur, delay, startDel, endDel, false);
	}
}

public class AnimateRotation {
	public static void Do (GameObject go, EZAnimation.ANIM_MODE mode, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localEulerAngles, v => go.transform.localEulerAngles = v, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, endDel, false);
	}

	public static void Do (GameObject go, EZAnimation.ANIM_MODE mode, Vector3 begin, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localEulerAngles, v => go.transform.localEulerAngles = v, mode, true, begin, dest, interp, dur, delay, startDel, endDel, false);
	}
}

public class AnimateScale {
	public static void Do (GameObject go, EZAnimation.ANIM_MODE mode, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localScale, v => go.transform.localScale = v, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, endDel, false);
	}

	public static void Do (GameObject go, EZAnimation.ANIM_MODE mode, Vector3 begin, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localScale, v => go.transform.localScale = v, mode, true, begin, dest, interp, dur, delay, startDel, endDel, false);
	}
}

public class PunchRotation {
	public static void Do (GameObject go, Vector3 magnitude, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localEulerAngles, v => go.transform.localEulerAngles = v, EZAnimation.ANIM_MODE.By, false, Vector3.zero, magnitude, null, dur, delay, startDel, endDel, true);
	}
}

public class PunchScale {
	public static void Do (GameObject go, Vector3 magnitude, float dur, float delay, EZAnimation.CompletionDelegate startDel = null, EZAnimation.CompletionDelegate endDel = null) {
		EZAnimation.Start(go, () => go.transform.localScale, v => go.transform.localScale = v, EZAnimation.ANIM_MODE.By, false, Vector3.zero, magnitude, null, dur, delay, startDel, endDel, true);
	}
}

public class EZAnimator : MonoBehaviour {
	private static EZAnimator current;
	private List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance {
		get {
			if (!current) {
				GameObject go = new GameObject("EZAnimator");
				current = go.AddComponent<EZAnimator>();
				DontDestroyOnLoad(go);
			}
			return current;
		}
	}

	internal void Add (EZAnimation anim) {
		animations.Add(anim);
	}

	public void Cancel (object target) {
		GameObject go = target as GameObject;
		if (target is Component) go = ((Component)target).gameObject;
		animations.RemoveAll(a => a.target == go);
	}

	void Update () {
		foreach (EZAnimation a in animations.ToArray()) {
			if (!animations.Contains(a)) continue;
			float dt = Time.deltaTime;
			if (!a.started) {
				a.delay -= dt;
				if (a.delay > 0f) continue;
				dt = -a.delay;
				a.Begin();
			}
			if (animations.Contains(a) && a.Advance(dt)) {
				animations.Remove(a);
				if (a.endDel != null) a.endDel(a);
			}
		}
	}
}
