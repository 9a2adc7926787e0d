/*
 * Key names for saved values; complete holds an int count read through PlayerPrefs.
 */
using UnityEngine;

public static class Constant
{
    public const string complete = "Complete";
    public const string lastPlayedLevel = "LastPlayedLevel";
    public const string hints = "Hints";
}
