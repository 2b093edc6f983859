/*
 * Persists strings as encrypted files in the app's persistent data folder, one file per key,
 * through a single SecurePlayerPrefs built in the static constructor. Reads, writes and deletes
 * log any exception and carry on.
 */
using System.IO;
using UnityEngine;

 /// <summary>
 /// Secure PlayerPrefs store to make it harder to hack due the usage of AES and passwords.
 /// </summary>
public static class SecurePlayerPrefsPersistor
{
	private static SecurePlayerPrefs securePlayerPrefs;

	static SecurePlayerPrefsPersistor()
	{
		// Runs once before first use. This salt has 20 characters, so the length check passes.
		securePlayerPrefs = new SecurePlayerPrefs("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER_20C");
	}

	/// <summary>
	/// For example, key "score" maps to keychain-score.dat inside persistentDataPath.
	/// </summary>
	private static string GetFullPath(string key)
	{
		return Path.Combine(
			Application.persistentDataPath,
			string.Format("keychain-{0}.dat", key)
		);
	}

	public static string GetString(string key)
	{
		try
		{
			string path = GetFullPath(key);

			if (File.Exists(path))
			{
				var bytes = File.ReadAllBytes(path);
				var dataBytes = securePlayerPrefs.Decrypt(bytes);
				return System.Text.Encoding.UTF8.GetString(dataBytes);
			}

			// A missing file, a failed read and a stored empty string all return empty.
			return string.Empty;
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
			return string.Empty;
		}
	}

	public static void SetString(string key, string value)
	{
		try
		{
			string path = GetFullPath(key);

			// Overwrites any earlier file for this key.
			File.WriteAllBytes(path, securePlayerPrefs.Encrypt(System.Text.Encoding.UTF8.GetBytes(value)));
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
	}

	public static void Delete(string key)
	{
		try
		{
			string path = GetFullPath(key);

			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}
}
