// Stand-in for the game's data build: packs the readable tables of src/Data into the binary files the
// client reads (fcDataLoader for GameData_Client, fcGameText for GameText_<LANG> / GameStartText_<LANG>),
// compresses them to the ".compress" form the data patch downloads, and reads sheets back for the server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SharpCompress.Compressors.LZMA;

namespace Server
{
	public static class DataPacker
	{
		// fcE_DATAINFO_TYPE order
		static readonly string[] SHEETS = { "OtherDataOne", "Card", "HandRank", "Skill", "Item", "OtherDataList", "Mission", "Level", "Quest", "RandomGroup", "Country", "ShopGroup", "Shop", "Ranking" };
		// type names as in the sheets' second row -> fcE_DATA_TYPE codes (none = 0 is left out, as the loader does)
		static readonly Dictionary<string, int> TYPES = new Dictionary<string, int> { { "int", 1 }, { "string", 2 }, { "float", 3 }, { "bool", 4 }, { "stringTrans", 5 }, { "long", 6 } };

		// Data version: the one number in <dataDir>/Version.txt
		public static int ReadVersion(string dataDir)
		{
			return int.Parse(File.ReadAllText(Path.Combine(dataDir, "Version.txt")).Trim(), CultureInfo.InvariantCulture);
		}

		// name (without extension) -> bytes as the client reads them, each ending in the int32 version
		public static Dictionary<string, byte[]> PackAll(string dataDir)
		{
			int version = ReadVersion(dataDir);
			var packed = new Dictionary<string, byte[]>();
			packed["GameData_Client"] = PackGameData(dataDir, version);
			foreach (string prefix in new[] { "GameText_", "GameStartText_" })
			{
				foreach (string file in Directory.GetFiles(dataDir, prefix + "*.txt"))
					packed[Path.GetFileNameWithoutExtension(file)] = PackText(file, version);
			}
			return packed;
		}

		public static int GetVersion(byte[] packed)
		{
			return BitConverter.ToInt32(packed, packed.Length - 4);
		}

		// 7-Zip "LZMA alone": 5 bytes of properties, int64 uncompressed size, LZMA stream
		public static byte[] Compress(byte[] raw)
		{
			var stream = new MemoryStream();
			byte[] properties;
			using (var lzma = new LzmaStream(new LzmaEncoderProperties(false, 1 << 20), false, stream))
			{
				lzma.Write(raw, 0, raw.Length);
				properties = lzma.Properties;
			}
			byte[] body = stream.ToArray();
			var output = new MemoryStream();
			output.Write(properties, 0, 5);
			output.Write(BitConverter.GetBytes((long)raw.Length), 0, 8);
			output.Write(body, 0, body.Length);
			return output.ToArray();
		}

		// Rows of GameData_Client/<sheet>.txt as column name -> text
		public static List<Dictionary<string, string>> LoadSheet(string dataDir, string sheet)
		{
			string[] names, types;
			List<string[]> rows = ReadSheet(Path.Combine(dataDir, "GameData_Client", sheet + ".txt"), out names, out types);
			var list = new List<Dictionary<string, string>>();
			foreach (string[] row in rows)
			{
				var dic = new Dictionary<string, string>();
				for (int i = 0; i < names.Length; i++)
					dic[names[i]] = i < row.Length ? row[i] : string.Empty;
				list.Add(dic);
			}
			return list;
		}

		// Resources/GameData/GameStartText_<LANG>.bytes, read by fcGameText.LoadStartTextTable before any download
		public static void WriteResources(string dataDir, string resourcesDir)
		{
			string dir = Path.Combine(resourcesDir, "GameData");
			Directory.CreateDirectory(dir);
			int version = ReadVersion(dataDir);
			foreach (string file in Directory.GetFiles(dataDir, "GameStartText_*.txt"))
				File.WriteAllBytes(Path.Combine(dir, Path.GetFileNameWithoutExtension(file) + ".bytes"), PackText(file, version));
		}

		// fcDataLoader.LoadBinary layout
		static byte[] PackGameData(string dataDir, int version)
		{
			var files = new List<string>();
			foreach (string sheet in SHEETS)
				files.Add(Path.Combine(dataDir, "GameData_Client", sheet + ".txt"));
			var others = new List<string>(Directory.GetFiles(Path.Combine(dataDir, "GameData_Client"), "*.txt"));
			others.Sort(StringComparer.Ordinal);
			foreach (string file in others)
				if (Array.IndexOf(SHEETS, Path.GetFileNameWithoutExtension(file)) < 0) files.Add(file);

			var ms = new MemoryStream();
			var bw = new BinaryWriter(ms);
			bw.Write(version);
			bw.Write(files.Count);
			foreach (string file in files)
			{
				string[] names, types;
				List<string[]> rows = ReadSheet(file, out names, out types);
				int key_col = Array.IndexOf(names, "Key");
				if (key_col < 0) throw new InvalidDataException(file + ": no Key column");

				var cols = new List<int>();
				for (int i = 0; i < names.Length; i++)
				{
					if (types[i] == "none") continue;
					if (TYPES.ContainsKey(types[i]) == false) throw new InvalidDataException(file + ": unknown type " + types[i]);
					cols.Add(i);
				}

				WriteString(bw, Path.GetFileNameWithoutExtension(file));
				bw.Write(cols.Count);
				foreach (int c in cols)
				{
					int type = TYPES[types[c]];
					WriteString(bw, names[c]);
					bw.Write(type);
					bw.Write(rows.Count);
					foreach (string[] row in rows)
					{
						string cell = c < row.Length ? row[c] : string.Empty;
						bw.Write(int.Parse(row[key_col], CultureInfo.InvariantCulture));
						try
						{
							switch (type)
							{
								case 1: bw.Write(int.Parse(cell, CultureInfo.InvariantCulture)); break;
								case 3: bw.Write(float.Parse(cell, CultureInfo.InvariantCulture)); break;
								case 4: bw.Write(bool.Parse(cell)); break;
								case 6: bw.Write(long.Parse(cell, CultureInfo.InvariantCulture)); break;
								default: WriteString(bw, cell); break;
							}
						}
						catch (FormatException)
						{
							throw new InvalidDataException(file + ": key " + row[key_col] + ", " + names[c] + " = '" + cell + "' is not " + types[c]);
						}
					}
				}
			}
			bw.Write(version);
			return ms.ToArray();
		}

		// fcGameText.LoadBinText layout: int32 count, then key / value strings; lines are key<TAB>value
		static byte[] PackText(string file, int version)
		{
			var pairs = new List<string[]>();
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				int tab = line.IndexOf('\t');
				if (tab <= 0) continue;
				pairs.Add(new[] { line.Substring(0, tab), line.Substring(tab + 1) });
			}
			var ms = new MemoryStream();
			var bw = new BinaryWriter(ms);
			bw.Write(pairs.Count);
			foreach (string[] pair in pairs)
			{
				WriteString(bw, pair[0]);
				WriteString(bw, pair[1]);
			}
			bw.Write(version);
			return ms.ToArray();
		}

		// fcUtil.ReadString: int32 char count, UTF-16LE
		static void WriteString(BinaryWriter bw, string text)
		{
			bw.Write(text.Length);
			bw.Write(Encoding.Unicode.GetBytes(text));
		}

		// Tab separated: row 1 column names, row 2 types, then one row per element
		static List<string[]> ReadSheet(string file, out string[] names, out string[] types)
		{
			var lines = new List<string>();
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				if (line.Length > 0) lines.Add(line);
			names = lines[0].Split('\t');
			types = lines[1].Split('\t');
			var rows = new List<string[]>();
			for (int i = 2; i < lines.Count; i++)
				rows.Add(lines[i].Split('\t'));
			return rows;
		}
	}
}
