/*
 * Maps download outcomes to values passed to set with functionName: the window's successName on
 * success, the fixed strings "error" and "errorfs" on the two failures, and close.functionID on
 * close.
 */
using UnityEngine;

public class DownloadWindowReceiver : WindowReceiver {

	private DownloadWindow window;
	
	public DownloadWindowReceiver()
	{
	}
	
	/// <summary>
	/// Must run before setSuccess or setClose, because both read through window.
	/// </summary>
	public void init(DownloadWindow window)
	{
		this.window = window;
	}

	public void setSuccess()
	{
		this.set(this.functionName,this.window.successName);
	}

	public void setError()
	{
		this.set(this.functionName,"error");
	}

	public void setErrorFreeSpace()
	{
		this.set(this.functionName,"errorfs");
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
