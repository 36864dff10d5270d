// Stand-in for the game's servers: the tables of src/Data as the server reads them (rows of
// column name -> text, through DataPacker.LoadSheet), and the packed files it serves.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Server
{
	/// <summary>
	/// Loads each sheet once through DataPacker and caches it by name, a failed load becoming an
	/// empty list; the cell getters give empty text, zero or false for a missing or unparsable
	/// cell.
	/// </summary>
	public static class Data
	{
		static string _dir;
		static readonly Dictionary<string, List<Dictionary<string, string>>> _sheets = new Dictionary<string, List<Dictionary<string, string>>>();
		public static Dictionary<string, byte[]> Packed;	// name -> packed bytes

		public static void Init(string dir)
		{
			_dir = dir;
			try { Packed = DataPacker.PackAll(dir); }
			catch (Exception ex)
			{
				Program.Log("no data files to serve (" + ex.Message + ")");
				Packed = new Dictionary<string, byte[]>();
			}
		}

		public static List<Dictionary<string, string>> Rows(string sheet)
		{
			List<Dictionary<string, string>> rows;
			if (!_sheets.TryGetValue(sheet, out rows))
			{
				try { rows = DataPacker.LoadSheet(_dir, sheet); }
				catch (Exception) { rows = null; }
				rows = rows ?? new List<Dictionary<string, string>>();
				_sheets[sheet] = rows;
			}
			return rows;
		}

		public static Dictionary<string, string> Row(string sheet, int key)
		{
			foreach (var r in Rows(sheet))
				if (Int(r, "Key") == key) return r;
			return null;
		}

		public static string Str(Dictionary<string, string> row, string col)
		{
			string v;
			return row != null && row.TryGetValue(col, out v) && v != null ? v.Trim() : string.Empty;
		}
		public static long Long(Dictionary<string, string> row, string col)
		{
			long v;
			return long.TryParse(Str(row, col), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
		public static int Int(Dictionary<string, string> row, string col) { return (int)Long(row, col); }
		public static bool Bool(Dictionary<string, string> row, string col)
		{
			string s = Str(row, col).ToLowerInvariant();
			return s == "true" || s == "1";
		}

		// OtherDataOne row by its Type name (fcE_OTHER_DATA_ONE_TYPE) or number
		public static Dictionary<string, string> Other(string type, int type_no)
		{
			foreach (var r in Rows("OtherDataOne"))
			{
				string t = Str(r, "Type");
				if (t == type || t == type_no.ToString() || (t.Length == 0 && Int(r, "Key") == type_no)) return r;
			}
			return null;
		}
		public static int OtherInt(string type, int type_no, int fallback)
		{
			var r = Other(type, type_no);
			return r != null ? Int(r, "Int1") : fallback;
		}
	}
}
