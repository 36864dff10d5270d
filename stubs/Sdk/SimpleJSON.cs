// Stand-in for SimpleJSON's JSONNode, as src/Umeng/JSON.cs uses it: Parse reads the text with
// System.Text.Json and keeps the parsed value.
using System.Text.Json;

public class JSONNode
{
	private readonly JsonElement _value;

	private JSONNode(JsonElement value) { _value = value; }

	public static JSONNode Parse(string aJSON)
	{
		using (JsonDocument doc = JsonDocument.Parse(aJSON))
		{
			return new JSONNode(doc.RootElement.Clone());
		}
	}

	public override string ToString() { return _value.GetRawText(); }
}
