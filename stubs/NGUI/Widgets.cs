// Stand-in for NGUI (the UI library the game's scripts use), which no registry serves: widgets,
// panels and the UI camera, with the members the scripts use. Nothing is drawn; widgets keep their
// text and colour.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public class UISlicedSprite : UISprite { }

public class UISlider : MonoBehaviour
{
	public float sliderValue;
	public Vector2 fullSize;
}

public class UIPanel : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight;
}

/// <summary>
/// While enabled, a click on an object gives it OnPress(true), OnPress(false), then OnClick.
/// </summary>
public class UICamera : MonoBehaviour
{
	void Update()
	{
		GameObject go = Input.clicked;
		if (!go) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Tints tweenTarget's widget when hovered or pressed, back to its default colour otherwise.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	Color mColor;
	bool mInitDone;

	/// <summary>
	/// The widget's colour when first asked for.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone)
			{
				mInitDone = true;
				if (tweenTarget == null) tweenTarget = gameObject;
				UIWidget widget = tweenTarget.GetComponent<UIWidget>();
				if (widget != null) mColor = widget.color;
			}
			return mColor;
		}
		set { mInitDone = true; mColor = value; }
	}

	protected virtual void OnEnable() { if (tweenTarget) TweenColor.Begin(tweenTarget, 0.15f, defaultColor); }
	protected virtual void OnHover(bool isOver) { if (tweenTarget) TweenColor.Begin(tweenTarget, 0.15f, isOver ? hover : defaultColor); }
	protected virtual void OnPress(bool isPressed) { if (tweenTarget) TweenColor.Begin(tweenTarget, 0.15f, isPressed ? pressed : defaultColor); }
}

/// <summary>
/// Tweens the colour of the widget on its object; disables itself at the end.
/// </summary>
public class TweenColor : MonoBehaviour
{
	Color from, to;
	float duration, elapsed;

	public Color color
	{
		get { return GetComponent<UIWidget>().color; }
		set { GetComponent<UIWidget>().color = value; }
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
		tc.from = tc.color;
		tc.to = color;
		tc.duration = duration;
		tc.elapsed = 0;
		tc.enabled = true;
		return tc;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / duration);
		color = from + (to - from) * t;
		if (t >= 1) enabled = false;
	}
}

/// <summary>
/// A change of selection sends functionName to eventReceiver with the new selection.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>
/// A click toggles it; once started, a change sends functionName to eventReceiver.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked = true, mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (mStarted && eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start() { mStarted = true; }
	void OnClick() { if (enabled) isChecked = !isChecked; }
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

/// <summary>
/// The languages the game offers, as text assets named after them, and the one in use.
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;
	public TextAsset[] languages;
	public string currentLanguage;

	public static Localization instance { get { return mInstance; } }

	void OnEnable() { mInstance = this; }
}
