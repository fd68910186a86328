// Stand-in for the Facebook SDK: analytics are not reached; nothing initialises it.
namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized => false;

		public static void LogAppEvent(string logEvent)
		{
		}
	}
}
