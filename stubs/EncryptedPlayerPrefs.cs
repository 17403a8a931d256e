// A working replacement of the outside EncryptedPlayerPrefs helper (not its code): each int is kept in PlayerPrefs
// under a hashed key beside a hash check of its value; a value that fails the check reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	const string c_salt = "cube-runner";

	public static void SetInt(string a_key, int a_value)
	{
		string key = HashedKey(a_key);
		PlayerPrefs.SetInt(key, a_value);
		PlayerPrefs.SetInt(key + "_check", Check(key, a_value));
	}

	public static int GetInt(string a_key, int a_default)
	{
		string key = HashedKey(a_key);
		int value = PlayerPrefs.GetInt(key, a_default);
		return PlayerPrefs.GetInt(key + "_check", 0) == Check(key, value) ? value : a_default;
	}

	static string HashedKey(string a_key) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(c_salt + a_key)));

	static int Check(string a_key, int a_value) => BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(a_key + ":" + a_value + ":" + c_salt)));
}
