// Stand-in for AppstoreHandler, the store page opener: opens the store URL through Application.OpenURL.
using UnityEngine;

public class AppstoreHandler
{
	private static AppstoreHandler _instance;
	public static AppstoreHandler Instance { get { return _instance ?? (_instance = new AppstoreHandler()); } }

	public void openAppInStore(string appID, string storeURL) { Application.OpenURL(storeURL); }
}
