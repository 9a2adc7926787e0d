/*
 * Empty subclass of I2BasePersistentStorage that adds no members of its own.
 */
namespace I2.Loc
{
    using UnityEngine;

    public class I2CustomPersistentStorage : I2BasePersistentStorage
    {
    }
}
