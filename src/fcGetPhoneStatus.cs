using System;
using UnityEngine;

/// <summary>
/// Device id used as the guest login key: made once and kept with PlayerPrefs, so it stays the
/// same until the app data is cleared.
/// </summary>
public static class fcGetPhoneStatus
{
	private const string UUID_KEY = "DeviceUUID";

	public static string GetUUID()
	{
		if (PlayerPrefs.HasKey(UUID_KEY))
			return PlayerPrefs.GetString(UUID_KEY, string.Empty);

		string uuid = Guid.NewGuid().ToString("N");
		PlayerPrefs.SetString(UUID_KEY, uuid);
		PlayerPrefs.Save();
		return uuid;
	}
}
