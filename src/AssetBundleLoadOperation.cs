/*
 * Lets a Unity coroutine wait on an asset bundle load by yielding one of these operations:
 * MoveNext reports progress through IsDone, and Current is always null. Update returns true while
 * loading continues. The simulation variants finish at once; one returns a pre-supplied object
 * from GetAsset. The manifest operation runs the inherited Update and, once its request has
 * finished, stores the loaded AssetBundleManifest on AssetBundleManager.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class AssetBundleLoadOperation : IEnumerator
{
		public object Current {
				get {
						return null;
				}
		}

		/// <summary>
		/// Returns true until IsDone, so a coroutine that yields this operation resumes each frame
		/// until it finishes.
		/// </summary>
		public bool MoveNext ()
		{
				return !IsDone ();
		}

		public void Reset ()
		{
		}

		abstract public bool Update ();
		abstract public bool IsDone ();
}

// Returns true if it is still loading.

public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{
		public AssetBundleLoadLevelSimulationOperation ()
		{
		}

		public override bool Update ()
		{
				return false;
		}

		public override bool IsDone ()
		{
				return true;
		}
}

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
		public abstract T GetAsset<T> () where T : UnityEngine.Object;
}

public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
		UnityEngine.Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation (UnityEngine.Object simulatedObject)
		{
				m_SimulatedObject = simulatedObject;
		}

		public override T GetAsset<T> ()
		{
				return m_SimulatedObject as T;
		}

		public override bool Update ()
		{
				return false;
		}

		public override bool IsDone ()
		{
				return true;
		}
}

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
		public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type)
		{
		}

		public override bool Update ()
		{
				base.Update ();

				// Once the inherited request exists and has finished, the manifest is published
				// and false ends the loading; until then, true keeps it running.
				if (m_Request != null && m_Request.isDone) {
						AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest> ();
						return false;
				}

				return true;
		}
}
