/*
 * Static helpers: Vector3 extensions that measure on the XZ plane, plus tools for render queues, a
 * reference screen size 1280 wide, NGUI text height, landscape-only autorotation and reading
 * length-prefixed strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

#region Expansion
public static class Vector3_Expension
{

    /// <summary>
    /// Y is ignored. For example, (0,5,0) to (3,0,4) gives 5.
    /// </summary>
    public static float GetDistance2D(this Vector3 strOrg, Vector3 dest)
    {
        Vector2 org = new Vector2(strOrg.x, strOrg.z);
        Vector2 dst = new Vector2(dest.x, dest.z);
        return (dst - org).magnitude;
    }

    public static Vector2 GetDir2D(this Vector3 strOrg, Vector3 dest)
    {
        Vector2 org = new Vector2(strOrg.x, strOrg.z);
        Vector2 dst = new Vector2(dest.x, dest.z);
        // The result is not normalized. Its x comes from x and its y comes from z.
        return (dst - org);
    }
}
#endregion

public static class fcUtil
{
    public static void SetRenderQueue(GameObject target, int rq)
    {
        // The target's own renderers are included. Using materials (not sharedMaterials) changes
        // per-renderer instances.
        Renderer[] renderers = target.transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            foreach (Material mat in renderer.materials)
            {
                mat.renderQueue = rq;
            }
        }
    }


    public static Vector2 GetRevisionScreenSize()
    {
        // For a 1920x1080 screen, 1920/1280 = 1.5 and 1080/1.5 = 720, so this returns (1280, 720).
        return new Vector2(1280f, Screen.height / (Screen.width / 1280f));
    }

    public static float GetTextHeight(string arg, UILabel target_label)
    {
        // Loads the label's font and size settings into NGUIText before wrapping and measuring.
        target_label.UpdateNGUIText();

        float text_hight = 0.0f;
        StringBuilder builder = new StringBuilder(arg);
        while (builder.Length > 0)
        {
            string line;
            NGUIText.WrapText(builder.ToString(), out line, false, false, false);
            text_hight += NGUIText.CalculatePrintedSize(line).y;
            // Each pass removes as many characters from the front as the wrapped line holds, until
            // no text is left.
            builder.Remove(0, line.Length > builder.Length ? builder.Length : line.Length);
        }
        
        return text_hight;
    }

    public static void ScreenRotation()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;

        Screen.autorotateToLandscapeLeft    = true;
        Screen.autorotateToLandscapeRight   = true;
        Screen.autorotateToPortrait         = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    public static string ReadString( BinaryReader binaryReader, bool bUnicode = true)
    {
        int nType = 2;
        if (!bUnicode)
            nType = 1;


        // The prefix counts characters. Unicode reads 2 bytes each as UTF-16 little-endian, so a
        // prefix of 5 reads 10 bytes.
        int length = binaryReader.ReadInt32() * nType;

        byte[] data = binaryReader.ReadBytes(length);
        string strText;
        if( bUnicode )
        {
            var str = new UnicodeEncoding();
            strText = str.GetString(data);
        }
        else
        {
            // Bytes above 127 decode as '?'.
            var str = new ASCIIEncoding();
            strText = str.GetString(data);
        }

        return strText;
    }
}
