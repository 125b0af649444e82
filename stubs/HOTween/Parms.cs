// Replacement for HOTween (the tweening library the game's scripts use), which no registry serves:
// the parameters of tweens and sequences, written from the scripts' calls.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutQuad, EaseOutCubic, EaseInOutExpo, EaseInElastic, EaseInQuint, EaseInExpo }
	public enum LoopType { Restart, Yoyo }
	public enum UpdateType { Update, FixedUpdate }

	/// <summary>
	/// What a callback with parameters receives.
	/// </summary>
	public class TweenEvent
	{
		public object[] parms { get; internal set; }
	}

	public class TweenParms
	{
		internal readonly List<Tweener.Property> props = new List<Tweener.Property>();
		internal float delay, amplitude;
		internal bool paused;
		internal int loops = 1;
		internal LoopType loopType;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal UpdateType updateType;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;

		public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }

		/// <summary>
		/// A field or property of the target (float, Vector2, Vector3 or Color), or a named
		/// material colour through PlugSetColor; relative adds endVal to the start value.
		/// </summary>
		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			PlugSetColor plug = endVal as PlugSetColor;
			props.Add(new Tweener.Property { name = propName, end = plug != null ? plug.endColor : endVal, relative = isRelative, colorName = plug != null ? plug.propertyName : null });
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onCompleteWParms = function;
			onCompleteParms = funcParms;
			return this;
		}

		/// <summary>
		/// -1 loops forever.
		/// </summary>
		public TweenParms Loops(int count) { return Loops(count, LoopType.Restart); }
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms Ease(EaseType type) { return Ease(type, 0); }
		public TweenParms Ease(EaseType type, float amplitude) { ease = type; this.amplitude = amplitude; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms Pause() { paused = true; return this; }
		public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
	}

	public class SequenceParms
	{
		internal bool autoKill = true;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onUpdate;

		public SequenceParms AutoKill(bool active) { autoKill = active; return this; }
		public SequenceParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public SequenceParms OnUpdate(TweenDelegate.TweenCallback function) { onUpdate = function; return this; }
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent callbackData);
	}
}

namespace Holoville.HOTween.Plugins
{
	/// <summary>
	/// Tweens a named colour of a material (such as "_TintColor") instead of its main colour.
	/// </summary>
	public class PlugSetColor
	{
		internal readonly UnityEngine.Color endColor;
		internal string propertyName = "_Color";

		public PlugSetColor(UnityEngine.Color endValue) { endColor = endValue; }

		public PlugSetColor Property(string colorName) { propertyName = colorName; return this; }
	}
}
