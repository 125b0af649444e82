// Replacement for HOTween (the tweening library the game's scripts use), which no registry serves:
// tweeners and sequences, driven each frame by a behaviour on a kept object, as HOTween is.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static bool overwriteAllowed = true, overwrite;
		static HOTweenManager manager;

		static HOTweenManager Manager
		{
			get
			{
				if (!manager)
				{
					GameObject go = new GameObject("HOTween");
					UnityEngine.Object.DontDestroyOnLoad(go);
					manager = go.AddComponent<HOTweenManager>();
				}
				return manager;
			}
		}

		internal static List<ABSTweenComponent> tweens { get { return Manager.tweens; } }

		/// <summary>
		/// In this stub the first two arguments are ignored, and the manager object is always kept
		/// across scene loads. HOTween itself uses permanentInstance and
		/// renameInstanceToCountTweens.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
			overwriteAllowed = allowOverwriteManager;
		}

		/// <summary>
		/// From then on, a tween that starts on a target's property takes it from older tweens.
		/// </summary>
		public static void EnableOverwriteManager() { overwrite = overwriteAllowed; }

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			return t;
		}

		public static void Kill()
		{
			foreach (ABSTweenComponent t in tweens) t.Kill();
			tweens.Clear();
		}

		public static int Kill(object target)
		{
			List<ABSTweenComponent> dead = tweens.FindAll(t => t is Tweener && ((Tweener)t).target == target);
			foreach (ABSTweenComponent t in dead) t.Kill();
			return dead.Count;
		}

		internal static void TakeOver(Tweener started)
		{
			if (!overwrite || !tweens.Contains(started)) return;
			foreach (ABSTweenComponent other in tweens.ToArray())
			{
				Tweener t = other as Tweener;
				if (t == null || t == started || t.target != started.target || t.killed) continue;
				t.props.RemoveAll(p => started.props.Exists(s => s.name == p.name));
				if (t.props.Count == 0) t.Kill();
			}
		}
	}

	/// <summary>
	/// The behaviour on the kept "HOTween" object that advances every tween.
	/// </summary>
	public class HOTweenManager : MonoBehaviour
	{
		internal readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

		void Update() { Step(UpdateType.Update); }
		void FixedUpdate() { Step(UpdateType.FixedUpdate); }

		void Step(UpdateType type)
		{
			foreach (ABSTweenComponent t in tweens.ToArray())
				if (t.updateType == type && !t.killed) t.Advance(Time.deltaTime);
			tweens.RemoveAll(t => t.killed);
		}
	}

	public abstract class ABSTweenComponent
	{
		internal bool killed, paused, complete, startupDone;
		internal float duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal UpdateType updateType;
		public bool autoKillOnComplete = true;

		public void Play() { paused = false; }

		/// <summary>
		/// Back to the start values, paused.
		/// </summary>
		public void Rewind()
		{
			if (killed) return;
			Startup();
			elapsed = 0;
			complete = false;
			paused = true;
			ApplyTime(0, true);
		}

		public void Kill() { killed = true; }

		internal virtual void Advance(float dt)
		{
			if (killed || paused || complete) return;
			Startup();
			elapsed += dt;
			bool done = loops >= 0 && elapsed >= duration * loops;
			if (done) elapsed = duration * loops;
			int loop = duration > 0 ? (int)(elapsed / duration) : 0;
			float t = duration > 0 ? elapsed - loop * duration : duration;
			if (done && loop > 0) { loop--; t = duration; }
			ApplyTime(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t, false);
			if (!done) return;
			complete = true;
			Completed();
			if (autoKillOnComplete) Kill();
		}

		internal abstract void Startup();
		internal abstract void ApplyTime(float time, bool rewinding);
		internal virtual void Completed() { }
	}

	public class Tweener : ABSTweenComponent
	{
		internal class Property
		{
			internal string name, colorName;
			internal object start, end;
			internal bool relative;
			internal MemberInfo member;
		}

		internal readonly object target;
		internal readonly List<Property> props;
		readonly float delay, amplitude;
		readonly EaseType ease;
		readonly TweenDelegate.TweenCallback onComplete;
		readonly TweenDelegate.TweenCallbackWParms onCompleteWParms;
		readonly object[] onCompleteParms;
		float waited;

		internal Tweener(object target, float duration, TweenParms p)
		{
			this.target = target;
			this.duration = duration;
			props = p.props;
			delay = p.delay;
			amplitude = p.amplitude;
			ease = p.ease;
			loops = p.loops;
			loopType = p.loopType;
			updateType = p.updateType;
			paused = p.paused;
			onComplete = p.onComplete;
			onCompleteWParms = p.onCompleteWParms;
			onCompleteParms = p.onCompleteParms;
		}

		bool TargetDestroyed { get { return target is UnityEngine.Object && !(UnityEngine.Object)target; } }

		internal override void Advance(float dt)
		{
			// A tween whose target was destroyed dies without its callbacks.
			if (TargetDestroyed) { Kill(); return; }
			if (!paused && waited < delay) { waited += dt; return; }
			base.Advance(dt);
		}

		/// <summary>
		/// Takes the start values from the target when the tween first runs.
		/// </summary>
		internal override void Startup()
		{
			if (startupDone) return;
			startupDone = true;
			foreach (Property p in props)
			{
				Type type = target.GetType();
				p.member = (MemberInfo)type.GetProperty(p.name) ?? type.GetField(p.name);
				p.start = p.colorName != null ? ((Material)target).GetColor(p.colorName) : Get(p);
				if (p.relative) p.end = Mix(p.start, p.end, 1, true);
			}
			HOTween.TakeOver(this);
		}

		internal override void ApplyTime(float time, bool rewinding)
		{
			if (TargetDestroyed) return;
			float e = duration > 0 ? Ease(time / duration) : 1;
			foreach (Property p in props)
			{
				object value = Mix(p.start, p.end, e, false);
				if (p.colorName != null) ((Material)target).SetColor(p.colorName, (Color)value);
				else if (p.member is PropertyInfo) ((PropertyInfo)p.member).SetValue(target, value);
				else ((FieldInfo)p.member).SetValue(target, value);
			}
		}

		internal override void Completed()
		{
			if (onComplete != null) onComplete();
			if (onCompleteWParms != null) onCompleteWParms(new TweenEvent { parms = onCompleteParms });
		}

		object Get(Property p)
		{
			return p.member is PropertyInfo ? ((PropertyInfo)p.member).GetValue(target) : ((FieldInfo)p.member).GetValue(target);
		}

		// a + (b - a) * t, or a + b when adding.
		static object Mix(object a, object b, float t, bool add)
		{
			if (a is float) return add ? (float)a + Convert.ToSingle(b) : (float)a + (Convert.ToSingle(b) - (float)a) * t;
			if (a is Vector2) { Vector2 x = (Vector2)a, y = (Vector2)b; return add ? x + y : x + (y - x) * t; }
			if (a is Vector3) { Vector3 x = (Vector3)a, y = (Vector3)b; return add ? x + y : x + (y - x) * t; }
			Color c = (Color)a, d = (Color)b;
			return add ? c + d : c + (d - c) * t;
		}

		float Ease(float t)
		{
			switch (ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseOutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
				case EaseType.EaseInQuint: return t * t * t * t * t;
				case EaseType.EaseInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case EaseType.EaseInOutExpo:
					if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
					return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
				case EaseType.EaseInElastic:
					if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
					double period = 0.3, a = amplitude, s;
					if (a < 1) { a = 1; s = period / 4; }
					else s = period / (2 * Math.PI) * Math.Asin(1 / a);
					return (float)(-a * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * 2 * Math.PI / period));
				// Ease types not listed above fall back to an ease-out quadratic curve here. In
				// HOTween, each ease type has its own curve.
				default: return -t * (t - 2);
			}
		}
	}

	/// <summary>
	/// Tweeners appended one after another; created paused until Play.
	/// </summary>
	public class Sequence : ABSTweenComponent
	{
		readonly List<Tweener> items = new List<Tweener>();
		readonly List<float> starts = new List<float>();
		readonly TweenDelegate.TweenCallback onUpdate;

		public Sequence() : this(new SequenceParms()) { }

		public Sequence(SequenceParms p)
		{
			autoKillOnComplete = p.autoKill;
			loops = p.loops;
			loopType = p.loopType;
			onUpdate = p.onUpdate;
			paused = true;
			HOTween.tweens.Add(this);
		}

		public void Append(Tweener tween)
		{
			HOTween.tweens.Remove(tween);
			starts.Add(duration);
			items.Add(tween);
			duration += tween.duration;
		}

		/// <summary>
		/// Each tweener starts from where the ones before it end.
		/// </summary>
		internal override void Startup()
		{
			if (startupDone) return;
			startupDone = true;
			foreach (Tweener t in items) { t.Startup(); t.ApplyTime(t.duration, false); }
			for (int i = items.Count - 1; i >= 0; i--) items[i].ApplyTime(0, true);
		}

		internal override void ApplyTime(float time, bool rewinding)
		{
			if (rewinding)
				for (int i = items.Count - 1; i >= 0; i--) items[i].ApplyTime(0, true);
			else
				for (int i = 0; i < items.Count && starts[i] <= time; i++)
					items[i].ApplyTime(Math.Min(time - starts[i], items[i].duration), false);
			if (onUpdate != null) onUpdate();
		}
	}
}
