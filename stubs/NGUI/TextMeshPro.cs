// Stand-in for TextMeshPro's TMP_Text and TextMeshPro (3D text): they keep their text and colour.
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
