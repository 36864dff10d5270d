/*
 * Builds named data sheets from game data and fills caller-supplied lists from text files.
 * LoadBinary reads a versioned binary file of sheets, columns and typed elements. LoadText and
 * LoadText_String parse one tab-separated table whose first two non-blank lines give column names
 * and types. The LoadTextList family parses key/value or plain line lists into the caller's
 * collection. Every load path clears the sheet dictionary before parsing, so earlier sheets only
 * survive a load that fails before its Clear call; FindSheet and AddDataSheet then read and extend
 * that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

//-----------------------------------------------------------------------
public class fcDataLoader
{
    /// <summary>
    /// Version read from the head of the binary file. Only LoadBinary sets it and Clear does not
    /// reset it, so after a text load it still holds the last binary version or 0.
    /// </summary>
    private int _iDataVersion;
    /// <summary>
    /// Sheets by name. Loading uses Add, so a second sheet with the same name throws inside the
    /// load; AddDataSheet skips such a sheet instead.
    /// </summary>
    private Dictionary<string, fcDataSheet> _DataList = new Dictionary<string, fcDataSheet>();
    //-----------------------------------------------------------------------
    //                        Common Action
    //-----------------------------------------------------------------------
    public fcDataLoader()
    {
    }
    //-----------------------------------------------------------------------
    public int p_iDataVersion
    {
        get
        {
            return _iDataVersion;
        }
    }
    //-----------------------------------------------------------------------
    public void Clear()
    {
        // Empties only the sheet dictionary; the version number is kept.
        _DataList.Clear();
    }
    //-----------------------------------------------------------------------
    public bool LoadBinary(string path)
    {
        // Load Binary Data
        byte[] Buffer = null;
        // The file manager fills Buffer through the out parameter; a missing or empty file is
        // reported as false just below.
        fcSingleton<fcLocalFileManager>.Instance.Load(path, out Buffer);

        if (Buffer == null || Buffer.Length == 0)
        {
            return false;
        }

        // Clearing happens only once a usable buffer is in hand, so a failed read keeps the
        // previous sheets.
        Clear();

        MemoryStream tMemoryStream = new MemoryStream(Buffer);
        BinaryReader tBinaryReader = new BinaryReader(tMemoryStream);

        // The layout is read little-endian, as BinaryReader defines. It starts with an int32
        // version and an int32 sheet count. Each sheet has a name and an int32 column count. Each
        // column has a name, an int32 type and an int32 element count. Each element has an int32
        // key followed by a value whose width depends on the column type.
        try
        {
            // Version 번호 읽기
            _iDataVersion = tBinaryReader.ReadInt32();
            
            // SheetList Count
            int iSheetCount = tBinaryReader.ReadInt32();
            for (int i = 0; i < iSheetCount; i++)
            {
                // Sheet 정보 읽기
                fcDataSheet tDataSheet = new fcDataSheet();
                tDataSheet.m_strName = fcUtil.ReadString(tBinaryReader, true);

                // Colum Count
                int iColumCount = tBinaryReader.ReadInt32();
                for (int j = 0; j < iColumCount; j++)
                {
                    fcDataColum tDataColum = new fcDataColum();

                    tDataColum.m_strName = fcUtil.ReadString(tBinaryReader, true);
                    // The raw int32 is cast straight to the enum, with no check that it names a
                    // defined member.
                    tDataColum.m_DataType = (fcE_DATA_TYPE)tBinaryReader.ReadInt32();

                    // element count
                    int iElementCount = tBinaryReader.ReadInt32();
                    for (int k = 0; k < iElementCount; k++)
                    {
                        // Each element is a key plus one value. INT reads 4 bytes, STRING and
                        // STRINGTRANS read a string, FLOAT reads 4 bytes, BOOL reads 1 byte and
                        // LONG reads 8 bytes. Any other type reads nothing after the key.
                        fcDataElement tDataElement = new fcDataElement();

                        // key
                        tDataElement.m_Key = tBinaryReader.ReadInt32();

                        // Load
                        switch (tDataColum.m_DataType)
                        {
                            case fcE_DATA_TYPE.INT:
                                {
                                    tDataElement.m_Data = tBinaryReader.ReadInt32();
                                }
                                break;
                            case fcE_DATA_TYPE.STRING:
                            case fcE_DATA_TYPE.STRINGTRANS:
                                {
                                    string strData = fcUtil.ReadString(tBinaryReader, true);
                                    tDataElement.m_Data = strData;
                                }
                                break;
                            case fcE_DATA_TYPE.FLOAT:
                                {
                                    tDataElement.m_Data = tBinaryReader.ReadSingle();
                                }
                                break;
                            case fcE_DATA_TYPE.BOOL:
                                {
                                    tDataElement.m_Data = tBinaryReader.ReadBoolean();
                                }
                                break;
                            case fcE_DATA_TYPE.LONG:
                                {
                                    tDataElement.m_Data = tBinaryReader.ReadInt64();
                                }
                                break;
                        }

                        tDataColum.AddData(tDataElement);
                    }

                    tDataSheet.AddColum(tDataColum);
                }

                // A repeated sheet name makes Add throw, and the catch below turns that into a
                // false result.
                _DataList.Add(tDataSheet.m_strName, tDataSheet);
            }
        }
        catch (Exception)
        {
            // Any exception, such as reading past the end of the buffer, ends the load with false.
            // Sheets already added and the version just read stay in place.
            return false;
        }
        return true;
    }
    //-----------------------------------------------------------------------
    public bool LoadText(string strFileName)
    {
        string strLoadText = fcSingleton<fcResourceManager>.Instance.LoadText(strFileName);
        // Only an empty result counts as failure, and the current sheets are then left untouched
        // because Clear runs later, inside LoadText_String.
        if (strLoadText.Length == 0)
        {
            return false;
        }

        // The file name becomes the sheet name, so FindSheet must later be called with the same
        // string.
        LoadText_String(strFileName, strLoadText);
        return true;
    }
    //-----------------------------------------------------------------------
    public void LoadText_String(string file_name, string strLoadText)
    {
        Clear();

        StringReader sr = new StringReader(strLoadText);
        int iLine = 0;
        int iElementCount = 0;
        string strLine;
        List<string> lContents = new List<string>();
        // Holds every column in header order. The type row and each data row find their column by
        // position, so field N of any row belongs to header field N.
        List<fcDataColum> lExceptIndex = new List<fcDataColum>();
        // Columns whose type parses to NONE. They still take part in position lookup while rows
        // are read and are only dropped once the whole text is parsed.
        List<fcDataColum> lRemoveColumn = new List<fcDataColum>();
        fcDataSheet dataSheet = new fcDataSheet();
        dataSheet.m_strName = file_name;
        while ((strLine = sr.ReadLine()) != null)
        {
            // Blank lines are skipped before iLine advances, so they never count as the header or
            // type row.
            if (strLine.Length <= 0)
                continue;

            lContents.Clear();
            // lContents is reused for every line and emptied first, so it only ever holds the
            // current line's fields.
            string_Expension.ReadSubStringByTab(strLine, ref lContents);

            if (iLine == 0)
            {
                //1st Line = DataTable Colum
                foreach (string strInfo in lContents)
                {
                    fcDataColum column = new fcDataColum();
                    column.m_strName = strInfo;

                    lExceptIndex.Add(column);
                }
            }
            else if (iLine == 1)
            {
                int column_index = 0;
                //2nd Line = DataTable Colum Type
                foreach (string strType in lContents)
                {
                    string strJustString = strType.Trim();

                    // The type text is trimmed before matching, so surrounding spaces do not turn
                    // a valid type into NONE.
                    lExceptIndex[column_index].m_DataType = GetDataType(strJustString);

                    if (lExceptIndex[column_index].m_DataType == fcE_DATA_TYPE.NONE)
                    {//잘못된 타입 또는 주석으로 판정된 컬럼.
                        lRemoveColumn.Add(lExceptIndex[column_index]);
                    }

                    column_index++;
                }
            }
            else
            {
                int column_index = 0;
                // The key restarts at 0 on every row and is only replaced when an INT column named
                // exactly "Key" is read; columns to its left are stored under 0. Example: header
                // Key and Name with types int and string, and the row 5<tab>Sword, stores 5 in Key
                // and "Sword" in Name, both under key 5.
                int key = 0;
                foreach (string strInfo in lContents)
                {
                    fcDataColum pClumInfo = lExceptIndex[column_index];

                    if (pClumInfo.m_DataType != fcE_DATA_TYPE.NONE)//데이터 타입이 없는 컬럼은 제외.
                    {
                        fcDataElement pDataElement = new fcDataElement();
                        // element count
                        switch (pClumInfo.m_DataType)
                        {
                            case fcE_DATA_TYPE.INT:
                                {
                                    // Convert.ToInt32 throws FormatException on text that is not
                                    // an integer. Nothing here catches it, so the exception leaves
                                    // this method after Clear has already emptied the sheet
                                    // dictionary.
                                    pDataElement.m_Data = System.Convert.ToInt32(strInfo);

                                    if (pClumInfo.m_strName == "Key")// 키값 찾기(반드시 첫줄이 인덱스의 첫줄이야 한다.)
                                    {
                                        key = (int)pDataElement.m_Data;
                                    }                                    
                                }
                                break;
                            case fcE_DATA_TYPE.STRING:
                            case fcE_DATA_TYPE.STRINGTRANS:
                                {
                                    pDataElement.m_Data = strInfo;
                                }
                                break;
                            case fcE_DATA_TYPE.FLOAT:
                                {
                                    // Convert.ToSingle parses using the invariant culture's decimal
                                    // separator.
                                    pDataElement.m_Data = System.Convert.ToSingle(strInfo, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;
                            case fcE_DATA_TYPE.BOOL:
                                {
                                    // Convert.ToBoolean accepts only "True" or "False" in any
                                    // letter case, with surrounding white space allowed; text such
                                    // as 1 or yes throws.
                                    pDataElement.m_Data = System.Convert.ToBoolean(strInfo);
                                }
                                break;
                            case fcE_DATA_TYPE.LONG:
                                {
                                    pDataElement.m_Data = System.Convert.ToInt64(strInfo);
                                }
                                break;
                        }

                        pDataElement.m_Key = key;
                        pClumInfo.m_DataList.Add(key, pDataElement);
                    }
                    column_index++;
                }
                iElementCount++;
            }
            iLine++;
        }
        // NONE columns are only dropped now, which keeps the positions used during parsing stable;
        // the remaining columns go into the sheet in header order.
        foreach(fcDataColum remove in lRemoveColumn)
        {
            lExceptIndex.Remove(remove);
        }
        foreach (fcDataColum column in lExceptIndex)
        {
            dataSheet.AddColum(column);
        }
        // The sheet is stored under file_name, and the Clear at the start means no earlier sheet
        // can collide with it.
        _DataList.Add(dataSheet.m_strName, dataSheet);
        sr.Close();
    }
    //-----------------------------------------------------------------------
    public bool LoadTextList(string strFileName, ref Dictionary<int, string> stringList, ref string strError)
    {
        string strLoadText = fcSingleton<fcResourceManager>.Instance.LoadText(strFileName);
        if (strLoadText.Length == 0)
        {
            return false;
        }

        return LoadText_String(strLoadText, ref stringList, strFileName, ref strError);
    }
    public bool LoadTextList(string strFileName, ref List<string> stringList, ref string strError)
    {
        if (LoadTextList(strFileName, ref stringList) == false)
        {
            // Only this overload writes strError; the List overload it calls just returns false.
            strError = "Error LoadText : " + strFileName;
            return false;
        }

        return true;
    }
    //-----------------------------------------------------------------------
    public bool LoadText_String(string strText, ref Dictionary<int, string> stringList, string strFileName, ref string strError)
    {
        // Both the loader's sheets and the caller's dictionary are emptied first. On a false
        // return the dictionary holds only the lines parsed before the failing one.
        Clear();
        stringList.Clear();

        StringReader sr = new StringReader(strText);
        string strLine;
        string strKey;

        int iIndex = 0;
        while ((strLine = sr.ReadLine()) != null)
        {
            if (strLine.Length <= 0)
                continue;

            // Only a ';' in the first column marks a comment; a ';' later in the line is kept as
            // text.
            iIndex = strLine.IndexOf(";"); // 주석처리면 무시한다.
            if (iIndex == 0)
            {
                continue;
            }

            iIndex = strLine.IndexOf("\t");
            // Every non-comment line must contain a tab. The first line without one stops the
            // whole parse with an error naming the file and the line.
            if (iIndex == -1)
            {
                strError = "Error LoadText(Not found Tab!) : " + strFileName + "(" + strLine + ")";
                return false;
            }

            // The key is the text before the first tab, and the value is everything after it with
            // every tab removed. Example: the line name<tab>A<tab>B gives key name and value AB.
            strKey = strLine.Substring(0, iIndex);
            strLine = strLine.Substring(iIndex);

            strLine = strLine.Replace("\t", string.Empty);
            // Entries are keyed by the key string's GetHashCode, so lookups must hash the same
            // way. Two different keys with equal hashes are reported as duplicates.
            if (stringList.ContainsKey(strKey.GetHashCode()))
            {
                strError = "Error Duplicate key : " + strFileName + "(" + strLine + ")";
                return false;
            }
            stringList.Add(strKey.GetHashCode(), strLine);
        }

        sr.Close();
        return true;
    }
    //-----------------------------------------------------------------------
    public bool LoadTextList(string strFileName, ref List<string> stringList)
    {
        string strLoadText = fcSingleton<fcResourceManager>.Instance.LoadText(strFileName);
        if (strLoadText.Length == 0)
        {
            return false;
        }

        return LoadTextList_String(strLoadText, ref stringList, strFileName);
    }
    //-----------------------------------------------------------------------
    public bool LoadTextList_String(string strText, ref List<string> stringList, string strFileName)
    {
        // Clears the sheets and the caller's list, then appends each kept line in file order; this
        // parser never returns false.
        Clear();
        stringList.Clear();

        StringReader sr = new StringReader(strText);
        string strLine;
        int iIndex = 0;
        while ((strLine = sr.ReadLine()) != null)
        {
            if (strLine.Length <= 0)
                continue;

            iIndex = strLine.IndexOf(";"); // 주석처리면 무시한다.
            if (iIndex == 0)
            {
                continue;
            }

            iIndex = strLine.IndexOf("\t");
            // Lines that begin with a tab are skipped, as are blank lines and ';' lines; a tab
            // anywhere else stays in the text.
            if (iIndex == 0)
            {
                continue;
            }

            iIndex = strLine.IndexOf("\\n");
            if (iIndex != -1)
            {
                // The two-character sequence backslash-n in the file becomes a real newline in the
                // stored string.
                strLine = strLine.Replace("\\n", "\n");
            }

            stringList.Add(strLine);
        }

        sr.Close();
        return true;
    }

    //-----------------------------------------------------------------------
    // Inline Function
    //-----------------------------------------------------------------------
    private fcE_DATA_TYPE GetDataType(string strType)
    {
        // Matching is exact and case-sensitive, so "Int" or "stringtrans" fall through to NONE and
        // their column is dropped.
        if (strType == "int")
        {
            return fcE_DATA_TYPE.INT;
        }
        else if (strType == "string")
        {
            return fcE_DATA_TYPE.STRING;
        }
        else if (strType == "float")
        {
            return fcE_DATA_TYPE.FLOAT;
        }
        else if (strType == "bool")
        {
            return fcE_DATA_TYPE.BOOL;
        }
        else if (strType == "none")
        {
            return fcE_DATA_TYPE.NONE;
        }
        else if (strType == "stringTrans")
        {
            return fcE_DATA_TYPE.STRINGTRANS;
        }
        else if (strType == "long")
        {
            return fcE_DATA_TYPE.LONG;
        }

        return fcE_DATA_TYPE.NONE;
    }
    //-----------------------------------------------------------------------
    public fcDataSheet FindSheet(string strName)
    {
        fcDataSheet tSheet = null;
        // Returns null for an unknown name instead of throwing.
        if (_DataList.TryGetValue(strName, out tSheet) == false)
        {
            return null;
        }
        return tSheet;
    }

    //-----------------------------------------------------------------------
    public void AddDataSheet(fcDataSheet dataSheet)
    {
        // When a sheet of that name already exists, the new one is silently ignored and the first
        // one stays.
        if (FindSheet(dataSheet.m_strName) == null)
        {
            _DataList.Add(dataSheet.m_strName, dataSheet);
        }
    }
    //-----------------------------------------------------------------------
}
