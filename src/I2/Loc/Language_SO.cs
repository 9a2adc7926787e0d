/*
 * Enums for spreadsheet update modes, language data flags, translation flags and plural
 * categories.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}

	/// <summary>
	/// The values are powers of two, so flags combine with bitwise OR; zero means no flag is set.
	/// </summary>
	[Flags]
	public enum eLanguageDataFlags
	{
		DISABLED	= 1,
		KEEP_LOADED	= 2,
		NOT_LOADED	= 4,
	}

    public enum TranslationFlag : byte
    {
        Normal = 1,
        AutoTranslated = 2,
    }

    public enum ePluralType
    {
        Zero,
        One,
        Two,
        Few,
        Many,
        Plural,
    }
}
