/*
 * Static front that passes a JSON string straight to JSONNode.Parse and returns the node it gives
 * back.
 */
using UnityEngine;
namespace Umeng
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
