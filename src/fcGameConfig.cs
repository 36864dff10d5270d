using UnityEngine;

/// <summary>
/// Option and state values kept with PlayerPrefs. Get leaves the ref value untouched and returns
/// false when the key was never set; bool is kept as an int (0/1), ulong as its decimal string.
/// </summary>
public static class fcGameConfig
{
	public static bool Get(string key, ref string value)
	{
		if (PlayerPrefs.HasKey(key) == false)
			return false;
		value = PlayerPrefs.GetString(key, string.Empty);
		return true;
	}

	public static bool Get(string key, ref int value)
	{
		if (PlayerPrefs.HasKey(key) == false)
			return false;
		value = PlayerPrefs.GetInt(key, 0);
		return true;
	}

	public static bool Get(string key, ref bool value)
	{
		if (PlayerPrefs.HasKey(key) == false)
			return false;
		value = PlayerPrefs.GetInt(key, 0) != 0;
		return true;
	}

	public static bool Get(string key, ref float value)
	{
		if (PlayerPrefs.HasKey(key) == false)
			return false;
		value = PlayerPrefs.GetFloat(key, 0f);
		return true;
	}

	public static bool Get(string key, ref ulong value)
	{
		ulong result = 0;
		if (PlayerPrefs.HasKey(key) == false || ulong.TryParse(PlayerPrefs.GetString(key, string.Empty), out result) == false)
			return false;
		value = result;
		return true;
	}

	public static void Set(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Set(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void Set(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void Set(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static void Set(string key, ulong value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}

	public static void Delete(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
