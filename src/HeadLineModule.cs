/*
 * Creates a headline GameObject with a title label. Initialize stores the number, colour, label,
 * parent and position, then setFrame lays out the object and adds the label. The overload without
 * a number uses 0.
 */
using UnityEngine;

public class HeadLineModule : mObject
{
	public UILabel title;
	public Vector3 position;
	public Transform parent;
	protected Color color;
	protected string label;
	protected int num;

	public static HeadLineModule Initialize(int num, Color color, string label, Transform transform, Vector3 position)
	{
		GameObject generated = new GameObject();
		HeadLineModule script = generated.AddComponent<HeadLineModule>();
		script.num = num;
		script.label = label;
		script.parent = transform;
		script.color = color;
		script.position = position;
		script.setFrame();
		return script;
	}
	
	public static HeadLineModule Initialize(Color color, string label, Transform transform, Vector3 position)
	{
		return Initialize(0, color, label, transform, position);
	}

	protected virtual void setFrame()
	{
		// The number is padded to two digits and joined to the label, so 3 and "News" give
		// "03_News".
		mLayout.setObject(gameObject, Setting.HeadLine.Design.clone.set(num.ToString("D2") + "_" + label).set(position).set(parent));

		title = mLayout.setLabel(Setting.HeadLine.Label.clone.set(label).set(transform));
	}

}
