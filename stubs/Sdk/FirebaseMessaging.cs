// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): push is a device service, so no
// token is ever received.
using System;

namespace Firebase.Messaging
{
	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
	}
}
