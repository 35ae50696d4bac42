// CustomObjectConverter: checks that a text typed in a grid is a valid value of a type (bool, enum,
// integer); throws an ApplicationException whose message is a language key (STR_ERR_BOOL/ENUM/INT).
using System;

namespace CyreZo
{
	/// <summary>Checks that a text is a valid value of a type (bool, enum, integer); throws with a language key.</summary>
	public class CustomObjectConverter
	{
		private CustomObjectConverter()
		{
		}

		public static bool isValidValue(string strValue, Type typ)
		{
			if (typ == null || typ == typeof(string))
				return true;
			strValue = strValue == null ? "" : strValue.Trim();
			if (typ == typeof(bool))
			{
				bool blnValue;
				if (!bool.TryParse(strValue, out blnValue))
					throw new ApplicationException("STR_ERR_BOOL");
				return true;
			}
			if (typ.IsEnum)
			{
				foreach (string strName in Enum.GetNames(typ))
					if (string.Compare(strName, strValue, true) == 0)
						return true;
				throw new ApplicationException("STR_ERR_ENUM");
			}
			if (typ == typeof(int) || typ == typeof(short) || typ == typeof(long) || typ == typeof(byte) || typ == typeof(ushort) || typ == typeof(uint))
			{
				try
				{
					Convert.ChangeType(strValue, typ);
				}
				catch (Exception)
				{
					throw new ApplicationException("STR_ERR_INT");
				}
				return true;
			}
			try
			{
				Convert.ChangeType(strValue, typ);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
