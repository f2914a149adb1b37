// Stand-in for the Facebook sign-in SDK: no network; a login exists only when the BIG2_FB_TOKEN setting holds a token.
using System;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}
	}

	public class AccessToken
	{
		public string UserId { get; private set; }
		public string TokenString { get; private set; }

		public static AccessToken CurrentAccessToken
		{
			get
			{
				string token = Environment.GetEnvironmentVariable("BIG2_FB_TOKEN");
				if (string.IsNullOrEmpty(token)) return null;
				return new AccessToken { UserId = "fb-" + token, TokenString = token };
			}
		}
	}
}
