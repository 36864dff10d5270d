/*
 * Provides extension helpers for splitting and parsing strings, resetting StringBuilders and
 * checking lists for duplicates. fcStringFormat turns integers into grouped or abbreviated money
 * text. Each abbreviating method formats the number with digit grouping and splits it on commas.
 * The number of groups picks the suffix (2 K, 3 M, 4 B, 5 T, 6 Q), and the first one or two groups
 * supply the digits. This relies on the current culture using a comma as its group separator. Hash
 * gives a 32-bit value that depends only on the characters.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class string_Expension
{
    /// <summary>
    /// 해당 인덱스의 파라메터를 반환한다. 
    /// </summary>
    /// <param name="strOrg"></param>
    /// <param name="iIndex"></param>
    public static string GetStrParam(this string strOrg, int iIndex)
    {
        // Reads the string once, counting spaces and tabs outside double quotes as separators.
        // Characters of parameter iIndex are collected, and the quote marks are dropped. Example:
        // a "b c" d with index 1 gives b c. Every separator counts, so two spaces in a row make an
        // empty parameter. An index past the last parameter gives an empty string.
        int iParam = 0;
        bool bStr = false;

        int i = 0;
        string strReturn = string.Empty;

        while (i < strOrg.Length && iParam <= iIndex)
        {
            if (strOrg[i] == '"')
            {
                bStr = bStr ? false : true;
            }
            else
            {
                if (!bStr)
                {
                    if (strOrg[i] == ' ' || strOrg[i] == '\t')
                    {
                        ++iParam;
                        i++;
                        continue;
                    }
                }

                if (iParam == iIndex)
                {
                    strReturn += strOrg[i];
                }
            }

            i++;
        }

        return strReturn;
    }

    public static string ConvertString(this string strString, char[] strParam)
    {
        // The receiver string is not used; the result depends only on strParam.
        return fcNetManager.ConvertString(strParam);
    }

    public static List<int> GetSplitIntList(this string strString)
    {
        // Convert.ToInt32 throws on non-numeric pieces, including the empty piece from an empty
        // string or a trailing comma. Values of zero or below are dropped, so "3,0,-1,5" gives [3,
        // 5].
        List<int> list_return = new List<int>();

        string[] arr_str = strString.Split(',');

        if (arr_str.Length > 0)
        {
            foreach (string str in arr_str)
            {
                int value = Convert.ToInt32(str);
                if (value > 0)
                {
                    list_return.Add(value);
                }
            }
        }

        return list_return;
    }

    public static bool IsDuplicateValue(this List<int> list_value)
    {
        // Compares every pair and returns true at the first equal pair. An empty or one-element
        // list gives false.
        for (int i = 0; i < list_value.Count; i++)
        {
            for (int j = i + 1; j < list_value.Count; j++)
            {
                if (list_value[i] == list_value[j])
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static List<string> GetSplitStringList(this string strString)
    {
        // Pieces are kept untrimmed and empty ones are kept, so "a,,b" gives "a", "", "b".
        List<string> list_return = new List<string>();

        string[] arr_str = strString.Split(',');

        if (arr_str.Length > 0)
        {
            foreach (string str in arr_str)
            {
                list_return.Add(str);
            }
        }

        return list_return;
    }

    public static void ReadSubStringByTab(this string strString, ref List<string> strList)
    {
        // Splits on the two-character separator tab-comma and removes every tab from each piece.
        // Results are appended to strList, which is not cleared first. Example: "a\t,b\t,c" adds
        // a, b and c.
        StringBuilder strCpy = new StringBuilder();
        int iIndex = 0;
        while (true)
        {
            iIndex = strString.IndexOf("\t,");
            strCpy.Remove(0, strCpy.Length);
            if (iIndex == -1)
            {
                strCpy.Append(strString);
            }
            else
            {
                strCpy.Append(strString.Substring(0, iIndex));
            }
            strCpy.Replace("\t", string.Empty);
            strList.Add(strCpy.ToString());

            if (iIndex == -1)
                break;

            // Adding 2 skips both characters of the separator before the next search.
            strString = strString.Substring(iIndex + 2);
        }
    }

    public static void Reset(this StringBuilder strString)
    {
        strString.Remove(0, strString.Length);
    }

    public static void AppendColor(this StringBuilder strString,string color,string add_string)
    {
        // The color text is written as given. The closing "[-]" ends an NGUI color tag.
        strString.Append(color);
        strString.Append(add_string);
        strString.Append("[-]");
    }

    public static void Set(this StringBuilder strString, string add_string)
    {
        strString.Remove(0, strString.Length);
        strString.Append(add_string);
    }

	/// <summary>
	/// string.GetHasCode는 32bit와 64bit에서 다른 값을 반환하므로 직접 구현.
	/// string이 key인 경우 dictionary<key,value>를 사용할 수 있다.
	/// </summary>
	/// <returns>The hash.</returns>
	public static uint Hash(this string this_string)
	{
		// Uses the one-at-a-time scheme: each character is added and mixed by shifts and xors,
		// then a final mix spreads the bits. uint arithmetic wraps modulo 2^32 in the default
		// unchecked context.
		uint hash = 0;

		int len = this_string.Length;
		for(int i=0; i<len; i++) {
			hash += this_string[i];
			hash += (hash<<10);
			hash ^= (hash>>6);
		}
		hash += (hash<<3);
		hash ^= (hash>>11);
		hash += (hash<<15);
		return hash;
	}
}

public static class fcStringFormat
{
    public static string NumberWithComma(int arg)
    {
        // The #,##0 pattern groups thousands and always shows at least one digit: 1234567 gives
        // "1,234,567", 0 gives "0", and -1000 gives "-1,000".
        return string.Format("{0:#,##0}", arg);
    }

    public static string NumberWithComma(Int64 arg)
    {
        return string.Format("{0:#,##0}", arg);
    }

    public static string NumberWithComma(UInt64 arg)
    {
        return string.Format("{0:#,##0}", arg);
    }

    /// <summary>
    /// ex) 1000 → 1,000
    /// ex) 1500.56f → 1,500
    /// </summary>
    public static string GetBettingGold( Int64 arg )
    {
        string extentionGold = string.Empty;
        // Numbers up to 9,999,999 come back grouped. Larger ones show the first group, then the
        // second group with its trailing zeros cut, then the suffix. Examples: 12,300,000 gives
        // 12.3M, 12,340,000 gives 12.34M, 12,345,678 gives 12.345M, and 10,000,000 gives 10M.
        string basicGold = NumberWithComma( arg );
		string[] basicGoldSplit = basicGold.Split( ',' );

        if( arg <= 9999999 )//9,999,999
        {
            return NumberWithComma( arg );
        }
        else
        {
            switch( basicGoldSplit.Length )
            {
                case 0:
                    return string.Empty;
                case 1:
                    return NumberWithComma( arg );
                case 2:
                    extentionGold = "K";
                    break;
                case 3:
                    extentionGold = "M";
                    break;
                case 4:
                    extentionGold = "B";
                    break;
                case 5:
                    extentionGold = "T";
                    break;
                case 6:
                    extentionGold = "Q";
                    break;
            }
            // Seven groups start at 10^18, which gives the fixed cap.
            if( basicGoldSplit.Length >= 7 )
            {
                return "+999Q";
            }

            if( basicGoldSplit[1].Equals( "000" ) )
            {
                return string.Format( "{0}{1}", basicGoldSplit[0], extentionGold );
            }
            // Drops a trailing zero from the three-digit second group, for example "340" becomes
            // "34".
            if( basicGoldSplit[1].Substring( 2, 1 ).Equals( "0" ) )
            {
                basicGoldSplit[1] = basicGoldSplit[1].Remove( 2 );
            }
            // After the first cut, a second trailing zero goes too, so "300" becomes "30" and then
            // "3".
            if( basicGoldSplit[1].Length == 2 && basicGoldSplit[1].Substring( 1, 1 ).Equals( "0" ) )
            {
                basicGoldSplit[1] = basicGoldSplit[1].Remove( 1 );
            }

            return string.Format( "{0}.{1}{2}", basicGoldSplit[0], basicGoldSplit[1], extentionGold );
        }
    }

    /// <summary>
    /// ex) 너무 괴랄하게 큰 숫자 ::    999.9Q 999.9T
    /// ex) 1000 → 1K,000
    /// ex) 1500.56f → 1K,500
    /// ex) 99.9M 9.9M
    /// ex) 1.5M 500K
    /// ex) 1M 999.9K
    /// (GetGoldString은 어떻게든 4자리로 만드는 함수. 단 원 단위만 보여줄 수 있는 기능도 있음.)
    /// </summary>
    public static string GetGoldString( Int64 arg, bool is_show_one_unit = false )
    {
        string extentionGold = string.Empty;    //M,K,B,T,Q의 반열을 찾아서 붙입니다.
        string ratingGold = string.Empty;       //0.5T, 0.5B, 500K, 500M 처럼 표시될 값
        string basicGold = NumberWithComma( arg );
		string[] basicGoldSplit = basicGold.Split( ',' );

        /**
         * 1단위만 표시하는 것이 아니라 조정하는 모드
         */
        if( is_show_one_unit ) //1 단위만 보여준다.
        {
            // Shows only the first group and its suffix, cutting the rest: 1,999 gives 1K and
            // 2,500,000 gives 2M. Numbers below 1,000 come back grouped.
            switch( basicGoldSplit.Length )
            {
                case 0:
                    return string.Empty;
                case 1:
                    return NumberWithComma( arg );
                case 2:
                    extentionGold = "K";
                    break;
                case 3:
                    extentionGold = "M";
                    break;
                case 4:
                    extentionGold = "B";
                    break;
                case 5:
                    extentionGold = "T";
                    break;
                case 6:
                    extentionGold = "Q";
                    break;
            }

            if( basicGoldSplit.Length >= 7 )
            {
                return "+999Q";
            }

			//Q,T,B,M,K중 하나 출력할 때 입니다.
            return string.Format( "{0}{1}", basicGoldSplit[0], extentionGold );
        }
        else
        {
            // Below 1,000,000 the grouped number is returned. Above that, the first group takes
            // the suffix and the second group follows with the next lower suffix. Examples:
            // 1,500,000 gives "1M 500K", and 2,005,000 gives "2M 5K" because int.Parse drops
            // leading zeros. Lower groups are never shown.
            switch( basicGoldSplit.Length )
            {
                case 0:
                    return string.Empty;
                case 1:
                case 2:
                    return NumberWithComma( arg );
                case 3:
                    extentionGold = "M";
                    ratingGold = "K";
                    break;
                case 4:
                    extentionGold = "B";
                    ratingGold = "M";
                    break;
                case 5:
                    extentionGold = "T";
                    ratingGold = "B";
                    break;
                case 6:
                    extentionGold = "Q";
                    ratingGold = "T";
                    break;
            }
            
            if( basicGoldSplit.Length >= 7 )
            {
                return "+999Q 999T";
            }

			//M,K,B,T,Q가 나누어 떨어질 경우
            if( basicGoldSplit[1].Equals( "000" ) )
            {
                // The second group is zero, so only the leading part is shown: 3,000,999 gives
                // "3M".
                return string.Format( "{0}{1}", basicGoldSplit[0], extentionGold );
            }

			return string.Format( "{0}{1} {2}{3}", basicGoldSplit[0], extentionGold, int.Parse( basicGoldSplit[1] ), ratingGold );
        }
    }

    /// <summary>
    /// ex) 1000 → 1
    /// ex) 1500.56f → 1.5
    /// ex) 99.9M 9.9M
    /// ex) 1.5M 500K
    /// ex) 1M 999.9K
    /// ex) 해당 반열까지는 '.'만 포함시킨 모습으로 노출되도록 수정
    /// </summary>
    public static string GetNumberOneDigitToString( Int64 arg )
    {
        // Once the grouped text reaches eight characters (1,000,000 and up for positive numbers),
        // it keeps the first group. It adds one decimal from the second group's first digit unless
        // that digit is 0, then a suffix picked by the group count. Examples: 2,500,665 gives
        // 2.5M, 12,345,678 gives 12.3M, 1,000,000,000 gives 1B, and 999,999 stays "999,999".
        string str_number = NumberWithComma( arg );
        string[] splitString = str_number.Split( ',' );

        if( splitString.Length >= 7 )
        {
            return "999.9Q";
        }

        /// 4자 이하
        /// 3,000
        /// 300,000
        /// 2,500,665

        /// 5자 이상
        /// 99,000,000
        /// 9,900,000,000
        /// 900,000,900,000
        /// 90,000,000,000,000
        if( str_number.Length >= 8 )
        {
            string[] unit = new string[] { "", "K", "M", "B", "T", "Q" };
            string money_string = string.Empty;

            for( int i = 0, iMax = splitString[0].Length ; i<iMax ; ++i )
            {
                if( splitString[0][ 0 ].Equals( '0' ) )
                {
                    splitString[ 0 ] = splitString[ 0 ].Remove( 0, 1 );
                }
                else
                {
                    break;
                }
            }

            if( !splitString[ 0 ].Equals( string.Empty ) )
            {
                money_string += splitString[ 0 ];

                if( !splitString[ 1 ][ 0 ].Equals( '0' ) )
                {
                    money_string += ( "." + splitString[ 1 ][ 0 ] );
                }

                // unit is indexed by group count minus one, so three groups give "M".
                money_string += unit[ splitString.Length - 1 ];
            }

            return money_string;
        }
        else /// 단위를 쓰지 않도록 수정 [ 9999.9 (X)   → 9999 (o) ]
        {
            return str_number;
        }
    }

	/// <summary>
	/// ex) 1 → "#0001"
	/// </summary>
	/// <param name="nickCode"></param>
	/// <returns></returns>
	public static string NickCodeToString(int nickCode) {
		// Pads to at least four digits: 7 gives "#0007", and 12345 gives "#12345".
		return "#" + nickCode.ToString("0000");
	}

	/// <summary>
	/// ex) 에러문 : 입력값이 0 이하 입니다.
	/// ex) 입력값 : 100
	/// </summary>
	/// <param name="method_name"></param>
	/// <param name="error_type"></param>
	/// <param name="input_arg"></param>
	/// <returns></returns>
    public static string DebugString( string method_name, string error_type, System.Object input_arg )
    {
        // input_arg must not be null, since ToString is called on it.
        return string.Format( "[{0}] : {1}, 입력값 : {2}", method_name, error_type, input_arg.ToString() );
    }


    /// <summary>
    /// ex) 16,000,000,000 - > $ 16.00B
    /// </summary>
    public static string GetGoldUnitForLanguage( string gold )
    {
        // The text is passed through unchanged after the prefix.
        return "$ " + gold;
    }
}
