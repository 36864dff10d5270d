// Stand-in for the Umeng analytics plugin (Umeng.Analytics): records nothing.
namespace Umeng
{
	public static class Analytics
	{
		public static void onPause() { }
		public static void onResume() { }
		public static void onKillProcess() { }
	}
}
