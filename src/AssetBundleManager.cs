using UnityEngine;

/// <summary>
/// What the bundle loading operations share: the manifest, once AssetBundleLoadManifestOperation has
/// loaded it. The bundles themselves are the game's loaded ones in mResource.Asset.asset.
/// </summary>
public static class AssetBundleManager
{
		public static AssetBundleManifest AssetBundleManifestObject { get; set; }
}
