/*
 * Relays a VSInfomationWindow's close as back's functionID and, every frame once init has bound
 * the window, scrolls its background textures sideways.
 */
using UnityEngine;
using static Setting.Common;

public class VSInfomationWindowReceiver : WindowReceiver
{
	VSInfomationWindow window;

	public VSInfomationWindowReceiver()
	{
	}
	
	public void init(VSInfomationWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		set(functionName, window.back.functionID);
	}

	void Update()
	{
		if (window == null) { return; }
		if (window.upTex != null)
		{
			// Only the first two upTex slots move, so the array needs at least two entries. The
			// upper images shift by +UVMoveX and bottomBG by −UVMoveX, so they scroll in opposite
			// directions.
			for (int i = 0; i < 2; i++)
			{
				if (window.upTex [i] == null) continue;
				window.upTex [i].uvRect = new Rect (window.upTex [i].uvRect.x + Repeatile.UVMoveX, window.upTex [i].uvRect.y,
					window.upTex [i].uvRect.width, window.upTex [i].uvRect.height);
			}
		}
		if (window.upBG != null) window.upBG.uvRect = new Rect (window.upBG.uvRect.x + Repeatile.UVMoveX, window.upBG.uvRect.y, window.upBG.uvRect.width, window.upBG.uvRect.height);
		if (window.bottomBG != null) window.bottomBG.uvRect = new Rect (window.bottomBG.uvRect.x - Repeatile.UVMoveX, window.bottomBG.uvRect.y, window.bottomBG.uvRect.width, window.bottomBG.uvRect.height);
	}
}
