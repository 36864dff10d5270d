/*
 * Defines file and asset descriptor classes and static helpers that read a language code from a
 * file name or guess a text encoding from raw bytes. On its first call, GetLanguageType fills a
 * shared list of enum names. It then matches the three letters between the last underscore and the
 * last dot without regard to case, falling back to ENG. GetEncodingType runs a UTF-8 structure
 * check first and then looks for byte-order marks, otherwise using Encoding.Default.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;


public class fcFileInfo
{
    public string m_strFilePath;
    public string m_strFileName;
    public string m_strGroupName;
    public fcE_LANGUAGE_TYPE m_eLanguageType;

    public fcFileInfo(string strFilePath, string strFileName, string strGroupName, fcE_LANGUAGE_TYPE eLanguageType)
    {
        m_strFilePath = strFilePath;
        m_strFileName = strFileName;
        m_strGroupName = strGroupName;
        m_eLanguageType = eLanguageType;
    }
}

public class fcAssetInfo
{
    public string m_strFileName;
    public string m_strBundleName;
    public WWW m_www;
    public fcE_LANGUAGE_TYPE m_eLanguageType;

    public fcAssetInfo(string strFileName, string strBundleName, WWW www, fcE_LANGUAGE_TYPE eLanguageType)
    {
        m_strFileName = strFileName;
        m_strBundleName = strBundleName;
        m_www = www;
        m_eLanguageType = eLanguageType;
    }
}

public class fcResourceUtil
{
    /// <summary>
    /// Static and shared by all callers; filled once, on the first GetLanguageType call.
    /// </summary>
    static private List<KeyValuePair<string, fcE_LANGUAGE_TYPE>> s_listLanguage = new List<KeyValuePair<string, fcE_LANGUAGE_TYPE>>();

    public static fcE_LANGUAGE_TYPE GetLanguageType(string strFileName)
    {
        if (s_listLanguage.Count == 0)
        {
            string[] strNameArray = System.Enum.GetNames(typeof(fcE_LANGUAGE_TYPE));

            for(int i = 0; i < strNameArray.Length; ++i)
            {
                // The loop index is cast to the enum, so a name maps to its real value only if the
                // members are numbered 0, 1, 2 in order.
                s_listLanguage.Add(new KeyValuePair<string, fcE_LANGUAGE_TYPE>(strNameArray[i], (fcE_LANGUAGE_TYPE)i));
            }
        }

        //////////////////////////////////////////////////////////////////////////

        fcE_LANGUAGE_TYPE eType = fcE_LANGUAGE_TYPE.ENG;

        string strFile = Path.GetFileName(strFileName);

        int iUnderBarIndex = strFile.LastIndexOf("_");
        int iPointIndex = strFile.LastIndexOf(".");

        // Example: in "menu_abc.txt" the underscore is at 4 and the dot at 8, so 8 - 4 - 1 = 3 and
        // "abc" becomes the candidate.
        int iTextIndex = iPointIndex - iUnderBarIndex - 1;

        // 파일 포멧이 언어 타입이다.
        if (iUnderBarIndex != -1 && iPointIndex != -1 && iTextIndex == 3)
        {
            string strLanguageType = strFile.Substring(iUnderBarIndex + 1, 3);

            // Only the first match is used. With no match, the result stays ENG.
            var type = from dataInfo in s_listLanguage
                       where string.Compare(dataInfo.Key, strLanguageType, true) == 0
                       select dataInfo;

            if (type.Count() > 0)
            {
                eType = type.ElementAt(0).Value;
            }
        }

        return eType;
    }

    public static System.Text.Encoding GetEncodingType(byte[] btData)
    {
        System.Text.Encoding encData = System.Text.Encoding.Default;

        // Pure ASCII passes the UTF-8 check and gives UTF8. An empty array also passes before any
        // index is read. Input shorter than three bytes that fails the check throws when indexed.
        if (_IsUTF8Bytes(btData) == true || btData[0] == 0xef && btData[1] == 0xbb && btData[2] == 0xbf)
        {
            encData = System.Text.Encoding.UTF8;
        }
        else if (btData[0] == 0xfe && btData[1] == 0xff && btData[2] == 0)
        {
            encData = System.Text.Encoding.BigEndianUnicode;
        }
        else if (btData[0] == 0xff && btData[1] == 0xfe)
        {
            encData = System.Text.Encoding.Unicode;
        }

        return encData;
    }

    /// <summary>
    /// nBytes counts the bytes still owed by the current sequence. A lead byte's leading one bits
    /// set the length, and each continuation byte must match 10xxxxxx.
    /// </summary>
    private static bool _IsUTF8Bytes(byte[] btData)
    {
        int nBytes = 1; // 계산할 UTF-8 바이트 수
        foreach (byte val in btData)
        {
            byte bits = val;

            if (nBytes == 1)
            {
                // ASCII와 호환성을 위해서
                if (bits < 0x80)
                {
                    continue;
                }

                // 패턴을 쉽게 찾기 위해 쉬프트 연산 수행
                while ((bits <<= 1) >= 128)
                {
                    nBytes++;
                }

                // A count of 1 means a stray continuation byte. More than six leading ones is not
                // a valid lead byte.
                if (nBytes == 1 || nBytes > 6)
                {
                    return false;
                }
            }
            else
            {
                if ((bits & 0xC0) != 0x80)
                {
                    return false;
                }

                nBytes--;
            }
        }

        // Input that ends in the middle of a sequence throws rather than returning false, and
        // GetEncodingType does not catch this.
        if (nBytes > 1)
        {
            throw new System.Exception("Error byte format");
        }
        return true;
    }
}
