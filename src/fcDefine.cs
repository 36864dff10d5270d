/*
 * Two shared colours, each built once from a packed hex value through NGUIMath.HexToColor.
 */
using UnityEngine;

public static class fcDefine
{
    public static class fcColor
    {
        public readonly static Color pkGreen = NGUIMath.HexToColor(0x4CD233FF);
        public readonly static Color pkRed = NGUIMath.HexToColor(0xF4B226FF);
    }
}
