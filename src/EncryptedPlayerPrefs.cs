using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps each value in PlayerPrefs beside a check made from the private key, one key of the list
/// and the value; a value changed behind its back fails the check and reads as missing.
/// </summary>
public static class EncryptedPlayerPrefs
{
	private const string CheckSuffix = "_check";

	public static string SetPrivatKey = string.Empty;
	public static string[] keys = new string[0];

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + CheckSuffix) == MakeCheck(key, PlayerPrefs.GetString(key));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value;
		return HasKey(key) && int.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + CheckSuffix, MakeCheck(key, value));
	}

	/// <summary>
	/// MD5 of the private key, the saved key, the value and a key of the list picked by the saved
	/// key's characters.
	/// </summary>
	private static string MakeCheck(string key, string value)
	{
		var salt = string.Empty;
		if (keys != null && keys.Length > 0)
		{
			var sum = 0;
			foreach (var c in key)
			{
				sum += c;
			}
			salt = keys[sum % keys.Length];
		}

		using (var md5 = MD5.Create())
		{
			var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(SetPrivatKey + key + value + salt));
			var check = new StringBuilder();
			foreach (var b in hash)
			{
				check.Append(b.ToString("x2"));
			}
			return check.ToString();
		}
	}
}
