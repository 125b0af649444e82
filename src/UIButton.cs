using UnityEngine;

/// <summary>
/// Very simple optional script that lets you apply a "disabled" rule to the button, as well as filter by a custom condition.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/// <summary>
	/// What color will be applied to the button when it gets disabled.
	/// </summary>

	public Color disabledColor = Color.grey;

	/// <summary>
	/// Whether the button will appear disabled if the collider is disabled.
	/// </summary>

	protected override void OnEnable ()
	{
		// A disabled button shows disabledColor at once, without the base enable handling.
		if (isEnabled)
		{
			base.OnEnable();
		}
		else
		{
			UpdateColor(false, true);
		}
	}

	/// <summary>
	/// Bypass the default handler if the button is disabled.
	/// </summary>

	protected override void OnHover (bool isOver)
	{
		if (isEnabled)
		{
			// Change the hover color
			base.OnHover(isOver);
		}
	}

	/// <summary>
	/// Bypass the default handler if the button is disabled.
	/// </summary>

	protected override void OnPress (bool isPressed)
	{
		if (isEnabled)
		{
			// Change the pressed color
			base.OnPress(isPressed);
		}
	}

	/// <summary>
	/// Whether the button should be enabled.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			// The enabled state lives on the collider, so a missing collider reads as disabled.
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			// Without a collider the setter does nothing.
			if (!col) return;

			// Only a real change recolors the button, so repeated sets start no new tweens.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the color of the widget based on whether it's currently enabled or not.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = shouldBeEnabled ? defaultColor : disabledColor;

			// Begin starts a 0.15 s tween; with immediate the color jumps to the end value and the
			// tween is switched off.
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
