// BinaryDataTable: the Wi-Fi hotspot database (WLANLocator/ZM.WDB) loaded into a DataTable that the
// search screens filter with DataViews. File layout (BinaryWriter, UTF-8 strings):
//   "ZMWDB", int version (1), int column count, column names, int row count, then each row's values.
// getDistinctValues (run asynchronously through WiFiAsyncProcDelegate) gathers the distinct values of a column.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;

namespace CyreZo
{
	/// <summary>Distinct values of the hotspot database, value -> value of the related column.</summary>
	public class WiFiUniqueValuesType
	{
		public Hashtable Cities;
		public Hashtable Locations;
		public Hashtable Countries;
		public Hashtable States;
		public Hashtable Providers;
		public Hashtable LocTypes;
	}

	public delegate Hashtable WiFiAsyncProcDelegate(BinaryDataTable objTable, string strAttribute, string strFilterAttrib, string strModifier,
		out string strAttributeOut, out string strFilterAttribOut, out string strModifierOut);

	public class BinaryDataTable : DataTable
	{
		private const string MAGIC = "ZMWDB";
		private const int VERSION = 1;

		/// <summary>Columns of a hotspot record.</summary>
		public static readonly string[] COLUMNS = new string[] {
			"strLocation", "LocType", "strProvider", "strAddress1", "strAddress2", "strCity", "strState",
			"strPostalCode", "strCountry", "strCountryName", "strEmail", "strPhone", "strCoverage" };

		private static int m_intMaxCallers;
		private static int m_intCurrentCallers;

		public BinaryDataTable() : base("ZMWDB")
		{
			foreach (string strColumn in COLUMNS)
				Columns.Add(strColumn, typeof(string));
		}

		/// <summary>Number of getDistinctValues calls expected in the current batch; setting it starts a new batch.</summary>
		public static int MaxCallers
		{
			get { return m_intMaxCallers; }
			set
			{
				m_intMaxCallers = value;
				Interlocked.Exchange(ref m_intCurrentCallers, 0);
			}
		}

		/// <summary>Number of getDistinctValues calls finished in the current batch.</summary>
		public static int CurrentCallers
		{
			get { return m_intCurrentCallers; }
		}

		/// <summary>Reads a database file; with blnReadOnly the rows cannot be changed.</summary>
		public static BinaryDataTable Load(string strPath, bool blnReadOnly)
		{
			BinaryDataTable objTable = new BinaryDataTable();
			using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (BinaryReader reader = new BinaryReader(fs, Encoding.UTF8))
			{
				if (reader.ReadString() != MAGIC || reader.ReadInt32() != VERSION)
					throw new InvalidDataException("Not a hotspot database: " + strPath);
				int intColumns = reader.ReadInt32();
				string[] arrColumns = new string[intColumns];
				for (int i = 0; i < intColumns; i++)
				{
					arrColumns[i] = reader.ReadString();
					if (!objTable.Columns.Contains(arrColumns[i]))
						objTable.Columns.Add(arrColumns[i], typeof(string));
				}
				int intRows = reader.ReadInt32();
				objTable.BeginLoadData();
				for (int r = 0; r < intRows; r++)
				{
					DataRow row = objTable.NewRow();
					for (int c = 0; c < intColumns; c++)
						row[arrColumns[c]] = reader.ReadString();
					foreach (DataColumn col in objTable.Columns)
						if (row.IsNull(col))
							row[col] = "";
					objTable.Rows.Add(row);
				}
				objTable.EndLoadData();
			}
			objTable.AcceptChanges();
			if (blnReadOnly)
				foreach (DataColumn col in objTable.Columns)
					col.ReadOnly = true;
			return objTable;
		}

		/// <summary>Writes the table in the database layout.</summary>
		public void Save(string strPath)
		{
			using (FileStream fs = new FileStream(strPath, FileMode.Create, FileAccess.Write, FileShare.None))
			using (BinaryWriter writer = new BinaryWriter(fs, Encoding.UTF8))
			{
				writer.Write(MAGIC);
				writer.Write(VERSION);
				writer.Write(Columns.Count);
				foreach (DataColumn col in Columns)
					writer.Write(col.ColumnName);
				writer.Write(Rows.Count);
				foreach (DataRow row in Rows)
					foreach (DataColumn col in Columns)
						writer.Write(row.IsNull(col) ? "" : row[col].ToString());
			}
		}

		/// <summary>
		/// Distinct non-empty values of strAttribute (in the rows matching the row filter strModifier, if any),
		/// each mapped to the strFilterAttrib value of its first row. The names are handed back for the callback.
		/// </summary>
		public static Hashtable getDistinctValues(BinaryDataTable objTable, string strAttribute, string strFilterAttrib, string strModifier,
			out string strAttributeOut, out string strFilterAttribOut, out string strModifierOut)
		{
			strAttributeOut = strAttribute;
			strFilterAttribOut = strFilterAttrib;
			strModifierOut = strModifier;
			Hashtable htValues = new Hashtable();
			try
			{
				if (objTable != null && objTable.Columns.Contains(strAttribute))
				{
					lock (objTable)
					{
						DataRow[] arrRows = strModifier != null && strModifier.Trim().Length > 0
							? objTable.Select(strModifier) : objTable.Select();
						bool blnHasFilter = strFilterAttrib != null && objTable.Columns.Contains(strFilterAttrib);
						foreach (DataRow row in arrRows)
						{
							string strValue = row[strAttribute].ToString();
							if (strValue.Length == 0 || htValues.ContainsKey(strValue))
								continue;
							htValues.Add(strValue, blnHasFilter ? row[strFilterAttrib].ToString() : strValue);
						}
					}
				}
			}
			finally
			{
				Interlocked.Increment(ref m_intCurrentCallers);
			}
			return htValues;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				lock (this)
					Rows.Clear();
			base.Dispose(disposing);
		}
	}
}
