using System;

namespace IANETExport
{
	/// <summary>
	/// Utility class for recognizing VELDEVO identifiers: an underscore followed by
	/// twelve hexadecimal digits.
	/// </summary>
	sealed class VELDEVOIdentifier
	{
		VELDEVOIdentifier()
		{
		}

		internal static bool IsValid(String Identifier)
		{
			// Throws on null. Only uppercase hex digits pass, so "_00000000000A" is valid but
			// "_00000000000a" is not.
			return Identifier.Length == 13 && Identifier[0] == '_' && HasOnlyValidChars(Identifier.Substring(1));
		}

		private static bool HasOnlyValidChars(String Identifier)
		{
			String validChars = "1234567890ABCDEF";
			foreach(char c in Identifier)
			{
				if(validChars.IndexOf(c) == -1)
					return false;
			}
			return true;
		}
	}
}
