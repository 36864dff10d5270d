/*
 * Colours the vertices of an NGUI sprite with a per-corner gradient. Simple sprites give each of
 * the four corners its own colour, and sliced sprites blend between the top and bottom gradient
 * colours from the base class. All other sprite types colour vertex rows 0–1 with the bottom-right
 * colour and rows 2–3 with the bottom-left colour. Each vertex colour is the widget's own colour
 * multiplied by the chosen gradient colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIGradientSprite : UISprite
{
    [HideInInspector][SerializeField] protected Color mGradientLeftTop = Color.white;
    [HideInInspector][SerializeField] protected Color mGradientRightTop = Color.white;
    /// <summary>
    /// The bottom corners default to 70% grey, so the sprite darkens toward the bottom unless the
    /// colours are changed.
    /// </summary>
    [HideInInspector][SerializeField] protected Color mGradientLeftBottom = new Color(0.7f, 0.7f, 0.7f);
    [HideInInspector][SerializeField] protected Color mGradientRightBottom = new Color(0.7f, 0.7f, 0.7f);

    protected override void AddVertexColours(List<Color> cols, ref Color color, int x, int y)
    {
        if (mType == Type.Simple)
        {
            // For a simple quad, x and y are 1 on the left and bottom edges and 2 on the right and
            // top edges.
            if (y == 1 && x == 1)
            {
                cols.Add(color * mGradientLeftBottom);
            }
            else if (y == 2 && x == 1)
            {
                cols.Add(color * mGradientLeftTop);
            }
            else if (y == 2 && x == 2)
            {
                cols.Add(color * mGradientRightTop);
            }
            else if (y == 1 && x == 2)
            {
                cols.Add(color * mGradientRightBottom);
            }
        }
        else if (mType == Type.Sliced)
        {
            // In the sliced branch, the bottom-left corners take the bottom colour and the
            // top-right corners the top colour. The two mixed corners take the 50/50 mix of top
            // and bottom times the base colour.
            if (y <= 1 && x <= 1) {
                cols.Add(color * mGradientBottom);
            }
            else if (y >= 2 && x <= 1) {
                cols.Add(color * Color.Lerp(mGradientTop, mGradientBottom, 0.5f));
            }
            else if (y <= 1 && x >= 2) {
                cols.Add(color * Color.Lerp(mGradientTop, mGradientBottom, 0.5f));
            }
            else if (y >= 2 && x >= 2) {
                cols.Add(color * mGradientTop);
            }
            else {
                cols.Add(color * Color.cyan);
            }
        }
        else if (y == 0 || y == 1) 
        {
            cols.Add(color * mGradientRightBottom);
        }
        else if (y == 2 || y == 3) 
        {
            cols.Add(color * mGradientLeftBottom);
        }
    }
}
