using UnityEngine;

// Loaded assetBundle contains the references count which can be used to unload dependent assetBundles automatically.
public class LoadedAssetBundle
{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle (AssetBundle assetBundle)
		{
				m_AssetBundle = assetBundle;
				// A new entry starts with one reference, held by the load that created it.
				m_ReferencedCount = 1;
		}
}
