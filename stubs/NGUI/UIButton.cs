// Stand-in for NGUI (not the real library): UIButton. A click (OnClick, sent by UICamera) runs its onClick
// delegates while the button is enabled; disabling it switches off its collider and gives its target widget
// the disabled color. It keeps its hover, pressed and disabled colors.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The object whose widget takes the button's colors.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] Color mDefaultColor;
	[SerializeField] bool mColorKept;

	/// <summary>Whether clicks go through: the component is enabled and its collider (if any) too.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			// Disabling switches off the collider, or the component when there is none; enabling
			// switches on both, as the collider may have been added after the button was disabled.
			Collider c = GetComponent<Collider>();
			if (value) enabled = true;
			if (c != null) c.enabled = value;
			else enabled = value;
			UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
			if (w == null) return;
			if (!mColorKept)
			{
				mDefaultColor = w.color;
				mColorKept = true;
			}
			w.color = value ? mDefaultColor : disabledColor;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
