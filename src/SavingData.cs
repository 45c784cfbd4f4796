/// <summary>
/// The game's saved values, kept through EncryptedPlayerPrefs.
/// </summary>
public static class SavingData
{
	public static int GetData(string key)
	{
		return EncryptedPlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// SoundController reads SoundEnable through this overload with a default of 1, and turns sound
	/// on when the result is 1.
	/// </summary>
	public static int GetData(string key, int defaultValue)
	{
		return EncryptedPlayerPrefs.GetInt(key, defaultValue);
	}

	/// <summary>
	/// StartGame writes FirstRun as 0 here after showing the how-to screen, which it shows only
	/// while the stored value reads 1.
	/// </summary>
	public static void SetData(string key, int value)
	{
		EncryptedPlayerPrefs.SetInt(key, value);
	}

	public static void SetData(string key, string value)
	{
		EncryptedPlayerPrefs.SetString(key, value);
	}
}
