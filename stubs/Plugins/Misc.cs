// Stand-in for small plug-ins: 2D Toolkit text mesh, EncryptedPlayerPrefs, MersenTwister RNG, CombineSkinnedMeshes, TwistedLogic tooltip namespace, AESENC helper.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	private string mText = "";
	private Color mColor = Color.white;
	private string mShownText = "";
	private Color mShownColor = Color.white;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// Changes show only once committed (the mesh is rebuilt).
	public void Commit()
	{
		mShownText = mText;
		mShownColor = mColor;
	}
}

// Stores through PlayerPrefs as they are: this stand-in has no cipher.
public static class EncryptedPlayerPrefs
{
	// The real script keeps its cipher keys here; the game only clears them.
	public static string[] keys = new string[0];

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue;
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}

// MT19937. Starts from the reference seed 5489 unless seeded.
public static class MersenTwister
{
	const int N = 624;
	const int M = 397;
	static readonly uint[] mt = new uint[N];
	static int mti = N + 1;
	static readonly object sync = new object();

	public static void Seed(uint seed)
	{
		lock (sync)
		{
			mt[0] = seed;
			for (mti = 1; mti < N; mti++)
				mt[mti] = (uint)(1812433253u * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti);
		}
	}

	static uint Next()
	{
		lock (sync)
		{
			if (mti >= N)
			{
				if (mti == N + 1)
					Seed(5489u);
				for (int k = 0; k < N; k++)
				{
					uint y = (mt[k] & 0x80000000u) | (mt[(k + 1) % N] & 0x7fffffffu);
					mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1u) != 0 ? 0x9908b0dfu : 0u);
				}
				mti = 0;
			}
			uint v = mt[mti++];
			v ^= v >> 11;
			v ^= (v << 7) & 0x9d2c5680u;
			v ^= (v << 15) & 0xefc60000u;
			v ^= v >> 18;
			return v;
		}
	}

	// min inclusive, max exclusive (min when max <= min).
	public static int RandomRange(int min, int max)
	{
		if (max <= min)
			return min;
		return min + (int)(Next() % (uint)(max - min));
	}

	// Between min and max, both inclusive.
	public static float RandomRange(float min, float max)
	{
		return min + (max - min) * (float)(Next() / 4294967295.0);
	}
}

public class CombineSkinnedMeshes : MonoBehaviour
{
	public static int VERTEX_NUMBER = 24;
	public static int BONE_NUMBER = 4;
}

namespace TwistedLogic.TooltipSystem
{
	internal class TooltipSystem
	{
	}
}

namespace AESENC
{
	// The game's tables and their file names were encrypted with keys that are not in this source. This
	// stand-in decodes nothing: the tables ship as plain XML, and a "ciphertext" is a one-way digest.
	public class AES
	{
		// Lower-case hex of SHA-256 over the UTF-8 bytes of key followed by text.
		public string AESEncrypt256(string text, string key)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes((key ?? "") + (text ?? "")));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}

		// Returns the text as it is.
		public string AESDecrypt256(string text, string key)
		{
			return text;
		}
	}
}
