/*
 * Adds only an abstract prefab path to the inherited scene lookup.
 */
using UnityEngine;

namespace Utilites
{
    public abstract class SingletonSelfCreator<T> : Singleton<T> where T : MonoBehaviour
    {
        protected abstract string prefabPath { get; }
    }
}
