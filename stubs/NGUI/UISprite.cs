// Stand-in for NGUI's UIBasicSprite, UISprite and UITexture: sprite and texture widgets that keep their sprite name,
// texture and gradient colours.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced }

	protected Type mType = Type.Simple;
	protected Color mGradientTop = Color.white;
	protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public bool applyGradient;

	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }

	// Colour of the vertex at column x, row y when geometry is built; nothing is drawn here, so nothing calls it.
	protected virtual void AddVertexColours(List<Color> cols, ref Color color, int x, int y)
	{
		cols.Add(color);
	}
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}
