/*
 * Looks up a named parameter and returns its value as a string.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string	GetParameterValue( string Param );
	}
}
