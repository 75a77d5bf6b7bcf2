using System;
using UnityEngine;

namespace ElneRex
{
	//////////////////////////////////////////////////

	/// <summary>
	/// Builds the store URLs for the app.
	/// </summary>
	internal static class URLBuilder
	{
		////////////// TEMPLATES ///////////////

		/// <summary>
		/// Android app format.
		/// </summary>
		const string app_format_android = "market://details?id={0}";
		
		/// <summary>
		/// The app format web.
		/// </summary>
		const string app_format_web = "http://play.google.com/store/apps/details?id={0}";

		/// <summary>
		/// Url for showing all the company apps on the device
		/// </summary>
		public static void ShowMoreGames()
		{
			Application.OpenURL("market://search?q=pub:ElneRex");
		}

		/// <summary>
		/// Url for opening the app in the app store
		/// This is visable to the user
		/// </summary>
		/// <returns>The app in store URL.</returns>
		/// <param name="fatApp">Fat app.</param>
		public static string GetAppInStoreURL( FatApp fatApp )
		{
			return String.Format(app_format_android, Application.bundleIdentifier);
		}

		/// <summary>
		/// We just do this for specific services...
		/// </summary>
		/// <returns>The share app URL.</returns>
		/// <param name="fatApp">Fat app.</param>
		public static string GetShareAppURL(FatApp fatApp)
		{
			return string.Format(app_format_web, Application.bundleIdentifier);
		}
	}
}
