/*
 * Exposes one LanguageSourceData that can be both read and replaced.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILanguageSource
	{
        LanguageSourceData SourceData { get; set; }
	}
}
