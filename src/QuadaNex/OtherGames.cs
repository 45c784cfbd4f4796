namespace QuadaNex
{
	/// <summary>
	/// The "other games" button: shown when URLS lists another app, opens it in the store.
	/// </summary>
	public class OtherGames : MonoSingleton<OtherGames>
	{
		public bool ShowButton()
		{
			return URLS.Instance.OTHER_APP_GOOGLE_ID != null && URLS.Instance.OTHER_APP_GOOGLE_ID.Length > 0;
		}

		public void OnOtherGamesButton()
		{
			if (ShowButton())
			{
				NativeAndroid.Instance.OpenOtherApp(URLS.Instance.OTHER_APP_GOOGLE_ID[0], URLS.Instance.OTHER_APP_GOOGLE_URL[0]);
			}
		}
	}
}
