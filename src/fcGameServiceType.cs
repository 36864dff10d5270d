using UnityEngine;

/// <summary>
/// The language the game runs in. fcUserConfig.LoadOption sets it at start (saved choice, else the
/// device language); ChangeLanguage sets and saves a new choice, which takes effect on restart.
/// </summary>
public static class fcGameServiceType
{
	public static fcE_LANGUAGE_TYPE LANGUAGE_TYPE = fcE_LANGUAGE_TYPE.ENG;

	/// <summary>
	/// Reads back a name saved with LANGUAGE_TYPE.ToString(); an unknown name gives ENG.
	/// </summary>
	public static fcE_LANGUAGE_TYPE GetLanguageType(string language)
	{
		for (fcE_LANGUAGE_TYPE type = fcE_LANGUAGE_TYPE.ENG; type < fcE_LANGUAGE_TYPE.Count; type++)
		{
			if (type.ToString() == language)
				return type;
		}
		return fcE_LANGUAGE_TYPE.ENG;
	}

	public static fcE_LANGUAGE_TYPE ConvertToGameLanguage(SystemLanguage system_language)
	{
		switch (system_language)
		{
			case SystemLanguage.Korean:				return fcE_LANGUAGE_TYPE.KOR;
			case SystemLanguage.Japanese:			return fcE_LANGUAGE_TYPE.JPN;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:	return fcE_LANGUAGE_TYPE.CHN;
			case SystemLanguage.ChineseTraditional:	return fcE_LANGUAGE_TYPE.TWN;
			case SystemLanguage.German:				return fcE_LANGUAGE_TYPE.DEU;
			case SystemLanguage.Spanish:			return fcE_LANGUAGE_TYPE.ESP;
			case SystemLanguage.French:				return fcE_LANGUAGE_TYPE.FRA;
			case SystemLanguage.Italian:			return fcE_LANGUAGE_TYPE.ITA;
			case SystemLanguage.Russian:			return fcE_LANGUAGE_TYPE.RUS;
			case SystemLanguage.Swedish:			return fcE_LANGUAGE_TYPE.SWE;
			case SystemLanguage.Turkish:			return fcE_LANGUAGE_TYPE.TUR;
			case SystemLanguage.Indonesian:			return fcE_LANGUAGE_TYPE.IDN;
			case SystemLanguage.Portuguese:			return fcE_LANGUAGE_TYPE.PRT;
			case SystemLanguage.Thai:				return fcE_LANGUAGE_TYPE.THA;
		}
		return fcE_LANGUAGE_TYPE.ENG;
	}

	/// <summary>
	/// Flag texture name (Textures/Country/) shown next to a language.
	/// </summary>
	public static string GetLanguageToCountryName(fcE_LANGUAGE_TYPE language)
	{
		switch (language)
		{
			case fcE_LANGUAGE_TYPE.ENG: return "USA";
			case fcE_LANGUAGE_TYPE.KOR: return "KOREA";
			case fcE_LANGUAGE_TYPE.JPN: return "JAPAN";
			case fcE_LANGUAGE_TYPE.CHN: return "CHINA";
			case fcE_LANGUAGE_TYPE.TWN: return "TAIWAN";
			case fcE_LANGUAGE_TYPE.DEU: return "GERMANY";
			case fcE_LANGUAGE_TYPE.ESP: return "SPAIN";
			case fcE_LANGUAGE_TYPE.FRA: return "FRANCE";
			case fcE_LANGUAGE_TYPE.ITA: return "ITALY";
			case fcE_LANGUAGE_TYPE.RUS: return "RUSSIA";
			case fcE_LANGUAGE_TYPE.SWE: return "SWEDEN";
			case fcE_LANGUAGE_TYPE.TUR: return "TURKEY";
			case fcE_LANGUAGE_TYPE.IDN: return "INDONESIA";
			case fcE_LANGUAGE_TYPE.PRT: return "PORTUGAL";
			case fcE_LANGUAGE_TYPE.THA: return "THAILAND";
		}
		// fcLoadingScreen uses this flag when a country is unknown.
		return "UNITED";
	}

	public static void ChangeLanguage(fcE_LANGUAGE_TYPE language)
	{
		LANGUAGE_TYPE = language;
		fcSingleton<fcUserConfig>.Instance.SaveLanguage();
	}
}
