// Stand-in for the push notification service: Run starts nothing.
namespace ZalteRex.Services.Push
{
	public static class OneSignalPushController
	{
		public static void Run()
		{
		}
	}
}
