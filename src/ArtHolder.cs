/*
 * Asset describing one art piece: name, description, sprites, and separate position, size and Z
 * rotation for the level and map views.
 */
using UnityEngine;

/// <summary>
///     Основная информация о артах
/// </summary>
[CreateAssetMenu(fileName = "Art")]
public class ArtHolder : ScriptableObject
{
    public string Name;

    [TextArea(10, 20)]
    public string Description;

    [Header("Level")]
    public Vector2 Position;
    public Vector2 WeightHeight;
    public float ZRotationLevel;

    [Header("Map")]
    public Vector2 PositionMap;
    public Vector2 WeightHeightMap;
    public float ZRotationMap;

    public Sprite Art;
    public Sprite NakedArt;

    /// <summary>
    /// Starts as five zero entries, and the inspector can resize it.
    /// </summary>
    public int[] LevelNumbers = new int[5];
}
