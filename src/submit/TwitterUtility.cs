/*
 * Opens the tweet compose page with the given text, escaped so that spaces, ampersands and '#'
 * stay part of the text.
 */
using UnityEngine;

namespace submit
{
	//ツイート画面を開く
	public static class TwitterUtility
	{
		private const string TWEET_URL = "https://twitter.com/intent/tweet?text=";

		//本文を入れたツイート画面を開く
		public static void tweet(string text)
		{
			Application.OpenURL(TWEET_URL + System.Uri.EscapeDataString(text));
		}
	}
}
