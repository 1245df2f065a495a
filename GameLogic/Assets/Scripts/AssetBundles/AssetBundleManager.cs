/*
 * Loads an asset from Unity Resources by a path made of the enum name, bundle name and asset name,
 * for example "Logo/menu/title".
 */
using UnityEngine;

namespace Assets.Scripts.AssetBundles
{
    public class AssetBundleManager
    {
        public enum AssetType
        {
            LocalizationFlag,
            Logo
        }

        public T Load<T>(AssetType assetType, string bundleName, string assetName) where T : Object, new()
        {
            return Resources.Load<T>(string.Format("{0}/{1}/{2}", assetType, bundleName, assetName));
        }
    }
}
