/*
 * Static helpers that spread a collect, a wait for finalizers and a second collect across frames,
 * and switch the runtime GC latency mode between Batch and Interactive.
 */
using System;
using System.Collections;
using System.Runtime;
using UnityEngine;

public static class mFreeMemory
{
	public static void setMemorySpace()
	{
	}

	/// <summary>
	/// Waits two frames first; the second collect reclaims objects whose finalizers ran in between.
	/// </summary>
	public static IEnumerator freeMemorySpace()
	{
		yield return null;
		yield return null;
		GC.Collect();
		yield return null;
		GC.WaitForPendingFinalizers();
		yield return null;
		GC.Collect();
		yield return null;
	}

	public static void GCGameMode()
	{
		// Batch mode lets the collector favour throughput over short pauses; GCNormalMode restores
		// Interactive.
		GCSettings.LatencyMode = GCLatencyMode.Batch;
	}

	public static void GCNormalMode()
	{
		GCSettings.LatencyMode = GCLatencyMode.Interactive;
	}

	public static void execMiniGC()
	{
		GC.Collect();
	}

	public static void execGameMiniGC()
	{
	}

	public static IEnumerator execGC()
	{
		GC.Collect();
		yield return null;
		GC.WaitForPendingFinalizers();
		yield return null;
		GC.Collect();
	}
}
