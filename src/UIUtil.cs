using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers the screens share: save-data encryption, the mission a story part clears, and the
/// item cache after a reward.
/// </summary>
public static class UIUtil
{
	const int IV_SIZE = 16;

	/// <summary>
	/// Encrypts text with AES (CBC) under a key made from the key string (its SHA-256). The result
	/// is Base64 of a fresh IV followed by the cipher text.
	/// </summary>
	public static string EncryptString(string text, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			byte[] iv = aes.IV;
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
			byte[] data = new byte[IV_SIZE + cipher.Length];
			Array.Copy(iv, data, IV_SIZE);
			Array.Copy(cipher, 0, data, IV_SIZE, cipher.Length);
			return Convert.ToBase64String(data);
		}
	}

	/// <summary>
	/// Decrypts what EncryptString made with the same key string. Text that is not such data gives
	/// "", so a damaged save reads as no value; data made with another key gives "" or other text.
	/// </summary>
	public static string DecryptString(string text, string key)
	{
		byte[] data;
		try
		{
			data = Convert.FromBase64String(text);
		}
		catch (FormatException)
		{
			return string.Empty;
		}
		// The IV and at least one cipher block.
		if (data.Length < IV_SIZE * 2)
		{
			return string.Empty;
		}
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			try
			{
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, IV_SIZE, data.Length - IV_SIZE),
					new ReadOnlySpan<byte>(data, 0, IV_SIZE));
				return Encoding.UTF8.GetString(plain);
			}
			catch (CryptographicException)
			{
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// The open mission that reading the part of the chapter of the story (label = story id) clears,
	/// leaving out the ids in done (null: none); -1 when there is none. The last chapter of a main
	/// volume's second half passes its end state as the chapter.
	/// </summary>
	public static int GetStoryMissionID(string label, string chapter, string part, List<int> done)
	{
		MissionDictionary missions = DataBase.Inst().User().Mission();
		if (missions == null)
		{
			return -1;
		}
		foreach (int id in missions.Keys)
		{
			if (done != null && done.Contains(id))
			{
				continue;
			}
			MissionInfo info = missions[id];
			if (info.storyid == label && info.chapter == chapter && info.part == part)
			{
				return id;
			}
		}
		return -1;
	}

	/// <summary>
	/// Raises the player's count of a reward item by one. The game keeps no per-item counts (the
	/// player's data holds only silver, tickets, points and story tickets, which the reward dialog
	/// updates itself), so there is nothing to raise; the item is logged.
	/// </summary>
	public static void UpdateUserItemCache(int itemType, string itemId)
	{
		NADebug.Log("UpdateUserItemCache:" + itemType + "/" + itemId);
	}
}
