// Stand-in for the WebViewObject web view plug-in (not the real library): there is no browser. It keeps
// the callbacks, URL, margins and visibility the game sets; pages and scripts are neither loaded nor run.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback, loaded;
	string url;
	int left, top, right, bottom;
	bool visible;
	string lastScript;

	public void Init(Action<string> cb, Action<string> ld = null)
	{
		callback = cb;
		loaded = ld;
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		visible = v;
	}

	public void EvaluateJS(string js)
	{
		lastScript = js;
	}
}
