/*
 * Declares two I2.Loc enums, one for term kinds and one for spreadsheet update modes.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// The seven asset kinds a term can hold, with Text as 0.
	/// </summary>
	public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Object };
	/// <summary>
	/// Four spreadsheet update choices: None, Replace, Merge and AddNewTerms.
	/// </summary>
	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms };
}
