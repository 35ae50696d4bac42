// ObjectComparer: orders objects by a list of their properties (read by reflection), e.g. WLAN networks
// by SignalStrength; descending[i] (true) reverses the order of the i-th property, missing entries are
// ascending. CompareArray tells whether two arrays hold equal objects on those properties.
// ProfilePriorityComparer: the same for profiles (sorted on "Priority").
using System;
using System.Collections;
using System.Reflection;

namespace CyreZo
{
	public class ObjectComparer : IComparer
	{
		private string[] m_properties;
		private bool[] m_descending;

		public ObjectComparer(string[] properties, bool[] descending)
		{
			m_properties = properties == null ? new string[0] : properties;
			m_descending = descending == null ? new bool[0] : descending;
		}

		public int Compare(object x, object y)
		{
			if (x == null && y == null)
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;
			for (int i = 0; i < m_properties.Length; i++)
			{
				int result = CompareValues(ValueOf(x, m_properties[i]), ValueOf(y, m_properties[i]));
				if (result != 0)
					return (i < m_descending.Length && m_descending[i]) ? -result : result;
			}
			return 0;
		}

		// True when both arrays have the same length and their objects are equal pair by pair.
		public bool CompareArray(Array first, Array second)
		{
			if (first == null || second == null)
				return first == second;
			if (first.Length != second.Length)
				return false;
			for (int i = 0; i < first.Length; i++)
			{
				if (Compare(first.GetValue(i), second.GetValue(i)) != 0)
					return false;
			}
			return true;
		}

		protected static object ValueOf(object obj, string member)
		{
			Type type = obj.GetType();
			PropertyInfo prop = type.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (prop != null && prop.GetIndexParameters().Length == 0)
				return prop.GetValue(obj, null);
			FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field != null)
				return field.GetValue(obj);
			return null;
		}

		protected static int CompareValues(object a, object b)
		{
			if (a == null && b == null)
				return 0;
			if (a == null)
				return -1;
			if (b == null)
				return 1;
			if (a is IComparable && a.GetType() == b.GetType())
				return ((IComparable)a).CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal);
		}
	}

	public class ProfilePriorityComparer : ObjectComparer
	{
		public ProfilePriorityComparer(string[] properties, bool[] descending) : base(properties, descending)
		{
		}
	}
}
