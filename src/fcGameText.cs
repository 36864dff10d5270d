/*
 * Loads localized game text from binary tables into a dictionary and builds display strings from
 * it. Tables fall back to the English file when the language-specific one is missing.
 * LoadStartTextTable and AppendTextTable both add into the same dictionary, so a key present in
 * both makes the later load fail. A static StringBuilder shared by all callers is a scratch
 * buffer: SetText or the three-argument Replace start a new text, and the two-argument Replace,
 * Replace2 and Append then edit it in place. The rest formats times, sizes, numbers and colors and
 * checks user-entered names.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class fcGameText : fcSingleton<fcGameText>
{
	/// <summary>
	/// Keyed by the hash code of the key string, not the string itself, so two different keys with
	/// equal hashes collide and the second is rejected as a duplicate.
	/// </summary>
	private Dictionary<int, string> _TextList = new Dictionary<int, string>();
	/// <summary>
	/// Shared by every static text helper and every caller; a composed text must be read through
	/// p_temp_text before another SetText or three-argument Replace restarts the buffer.
	/// </summary>
	public static StringBuilder _temp_text = new StringBuilder();
	public static bool p_is_load = false;


	// -------------------------------------------------------------
	public fcGameText()
	{

	}

	public static string p_temp_text { get { return _temp_text.ToString(); } }

	/************************************************************************/
	/*
	 @brief 텍스트 포맷 만들 시 사용합니다.
	 @param text_key Text의 Key String
	 */
	/************************************************************************/
	static public void SetText(string text_key)
	{
		// Starts fresh: anything composed earlier is dropped before the looked-up text goes in,
		// and a missing key appends an empty string.
		_temp_text.Reset();
		_temp_text.Append(fcGameText.Instance.GetText(text_key));
	}

	/************************************************************************/
	/*
	 @brief SetText 한 내용을 초기화 합니다. 초기 설정 시 Set, Replace, Append 할 때 먼저 초기화 하고 시작 합니다.
	 */
	/************************************************************************/
	static public void Reset()
	{
		_temp_text.Reset();
	}

	/************************************************************************/
	 /*
	 @brief SetText 한 텍스트에서 해당 문자열을 다른 문자열로 교체합니다.
	 @param old_string 찾아서 교체해야하는 문자
	 @param new_striong 넣어줘야하는 문자열
	 */
	/************************************************************************/
	static public string Replace(string old_string, string new_string)
	{
		// Replaces every occurrence across the whole buffer, including text appended earlier, and
		// returns a snapshot string.
		_temp_text.Replace(old_string, new_string);  
		return _temp_text.ToString();
	}

	/************************************************************************/
	/*
	 @brief Replace 메서드의 문자열을 넣기전 텍스트를 T 테이블에서 불러오며 초기 설정을 해줍니다.
	 다른 텍스트를 뒤에 추가하고 싶으시다면 Replace2 를 사용하세요
	  @param old_string 찾아서 교체해야하는 문자
	 @param new_striong 넣어줘야하는 문자열
	 */
	/************************************************************************/
	static public string Replace(string text_key, string old_string, string new_string)
	{
		SetText(text_key);
		return Replace(old_string, new_string);
	}

	/************************************************************************/
	/*
	 @brief Replace 메서드의 문자열을 넣기전 텍스트를 T 테이블에서 불러와서 뒤에 추가합니다.
	  @param text_key 추가할 텍스트의 Key String
	  @param old_string 찾아서 교체해야하는 문자
	 @param new_striong 넣어줘야하는 문자열
	 */
	/************************************************************************/
	static public string Replace2(string text_key, string old_string, string new_string)
	{
		// No Reset here, unlike SetText, so the looked-up text is added after whatever the buffer
		// already holds and the replacement then applies to both parts.
		_temp_text.Append(fcGameText.Instance.GetText(text_key));
		return Replace(old_string, new_string);
	}

	/************************************************************************/
	/*
	 @brief 지정한 문자를 뒤에 추가합니다.
	 @param add_string 추가시키려고 하는 문자.
	 */
	/************************************************************************/
	static public string Append(string add_string)
	{
		_temp_text.Append(add_string);
		return _temp_text.ToString();
	}

	/************************************************************************/
	/*
	 @brief params이기 때문에 여러개의 문자열을 배열로 받습니다.
	 @param add_string 추가시키려는 문자열(배열로 받음)
	 */
	/************************************************************************/
	static public string Append(params string[] add_string)
	{
		// Each argument is appended in order; a null element appends nothing.
		for (int i = 0; i < add_string.Length; ++i)
		{
			_temp_text.Append(add_string[i]);
		}
		return _temp_text.ToString();
	}


	/************************************************************************/
	/*
	 @brief fcGameText.Instance._temp_text의 길이를 반환합니다.
	 */
	/************************************************************************/
	static public int Length()
	{
		return _temp_text.Length;
	}



	/// <summary>
	/// Game Text 파일 읽기
	/// </summary>
	public bool LoadStartTextTable()
	{
		// LANGUAGE_TYPE is concatenated into the resource name, so each language has its own
		// start-text asset under GameData.
		string file_name = "GameStartText_" + fcGameServiceType.LANGUAGE_TYPE;
		TextAsset text_asset = null;
		try
		{
			// Any exception from the first load is swallowed so the English fallback below still
			// runs.
			text_asset = Resources.Load("GameData/" + file_name) as TextAsset;
		}
		catch (System.Exception)
		{
		}

		if (text_asset == null)
		{
			// file_name is updated too, so LoadBinText reports the file actually read.
			file_name = "GameStartText_ENG";
			text_asset = Resources.Load("GameData/" + file_name) as TextAsset;
		}

		if (text_asset == null)
		{
			return false;
		}

		// The asset bytes are parsed by LoadBinText as a count followed by key/value string pairs.
		using (MemoryStream memoryStream = new MemoryStream((byte[])text_asset.bytes))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				string strError = string.Empty;

				// strError is filled on a duplicate key but not passed back; callers only see
				// false.
				if (LoadBinText(binaryReader, file_name, ref strError) == false)
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Game Text 파일 읽기
	/// </summary>
	public bool AppendTextTable()
	{
		byte[] data = null;
		// Read through fcLocalFileManager rather than Resources, with the same
		// language-then-English fallback as LoadStartTextTable.
		bool IsLoad = fcSingleton<fcLocalFileManager>.Instance.Load("GameData/GameText_" + fcGameServiceType.LANGUAGE_TYPE, out data);
		if (IsLoad == false)
		{
			IsLoad = fcSingleton<fcLocalFileManager>.Instance.Load("GameData/GameText_ENG", out data);
		}

		// 언어 설정 없을 시 영어로 설정
		if (IsLoad == false)
		{
			return false;
		}

		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				string strError = string.Empty;

				// Entries are added on top of whatever is already loaded, so a key that also
				// appears in the start table makes this return false; entries read before the
				// failing one stay in the table.
				if (LoadBinText(binaryReader, "GameText", ref strError) == false)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Text 테이블 제거
	/// </summary>
	public void ClearTable()
	{
		// Needed before reloading the same tables, since loading never overwrites an existing key.
		_TextList.Clear();
	}

	/// <summary>
	/// Text 추가
	/// </summary>
	private bool _AddText(string key_string, string value_string)
	{
		if (_TextList.ContainsKey(key_string.GetHashCode()) == true)
		{
			return false;

		}

		// Turns the two-character sequence backslash-n stored in the table into a real newline, so
		// a stored a\nb becomes two lines.
		value_string = value_string.Replace("\\n", "\n");

		// Every occurrence of the [E] marker is removed from the value before it is stored.
		string except_string = "[E]";
		if (value_string.Contains(except_string) == true)
		{
			value_string = value_string.Replace(except_string, string.Empty);
		}

		_TextList.Add(key_string.GetHashCode(), value_string);

		return true;
	}

	/// <summary>
	/// 바이너리 파일 로드
	/// </summary>
	public bool LoadBinText(BinaryReader binaryReader, string file_name, ref string strError)
	{
		try
		{
			// Format: an Int32 entry count, then for each entry a key string and a value string
			// read with fcUtil.ReadString.
			int loop = binaryReader.ReadInt32();
			for (int i = 0; i < loop; ++i)
			{
				string key_string = fcUtil.ReadString(binaryReader);
				string value_string = fcUtil.ReadString(binaryReader);

				// Stops at the first duplicate; entries added before it remain in the table.
				if (_AddText(key_string, value_string) == false)
				{
					strError = "Error Duplicate key : " + file_name + "(" + key_string + ")";
					return false;
				}
			}
		}
		catch (Exception)
		{
			// Any read failure, such as ReadInt32 reaching the end of the stream, returns false
			// with strError left unchanged.
			return false;
		}

		return true;
	}

	public bool IsHasText(string strKey)
	{
		return _TextList.ContainsKey(strKey.GetHashCode());
	}

	public string GetText(string strKey, bool is_error_log = true)
	{
		string text;
		// A missing key yields an empty string rather than null or an exception.
		if (_TextList.TryGetValue(strKey.GetHashCode(), out text) == true)
		{
			return text;
		}
		
		return string.Empty;
	}

    public string GetTextEmoticon(string key)
    {
        string message = GetText(key);
        return message;
    }

    public bool IsCanUseName(string name, string type)
    {
        // An empty name shows a message only when type is "id" or "nickname", but returns false
        // for any type.
        if (name.Equals(string.Empty) == true)
        {
            if (type.Equals("id") == true)
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, GetText("GT_Error_Login_ID"));
            }
            else if (type.Equals("nickname") == true)
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, GetText("GT_NAK_PLAYER_NICKNAME_INVAILD"));
            }
            return false;
        }

        // 2 ~ 12
        if (name.Length < 2 || name.Length > 12)
        {
            // Lengths outside 2 to 12 characters fail; the message template gets the two limits
            // substituted for {value} and {value2}.
            string message = GetText("GT_Error_Wrong_Input_Out_Range_Length");
            message = message.Replace("{value}", (2).ToString());
            message = message.Replace("{value2}", (12).ToString());
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, message);
            return false;
        }

        if (name.Contains(" "))
        {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, GetText("GT_Error_Wrong_Input_Not_Space"));
            return false;
        }

        char tmp_char;
        for (int i = 0; i < name.Length; ++i)
        {
            tmp_char = name[i];
            // These four ranges cover every ASCII character except digits 0x30-0x39 and letters
            // 0x41-0x5A and 0x61-0x7A, so an underscore (0x5F) fails; characters above 0x7F, such
            // as Hangul, are not checked here.
            if ((tmp_char >= 0x00 && tmp_char <= 0x2F) ||
                (tmp_char >= 0x3A && tmp_char <= 0x40) ||
                (tmp_char >= 0x5B && tmp_char <= 0x60) ||
                (tmp_char >= 0x7B && tmp_char <= 0x7F))
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, GetText("GT_Error_Wrong_Input_Not_Special_Char"));
                return false;
            }
        }

        return true;
    }

    public bool IsFilterName(string strString)
    {
        // Returns true for empty input or a disallowed character, and false when every character
        // is allowed.
        if (strString.Length <= 0)
        {
            return true;
        }

        char tmp_char;
        for (int i = 0; i < strString.Length; ++i)
        {
            tmp_char = strString[i];

            if (tmp_char >= '0' && tmp_char <= '9')
            {
                continue;
            }
            else if (tmp_char >= 'a' && tmp_char <= 'z')
            {
                continue;
            }
            else if (tmp_char >= 'A' && tmp_char <= 'Z')
            {
                continue;
            }
            else
            {
                // A character that is not an ASCII letter or digit is judged by the service
                // language: Korean allows only Hangul syllables, Japanese allows the listed kanji,
                // hiragana and katakana ranges, and for any other language both if blocks are
                // skipped and the character is accepted.
                if (fcGameServiceType.LANGUAGE_TYPE == fcE_LANGUAGE_TYPE.KOR)
                {
                    if (tmp_char >= 0xAC00 && tmp_char <= 0xD7A3)
                    {
                        continue; // 한글 범위
                    }
                    return true;
                }
                if (fcGameServiceType.LANGUAGE_TYPE == fcE_LANGUAGE_TYPE.JPN)
                {
                    if ((tmp_char >= 0x4E00 && tmp_char <= 0x9FC7))
                    {
                        // 한자
                        continue;
                    }
                    else if ((tmp_char >= 0x3040 && tmp_char <= 0x309F))
                    {
                        // 히라가나
                        continue;
                    }
                    else if ((tmp_char >= 0x30A0 && tmp_char <= 0x30FF))
                    {
                        // 카타카나
                        continue;
                    }
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsEnglishOrNumber(string strText)
    {
        // The * quantifier also matches the empty string, so an empty input returns true.
        string pattern = @"^[a-zA-Z0-9]*$";
        return System.Text.RegularExpressions.Regex.IsMatch(strText, pattern);
    }
    
	public bool IsAlphabet(string strText)
	{
		// Matches exactly one ASCII letter; "ab" or an empty string returns false.
		string pattern = "^[a-zA-Z]$";
		return System.Text.RegularExpressions.Regex.IsMatch(strText, pattern);
	}

    /// <summary>
    /// 남은시간표기
    /// </summary>
    /// <param name="remain_time"></param>
    /// <returns></returns>
    public DateTime ConvertRemainTime(ulong remain_time)
    {
        // client 시간으로 변환
        return DateTime.Now.AddSeconds(remain_time);
    }

    /// <summary>
    /// 남은시간표기
    /// </summary>
    /// <param name="sec"></param>
    /// <returns></returns>
    public string GetTimeString(double sec)
    {
        // target - now gives back sec as a TimeSpan, which is then split into days, hours, minutes
        // and seconds; for example 90061 seconds yields 1 day, 1 hour, 1 minute and 1 second.
        DateTime now = DateTime.Now;
        DateTime target = now.AddSeconds(sec);
        TimeSpan ts = target - now;
        StringBuilder sb = new StringBuilder();
        // GT_Time is used as a template: its {Days}, {Hours}, {Minutes} and {Seconds} placeholders
        // are each replaced with unit text when that part is nonzero and with nothing when it is
        // zero.
        sb.Append(fcGameText.Instance.GetText("GT_Time"));

        string temp_string = string.Empty;
        if (ts.Days != 0)
        {
            temp_string = fcGameText.Instance.GetText("GT_Days");
            // Negative durations give negative parts; ChangeNegative prints their absolute value.
            temp_string = temp_string.Replace("{value}", ChangeNegative(ts.Days).ToString());
            sb.Replace("{Days}", temp_string);
        }
        else
        {
            sb.Replace("{Days}", string.Empty);
        }

        if (ts.Hours != 0)
        {
            temp_string = fcGameText.Instance.GetText("GT_Hours");
            temp_string = temp_string.Replace("{value}", ChangeNegative(ts.Hours).ToString());
            sb.Replace("{Hours}", temp_string);
        }
        else
        {
            sb.Replace("{Hours}", string.Empty);
        }

        if (ts.Minutes != 0)
        {
            temp_string = fcGameText.Instance.GetText("GT_Minutes");
            temp_string = temp_string.Replace("{value}", ChangeNegative(ts.Minutes).ToString());
            sb.Replace("{Minutes}", temp_string);
        }
        else
        {
            sb.Replace("{Minutes}", string.Empty);
        }

        if (ts.Seconds != 0)
        {
            temp_string = fcGameText.Instance.GetText("GT_Seconds");
            temp_string = temp_string.Replace("{value}", ChangeNegative(ts.Seconds).ToString());
            sb.Replace("{Seconds}", temp_string);
        }
        else
        {
            sb.Replace("{Seconds}", string.Empty);
        }

        return sb.ToString();
    }

    /// <summary>
    /// 문자열을 우선 양수로 바꾼다. 이후 실제 보여줄때는 -를 넣어준다.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int ChangeNegative(int value)
    {
        return value < 0 ? value * -1 : value;
    }

    public TimeSpan GetRemainTime(double sec)
    {
        DateTime now = DateTime.Now;
        DateTime target = now.AddSeconds(sec);
        TimeSpan ts = target - now;

        return ts;
    }

    /// <summary>
    /// 남은시간표기
    /// </summary>
    public string GetOnePartTimeString(double sec, bool no_day = false)
    {
        StringBuilder sb = new StringBuilder();
        string value = string.Empty;
        string send_key = string.Empty;

        TimeSpan ts = GetRemainTime(sec);

        // Only the largest nonzero unit is shown. With no_day, days are folded into hours: 93600
        // seconds (1 day 2 hours) gives 1 under GT_Days normally, but 26 under GT_Hours when
        // no_day is true.
        if (ts.Days != 0 && no_day == false)
        {
            send_key = "GT_Days";
            value = ChangeNegative(ts.Days).ToString();
        }
        else if (ts.Hours != 0 || (no_day == true && ts.Days != 0))
        {
            send_key = "GT_Hours";
            if (no_day == false)
            {
                value = ChangeNegative(ts.Hours).ToString();
            }
            else
            {
                value = ChangeNegative(ts.Hours + (ts.Days * 24)).ToString();
            }
        }
        else if (ts.Minutes != 0)
        {
            send_key = "GT_Minutes";
            value = ChangeNegative(ts.Minutes).ToString();
        }
        else if (ts.Seconds != 0)
        {
            send_key = "GT_Seconds";
            value = ChangeNegative(ts.Seconds).ToString();
        }

        // When every part is zero, as for anything under one second, no key is chosen and an empty
        // string is returned.
        if (send_key.Length > 0)
        {
            sb.Append(fcGameText.Instance.GetText(send_key));
            return sb.Replace("{value}", value).ToString();
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 최대 2개의 파트
    /// ex) 1일 14시간
    /// </summary>
    public string GetTwoPartTimeString(double sec)
    {
        StringBuilder sb = new StringBuilder();
        int add_cnt = 0;

        DateTime now = DateTime.Now;
        DateTime target = now.AddSeconds(sec);
        TimeSpan ts = target - now;

        // Days and hours are appended whenever nonzero; minutes and seconds only while the running
        // count stays at two or less. So 1 day 2 hours 3 minutes shows days and hours, while 1 day
        // 0 hours 3 minutes shows days and minutes.
        if (ts.Days != 0)
        {
            ++add_cnt;
            sb.Append(fcGameText.Instance.GetText("GT_Days"));
            // Replace works on the whole builder, but earlier placeholders were already filled, so
            // only the part just appended is affected.
            sb.Replace("{value}", ChangeNegative(ts.Days).ToString());
        }

        if (ts.Hours != 0)
        {
            if (add_cnt > 0)
            {
                sb.Append(" ");
            }
            ++add_cnt;
            sb.Append(fcGameText.Instance.GetText("GT_Hours"));
            sb.Replace("{value}", ChangeNegative(ts.Hours).ToString());
        }

        if (ts.Minutes != 0)
        {
            ++add_cnt;
            if (add_cnt <= 2)
            {
                if (add_cnt > 1)
                {
                    sb.Append(" ");
                }
                sb.Append(fcGameText.Instance.GetText("GT_Minutes"));
                sb.Replace("{value}", ChangeNegative(ts.Minutes).ToString());
            }
        }

        if (ts.Seconds != 0)
        {
            ++add_cnt;
            if (add_cnt <= 2)
            {
                if (add_cnt > 1)
                {
                    sb.Append(" ");
                }
                sb.Append(fcGameText.Instance.GetText("GT_Seconds"));
                sb.Replace("{value}", ChangeNegative(ts.Seconds).ToString());
            }
        }

        return sb.ToString();
    }

    public string GetNumberComma(int number)
    {
        // The n0 format inserts the current culture's group separator and no decimals, for example
        // 1234567 becomes 1,234,567 under an English culture.
        return string.Format("{0:n0}", number);
    }


	/// <summary>
    /// reason : fcE_DB_Block_Type
	/// </summary>
	public string GetBlockReason(float remain_time, int reason, bool chat = false)
	{
		// Order matters because every Replace with a key resets the shared buffer: the
		// remaining-time text is copied into time_string before the block message is built, and
		// the final two-argument Replace edits that message in place.
		Replace("GT_Remain_Time", "{Time}", GetTimeString(remain_time));
		string time_string = p_temp_text;
		string block_mesaage_key = (chat == false ? "GT_Block_Message_account" : "GT_Block_Message_chat");
		Replace(block_mesaage_key, "{time}", time_string);
        // The reason text key is formed by appending the reason number, for example
        // GT_Block_Reason_3.
        Replace("{reason}", GetText("GT_Block_Reason_" + reason));
		return p_temp_text;
	}

	public string GetTransFileSize(long value)
	{
		StringBuilder sb = new StringBuilder();
		string type_string = "Bytes";
		float calc_value = 0.0f;

		// Exactly 1024 bytes still prints as bytes; above that, values below 1048576 print in KB
		// and the rest in MB with one decimal, for example 1536 gives 1.5 KB.
		if (value > 1024)
		{
			if (value < 1048576)	// 1024 * 1024
			{
				type_string = "KB";
				calc_value = Convert.ToSingle(value) / 1024.0f;
			}
			else
			{
				type_string = "MB";
				calc_value = Convert.ToSingle(value) / 1048576.0f;
			}

			sb.AppendFormat("{0:0.0} {1}", calc_value, type_string);
		}
		else
		{
			calc_value = Convert.ToSingle(value);
			sb.AppendFormat("{0:0} {1}", calc_value, type_string);
		}

		return sb.ToString();
	}


	// ===================================
	// 색상 값을 (rgb = 16진수 문자열)로 넘겨줌.
	// ===================================
	public string GetColorCode(Color color)
	{
		// Each channel is scaled to 0-255 and truncated by the byte cast: 0.5 becomes 127, so
		// Color(1, 0.5, 0) gives ff7f00; alpha is dropped.
		return GetColorCode((byte)(color.r * 255.0f), (byte)(color.g * 255.0f), (byte)(color.b * 255.0f));
	}

	public string GetColorCode(byte r, byte g, byte b)
	{
		string color_code = string.Empty;
		// x2 writes two lowercase hex digits per channel, padding single digits with a zero.
		color_code += r.ToString("x2");
		color_code += g.ToString("x2");
		color_code += b.ToString("x2");

		return color_code;
	}

	// ===================================
	// 문자열을 (rgb = 16진수 문자열)을 Color 리턴
	// ===================================
	public Color GetColor(string color_code)
	{
		// Any length other than six returns fully transparent black instead of throwing.
		if (color_code.Length != 6) { return new Color(0.0f, 0.0f, 0.0f, 0.0f); }

		string s1 = string.Empty;
		string s2 = string.Empty;
		string s3 = string.Empty;

		for (int i = 0; i < color_code.Length; i++)
		{
			if (i < 2) s1 += color_code[i];
			else if (i < 4) s2 += color_code[i];
			else s3 += color_code[i];
		}

		// Each pair is parsed as hex; a pair that is not valid hex makes byte.Parse throw a
		// FormatException.
		byte r = byte.Parse(s1, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier);
		byte g = byte.Parse(s2, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier);
		byte b = byte.Parse(s3, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier);
		// The three-argument Color constructor sets alpha to 1.
		return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
	}

}
