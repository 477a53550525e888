/*
 * Runs IEnumerator tasks by calling MoveNext on them directly from several loops. Awake builds the
 * task lists and starts four background threads, the property setters queue tasks, and Update,
 * FixedUpdate and the thread loop TaskRunner each advance their own lists once per pass. Lists
 * without an N in their name are emptied by clearTasks; the N lists survive it. The setters and
 * the two update callbacks are marked Synchronized, which locks this instance, and the threads
 * take the same lock with lock (this) around removals. LateUpdate resets avoidDupFlag to 0 each
 * frame; while avoidDupulicatorMode is on, a flag above the thresholds cuts the frame loops short
 * and makes isAnimeEnable report false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

/// <summary>
/// m task manager.
/// </summary>
public class mTaskManager : MonoBehaviour
{
	/// <summary>
	/// When true, Update and FixedUpdate return early once avoidDupFlag exceeds avoidDupThreshold,
	/// and isAnimeEnable turns false once it exceeds avoidDupAnimeThreshold.
	/// </summary>
	public static bool avoidDupulicatorMode = false;
	/// <summary>
	/// Set back to 0 in every LateUpdate and compared against the two thresholds below.
	/// </summary>
	public static int avoidDupFlag = 0;
	
	public static int CountSkip = 3;
	/// <summary>
	/// Number of full passes over each list per Update, FixedUpdate or thread cycle; with 2, a task
	/// that keeps yielding null is stepped twice per frame.
	/// </summary>
	public static int TaskLoopCount = 1;
	public static int avoidDupThreshold = 8;
	public static int avoidDupAnimeThreshold = 3;
	
	public static int bufferSize = 30;
	private bool Destroid = false;
	
	private void Awake()
	{
		// Five sub-task slots but only four threads, so slot 4 is never filled, stays null, and
		// clearLoadTask stops at it.
		TaskCount = 5;
		ThreadCount = TaskCount - 1;
		threads = new Thread[ThreadCount];
		
		mainSeq = 0;
		mainTasks = new BetterList <IEnumerator> ();
		
		mainNSeq = 0;
		mainNTasks = new BetterList <IEnumerator> ();
		
		fixedSeq = 0;
		fixedTasks = new BetterList <IEnumerator> ();
		
		fixedNSeq = 0;
		fixedNTasks = new BetterList <IEnumerator> ();
		
		subSeq = new int[TaskCount];
		subTasks =  new BetterList <IEnumerator>[TaskCount];
		
		subNSeq = 0;
		subNTasks = new BetterList <IEnumerator> ();
		
		for (int i = 0; i < ThreadCount; i++) {
			subTasks [i] = new BetterList <IEnumerator> ();
			subSeq [i] = 0;
			
			// Each thread gets its index as the argument and steps only subTasks at that index.
			threads [i] = new Thread (new ParameterizedThreadStart (TaskRunner));
			threads [i].Start (i);
		}
	}
	
	public IEnumerator coroutine {
		set {
			// Handed straight to Unity's StartCoroutine, so it runs on Unity's scheduler rather
			// than on these lists, and clearTasks does not stop it.
			StartCoroutine (value);
		}
	}
	
	/// <summary>
	/// Queued for FixedUpdate; fixedTask and calc share this list, so clearFixedTask and
	/// clearCalcTask empty the same tasks.
	/// </summary>
	public IEnumerator fixedTask {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			fixedTasks.Add (value);
		}
	}
	
	public void clearFixedTask ()
	{
		if (fixedTasks == null || fixedTasks.size <= 0)
			return;
		fixedTasks.Clear ();
	}
	
	/// <summary>
	/// Kept in fixedNTasks, which no clear method touches; such a task leaves only by being null,
	/// finishing or yielding a non-null value.
	/// </summary>
	public IEnumerator nonClearFixedTask {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			fixedNTasks.Add (value);
		}
	}
	
	/// <summary>
	/// frameTask, gameTask and main all add to mainTasks, stepped in Update, and each of
	/// clearFrameTask, clearGameTask and clearMainTask empties that whole list.
	/// </summary>
	public IEnumerator frameTask {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			mainTasks.Add (value);
		}
	}
	
	public void clearFrameTask ()
	{
		if (mainTasks == null || mainTasks.size <= 0)
			return;
		mainTasks.Clear ();
	}
	
	public IEnumerator gameTask {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			mainTasks.Add (value);
		}
	}
	
	public void clearGameTask ()
	{
		if (mainTasks == null || mainTasks.size <= 0)
			return;
		mainTasks.Clear ();
	}
	
	public IEnumerator main {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			mainTasks.Add (value);
		}
	}
	
	/// <summary>
	/// Stepped in Update after mainTasks and left alone by clearTasks.
	/// </summary>
	public IEnumerator nonClearMain {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			mainNTasks.Add (value);
		}
	}
	
	public void clearMainTask ()
	{
		if (mainTasks == null || mainTasks.size <= 0)
			return;
		mainTasks.Clear ();
	}
	
	public IEnumerator calc {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			fixedTasks.Add (value);
		}
	}
	
	public void clearCalcTask ()
	{
		if (fixedTasks == null || fixedTasks.size <= 0)
			return;
		fixedTasks.Clear ();
	}
	
	/// <summary>
	/// Spreads load tasks over the thread lists through pointer; the Synchronized lock is the same
	/// object TaskRunner locks, so this add and a runner's removal do not overlap.
	/// </summary>
	public IEnumerator load {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			subTasks [pointer].Add (value);
		}
	}

	/// <summary>
	/// Only thread 0 steps subNTasks, after its own list in each cycle.
	/// </summary>
	public IEnumerator nonClearLoad {
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			subNTasks.Add (value);
		}
	}
	
	public void clearLoadTask ()
	{
		if (subTasks == null || subTasks.Length <= 0)
			return;
		for (int i = 0; i < subTasks.Length; i++) {
			// Only the first ThreadCount slots hold lists, so the first null slot ends the loop.
			if (subTasks [i] == null)
				break;
			if (subTasks [i].size <= 0)
				continue;
			subTasks [i].Clear ();
		}
	}
	
	/// <summary>
	/// Empties mainTasks, fixedTasks and every thread list, but leaves mainNTasks, fixedNTasks and
	/// subNTasks running.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void clearTasks ()
	{
		clearMainTask ();
		clearFixedTask ();
		clearLoadTask ();
	}
	
	private int _pointer = 0;
	/// <summary>
	/// Round-robin slot index, advanced on each read. With ThreadCount 4, successive reads give 0,
	/// 1, 2, 3, then 0 from the reset branch, then 0 again from the post-increment, then 1, 2, 3.
	/// </summary>
	private int pointer {
		get {
			// With a single thread, every load goes to slot 0.
			if (ThreadCount <= 1)
				return 0;
			if (_pointer >= ThreadCount)
				return _pointer = 0;
			return _pointer++;
		}
	}
	
	int ThreadCount;
	int TaskCount;
	Thread[] threads;
	
	int mainSeq = 0;
	BetterList <IEnumerator> mainTasks = new BetterList <IEnumerator> ();
	
	int fixedSeq = 0;
	BetterList <IEnumerator> fixedTasks = new BetterList <IEnumerator> ();
	
	int[] subSeq;
	BetterList <IEnumerator>[] subTasks;
	
	int mainNSeq = 0;
	BetterList <IEnumerator> mainNTasks = new BetterList <IEnumerator> ();
	
	int fixedNSeq = 0;
	BetterList <IEnumerator> fixedNTasks = new BetterList <IEnumerator> ();
	
	int subNSeq = 0;
	BetterList <IEnumerator> subNTasks = new BetterList <IEnumerator> ();
	
	// The loaders hand tasks over (main, load ...) from the runner threads, so each change of a list holds the object.
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void Update()
	{
		for (int loopcount=0; loopcount < TaskLoopCount; loopcount++) {
			// Walks from the last index down so that RemoveAt only shifts entries already visited
			// in this pass.
			mainSeq = mainTasks.size - 1;
			while (mainSeq >= 0) {
				// A task leaves the list when it is null, has finished, or yields any non-null
				// value; only yield return null keeps it for the next pass.
				if (mainTasks [mainSeq] == null) {
					mainTasks.RemoveAt (mainSeq);
				} else if (!mainTasks [mainSeq].MoveNext ()) {
					mainTasks.RemoveAt (mainSeq);
				} else if (mainTasks [mainSeq].Current != null) {
					mainTasks.RemoveAt (mainSeq);
				} else {
					// This return skips the remaining tasks, the later passes and the whole
					// mainNTasks loop for this frame.
					if(avoidDupulicatorMode && avoidDupFlag > avoidDupThreshold){
						return;
					}
				}
				mainSeq -= 1;
			}
		}
		
		for (int loopcount=0; loopcount < TaskLoopCount; loopcount++) {
			mainNSeq = mainNTasks.size - 1;
			while (mainNSeq >= 0) {
				if (mainNTasks [mainNSeq] == null) {
					mainNTasks.RemoveAt (mainNSeq);
				} else if (!mainNTasks [mainNSeq].MoveNext ()) {
					mainNTasks.RemoveAt (mainNSeq);
				} else if (mainNTasks [mainNSeq].Current != null) {
					mainNTasks.RemoveAt (mainNSeq);
				} else {
					if(avoidDupulicatorMode && avoidDupFlag > avoidDupThreshold){
						return;
					}
				}
				mainNSeq -= 1;
			}
		}
	}
	
	/// <summary>
	/// Same stepping rules as Update, run once per physics step, for fixedTasks and then
	/// fixedNTasks.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void FixedUpdate()
	{
		for (int loopcount=0; loopcount < TaskLoopCount; loopcount++) {
			fixedSeq = fixedTasks.size - 1;
			while (fixedSeq >= 0) {
				if (fixedTasks [fixedSeq] == null) {
					fixedTasks.RemoveAt (fixedSeq);
				} else if (!fixedTasks [fixedSeq].MoveNext ()) {
					fixedTasks.RemoveAt (fixedSeq);
				} else if (fixedTasks [fixedSeq].Current != null) {
					fixedTasks.RemoveAt (fixedSeq);
				} else {
									if(avoidDupulicatorMode && avoidDupFlag > avoidDupThreshold){
						return;
					}
				}
				fixedSeq -= 1;
			}
		}
		
		for (int loopcount=0; loopcount < TaskLoopCount; loopcount++) {
			fixedNSeq = fixedNTasks.size - 1;
			while (fixedNSeq >= 0) {
				if (fixedNTasks [fixedNSeq] == null) {
					fixedNTasks.RemoveAt (fixedNSeq);
				} else if (!fixedNTasks [fixedNSeq].MoveNext ()) {
					fixedNTasks.RemoveAt (fixedNSeq);
				} else if (fixedNTasks [fixedNSeq].Current != null) {
					fixedNTasks.RemoveAt (fixedNSeq);
				} else {
					if(avoidDupulicatorMode && avoidDupFlag > avoidDupThreshold){
						return;
					}
				}
				fixedNSeq -= 1;
			}
		}
	}
	
	void LateUpdate(){
		// Runs after Update each frame, so the early-return checks in the next FixedUpdate and
		// Update start from 0 unless something raises the flag again.
		avoidDupFlag = 0;		
	}
	
	static public bool isAnimeEnable(){
		// Example with the defaults: mode on and avoidDupFlag 4 exceeds 3, so animation is
		// reported off; at 3 it is still on.
		if(avoidDupulicatorMode && avoidDupFlag > avoidDupAnimeThreshold){
			return false;			
		}
		return true;
	}
	
	private void TaskRunner (object tmp)
	{
		try {
			int num = 0;
			int id = (int)tmp;
			// Runs until OnDestroy or OnApplicationQuit sets Destroid; each cycle steps this
			// thread's list, thread 0 also steps subNTasks, then the thread sleeps.
			while (!Destroid) {
				num = 0;
	
				while (num < TaskLoopCount) {
					subSeq [id] = subTasks [id].size - 1;
					while (subSeq [id] >= 0) {
						// clearTasks (a page change) may empty the list while a task steps and the next page's
						// loads take its place, so the task that ended is removed by itself, not by its index.
						IEnumerator task = subTasks [id] [subSeq [id]];
						if (task == null) {
							lock (this) subTasks [id].Remove (task);
						} else if (!task.MoveNext ()) {
							lock (this) subTasks [id].Remove (task);
						} else if (task.Current != null) {
							lock (this) subTasks [id].Remove (task);
						} else {
						}
						subSeq [id] -= 1;
					}
					num++;
				}
				
				if (id == 0) {
					num = 0;
					while (num < TaskLoopCount) {
						// subNSeq is one shared field, which works because only the thread with id
						// 0 reaches this loop.
						subNSeq = subNTasks.size - 1;
						while (subNSeq >= 0) {
							if (subNTasks [subNSeq] == null) {
								lock (this) subNTasks.RemoveAt (subNSeq);
							} else if (!subNTasks [subNSeq].MoveNext ()) {
								lock (this) subNTasks.RemoveAt (subNSeq);
							} else if (subNTasks [subNSeq].Current != null) {
								lock (this) subNTasks.RemoveAt (subNSeq);
							} else {
							}
							subNSeq -= 1;
						}
						num++;
					}
				}
				
				// The sleep paces the threads: a load task that yields null advances at most
				// TaskLoopCount times per cycle, and there are at most ten cycles a second.
				Thread.Sleep (100);
			}
		} catch (Exception e) {
			//バックグラウンドで処理を行う実装をしているため
			// Another thread might Abort Me. Because of Destroid not set Ture.Might be latest OS specification.So Retry Me!		
			Debug.Log ("Abort" + e.Message + e.Source + e.StackTrace);
			// Logs, then re-enters the loop on the same thread with the same id; each restart
			// nests one more call.
			TaskRunner (tmp);
		} finally {
			Debug.Log ("Abort2");
		}
	}
	
	private void OnDestroy ()
	{
		// Destroid is set before Abort so that a runner restarted from its catch block finds it
		// set and leaves its loop.
		Destroid = true;
		for (int i = 0; i < ThreadCount; i++) {
			threads [i].Abort ();
		}
	}
	
	private void OnApplicationQuit ()
	{
		Destroid = true;
		for (int i = 0; i < ThreadCount; i++) {
			threads [i].Abort ();
		}
	}
	
	/// <summary>
	/// A caller-driven list: update steps each task once from the last index down and removes null
	/// or finished tasks; unlike the manager's lists it keeps tasks that yield non-null values, and
	/// it takes no lock.
	/// </summary>
	public class MiniTastManager
	{
		int Seq = 0;
		BetterList <IEnumerator> Tasks;
	
		public MiniTastManager (int Capacity)
		{
			Seq = 0;
			Tasks = new BetterList <IEnumerator> ();
		}
	
		public IEnumerator task {
			set {
				Tasks.Add (value);
			}
		}
	
		public void update ()
		{
			Seq = Tasks.size - 1;
			while (Seq >= 0) {
				if (Tasks [Seq] == null) {
					Tasks.RemoveAt (Seq);
				} else if (!Tasks [Seq].MoveNext ()) {
					Tasks.RemoveAt (Seq);
				} else {
				}
				Seq -= 1;
			}
		}
	}
}
