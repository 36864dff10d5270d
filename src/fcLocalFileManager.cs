using System;
using System.IO;
using SharpCompress.Compressors.LZMA;
using UnityEngine;

/// <summary>
/// Data files patched from the CDN, kept flat in the persistent data folder under their file name
/// (fcDataPatcher.GetCheckSum reads the same place). Load falls back to the copy in Resources.
/// </summary>
public class fcLocalFileManager
{
	public static string GetLocalPath()
	{
		string path = Application.persistentDataPath;
		if (path.EndsWith("/") == false && path.EndsWith("\\") == false)
			path += "/";
		return path;
	}

	/// <summary>
	/// decompress is set for the downloaded ".compress" files, which are in the 7-Zip "LZMA alone"
	/// layout: 5 bytes of properties, an 8-byte little-endian size, then the LZMA stream.
	/// </summary>
	public void Save(string file_name, byte[] data, bool decompress)
	{
		if (decompress)
			data = Decompress(data);

		string path = GetLocalPath() + file_name;
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, data);
	}

	/// <summary>
	/// path is a Resources path such as "GameData/GameData_Client"; the patched copy is looked up
	/// by its file name plus ".bytes" first.
	/// </summary>
	public bool Load(string path, out byte[] data)
	{
		string local_path = GetLocalPath() + Path.GetFileName(path) + ".bytes";
		if (File.Exists(local_path))
		{
			data = File.ReadAllBytes(local_path);
			return true;
		}

		data = null;
		TextAsset text_asset = Resources.Load(path) as TextAsset;
		if (text_asset == null)
			return false;

		data = text_asset.bytes;
		return data != null;
	}

	private static byte[] Decompress(byte[] data)
	{
		byte[] properties = new byte[5];
		Array.Copy(data, 0, properties, 0, 5);
		long out_size = BitConverter.ToInt64(data, 5);

		using (MemoryStream input = new MemoryStream(data, 13, data.Length - 13))
		using (LzmaStream lzma = new LzmaStream(properties, input, data.Length - 13, out_size))
		using (MemoryStream output = new MemoryStream())
		{
			lzma.CopyTo(output);
			return output.ToArray();
		}
	}
}
