using UnityEngine;

namespace DalmeTo
{
	/// <summary>
	/// Log wrapper; errors go to the engine log.
	/// </summary>
	public static class DEBUG
	{
		public static void LogError(object message)
		{
			Debug.LogError(message);
		}
	}
}
