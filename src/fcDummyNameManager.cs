/*
 * Turns stored player names into display names. A name carrying the #@ marker is read as a number
 * and mapped onto a name from the list Load reads from DummyNameList.txt. Any other non-empty name
 * is returned unchanged, and empty or unusable input gets the GT_Name_AI text. Load must succeed
 * before marked names are resolved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------------
public class fcDummyNameManager : fcSingleton<fcDummyNameManager>
{
    private List<string> _dummy_name_list = new List<string>();

    //-----------------------------------------------------------------------
    public fcDummyNameManager()
    {
    }

    //-----------------------------------------------------------------------
    public string GetDummyName(string name)
    {
        if( name.Length > 0 )
        {
            if( name.Contains( "#@" ) )
            {
                // Every #@ occurrence is removed and the remainder must parse as an int; a failed
                // parse returns the AI text.
                name = name.Replace( "#@", string.Empty );

                int iAccNo = 0;
                try
                {
                    iAccNo = Convert.ToInt32( name );
                }
                catch
                {
                    return fcSingleton<fcGameText>.Instance.GetText( "GT_Name_AI", true );
                }

                if( iAccNo > 0 )
                {
                    // Maps n to list index (n - 1) mod count. Example: with 10 names, 1 gives 0,
                    // 10 gives 9 and 23 gives 2. A zero or negative number falls through to the AI
                    // text, and an empty list throws DivideByZeroException here.
                    int index_key = iAccNo % _dummy_name_list.Count;
                    if( index_key == 0 )
                    {
                        index_key = _dummy_name_list.Count - 1;
                    }
                    else
                    {
                        index_key--;
                    }

                    return _dummy_name_list[index_key];
                }
            }
            else
            {
                return name;
            }
        }

        return fcSingleton<fcGameText>.Instance.GetText("GT_Name_AI", true);
    }

    //-----------------------------------------------------------------------
    public bool Load()
    {
        string strFileName = "DummyNameList.txt";
        string strLoadText = fcSingleton<fcResourceManager>.Instance.LoadText(strFileName);
        // Empty text returns false and keeps the current list.
        if (strLoadText.Length == 0)
        {
            return false;
        }

        _dummy_name_list = string_Expension.GetSplitStringList(strLoadText);

        return true;
    }
}
