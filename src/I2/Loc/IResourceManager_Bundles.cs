/*
 * Loads a Unity object of the requested type from a bundle path.
 */
using System; 
using UnityEngine;

namespace I2.Loc
{
    public interface IResourceManager_Bundles
    {
        public UnityEngine.Object LoadFromBundle(string path, Type assetType);
    }
}
