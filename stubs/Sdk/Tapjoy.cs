// Stand-in for the Tapjoy Unity plugin (namespace Tapjoy): records nothing and never has an offer
// to show.
namespace Tapjoy
{
	public static class Tapjoy
	{
		public static void Connect() { }
		public static void SetUserID(string userId) { }
		public static void SetUserLevel(int userLevel) { }
	}

	public class TJPlacement
	{
		private TJPlacement() { }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(); }

		public void RequestContent() { }
		public bool IsContentAvailable() { return false; }
		public void ShowContent() { }
	}
}
