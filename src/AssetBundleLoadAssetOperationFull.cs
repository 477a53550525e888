using UnityEngine;

/// <summary>
/// Loads one asset of a bundle. Update waits until the bundle is among the game's loaded bundles
/// (mResource.Asset.asset, by bundle name) and then starts the asset request on it; the operation
/// is done when that request is.
/// </summary>
public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected System.Type m_Type;
		protected AssetBundleRequest m_Request = null;

		public AssetBundleLoadAssetOperationFull (string bundleName, string assetName, System.Type type)
		{
				m_AssetBundleName = bundleName;
				m_AssetName = assetName;
				m_Type = type;
		}

		/// <summary>
		/// Null until the request has finished, or when the asset is not a T.
		/// </summary>
		public override T GetAsset<T> ()
		{
				if (m_Request != null && m_Request.isDone)
						return m_Request.asset as T;
				return null;
		}

		/// <summary>
		/// Returns true while it still waits for the bundle.
		/// </summary>
		public override bool Update ()
		{
				if (m_Request != null)
						return false;

				AssetBundle bundle;
				if (mResource.Asset.asset.TryGetValue (m_AssetBundleName, out bundle) && bundle != null) {
						m_Request = bundle.LoadAssetAsync (m_AssetName, m_Type);
						return false;
				}
				return true;
		}

		public override bool IsDone ()
		{
				return m_Request != null && m_Request.isDone;
		}
}
