/*
 * Encrypts and decrypts byte arrays with AES, using a key and IV derived once in the constructor
 * from a password and a 20-character salt. Each public EncryptN or DecryptN method runs its input
 * through a CryptoStream into a MemoryStream under one shared lock and returns the resulting
 * bytes. Every getter hands back a single cached encryptor or decryptor, so all encrypt methods
 * give the same ciphertext for a given input and any decrypt method reverses it. Instances built
 * from the same password and salt derive the same key and IV, so they can read each other's
 * output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public sealed class SecurePlayerPrefs
{
	/// <summary>
	/// ASCII bytes of the salt, one byte per character for ASCII text, so a 20-character ASCII salt
	/// gives 20 bytes.
	/// </summary>
	private readonly byte[] saltStringBytes;
	private readonly string password;
	/// <summary>
	/// Holds the derived key and IV. Every transform is created from it, and the constructor sets
	/// it before any Encrypt or Decrypt call can run.
	/// </summary>
	private Aes aes;
	/// <summary>
	/// Single cached encrypt transform shared by all seven Encryptor getters. It is only read or
	/// replaced inside operationLock.
	/// </summary>
	private ICryptoTransform encryptor;
	/// <summary>
	/// Single cached decrypt transform shared by all five Decryptor getters, also only touched
	/// inside operationLock.
	/// </summary>
	private ICryptoTransform decryptor;
	/// <summary>
	/// Serialises every encrypt and decrypt call, because they share the cached transforms in
	/// encryptor and decryptor, which two concurrent streams would otherwise drive at once.
	/// </summary>
	private readonly object operationLock = new object();

	public SecurePlayerPrefs(string password, string salt)
	{
		// A null salt throws NullReferenceException here. Any other length, for example 16 or 21,
		// throws before any key is derived.
		if (salt.Length != 20)
			throw new Exception("Invalid salt length. Must be 20");

		this.password = password;

		saltStringBytes = Encoding.ASCII.GetBytes(salt);

		// PBKDF2 with its default settings. The output depends only on password and salt, so the
		// same pair yields the same key and IV in every run.
		var key = new Rfc2898DeriveBytes(this.password, saltStringBytes);
		aes = new AesManaged();
		// AesManaged defaults to a 256-bit key and a 128-bit block, so this takes 256 / 8 = 32
		// bytes.
		aes.Key = key.GetBytes(aes.KeySize / 8);
		// Takes the next 128 / 8 = 16 bytes of the same derived stream, following on from the
		// key's bytes. The IV is then fixed for every encryption this instance performs.
		aes.IV = key.GetBytes(aes.BlockSize / 8);
	}

	/// <summary>
	/// Uses Encryptor4, the shared encryptor. Default AES settings pad with PKCS7 to whole 16-byte
	/// blocks: 5 bytes become 16, 16 bytes become 32, and an empty array becomes 16. A null array
	/// throws at .Length.
	/// </summary>
	public byte[] Encrypt(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				// The local named encryptor is the CryptoStream, not the field. Leaving this using
				// block flushes the final padded block, so reading the MemoryStream inside it
				// would miss that block.
				using (var encryptor = new CryptoStream(encryptStream, Encryptor4, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				// ToArray still works after the CryptoStream has closed the MemoryStream, which is
				// why the bytes are read here, after the inner block ends.
				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Reverses any Encrypt method, because every Decryptor getter returns the one shared decryptor
	/// built from the same key and IV.
	/// </summary>
	public byte[] Decrypt(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				// Disposing this stream processes the last block and strips the padding. Input
				// whose length is not a multiple of 16, or that was made with another password or
				// salt, can throw CryptographicException here.
				using (var decryptor = new CryptoStream(decryptStream, Decryptor5, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	/// <summary>
	/// Same pipeline as Encrypt but through Encryptor2, which returns the same field, so the output
	/// for a given input is identical.
	/// </summary>
	public byte[] Encrypt2(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor2, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Goes through Encryptor, the same shared transform as every other encrypt method.
	/// </summary>
	public byte[] Encrypt3(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Uses Encryptor3 rather than Encryptor4. The numbers need not match, since all getters return
	/// the same field.
	/// </summary>
	public byte[] Encrypt4(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor3, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Decrypts through Decryptor2 and reverses the output of any EncryptN on this instance.
	/// </summary>
	public byte[] Decrypt2(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor2, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	/// <summary>
	/// Uses Decryptor4, which like every decrypt getter returns the shared decryptor field.
	/// </summary>
	public byte[] Decrypt3(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor4, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	public byte[] Decrypt4(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor3, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	/// <summary>
	/// Encrypt5 through Encryptor5 gives the same bytes as Encrypt for the same input.
	/// </summary>
	public byte[] Encrypt5(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor5, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	public byte[] Encrypt6(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor6, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Uses Decryptor5, exactly as Decrypt does, so the two are interchangeable.
	/// </summary>
	public byte[] Decrypt5(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor5, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	public byte[] Encrypt7(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor7, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Decrypt6 and Decrypt7 both use Decryptor4, the same transform as Decrypt3.
	/// </summary>
	public byte[] Decrypt6(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor4, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	public byte[] Decrypt7(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor4, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	public byte[] Encrypt8(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor4, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Uses Decryptor, the same shared transform every other decrypt method reaches.
	/// </summary>
	public byte[] Decrypt8(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	public byte[] Encrypt9(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	public byte[] Decrypt9(byte[] bytesToBeDecrypted)
	{
		lock (operationLock)
		{
			using (var decryptStream = new MemoryStream())
			{
				using (var decryptor = new CryptoStream(decryptStream, Decryptor2, CryptoStreamMode.Write))
					decryptor.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);

				var decryptedBytes = decryptStream.ToArray();

				return decryptedBytes;
			}
		}
	}

	/// <summary>
	/// Encrypt10 shares Encryptor7 with Encrypt7.
	/// </summary>
	public byte[] Encrypt10(byte[] bytesToBeEncrypted)
	{
		lock (operationLock)
		{
			using (var encryptStream = new MemoryStream())
			{
				using (var encryptor = new CryptoStream(encryptStream, Encryptor7, CryptoStreamMode.Write))
					encryptor.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);

				var encryptedBytes = encryptStream.ToArray();

				return encryptedBytes;
			}
		}
	}

	/// <summary>
	/// Returns the cached encryptor, creating it from aes on first use or when the cached one
	/// reports it cannot be reused. Encryptor2 to Encryptor7 repeat this logic on the same field.
	/// </summary>
	private ICryptoTransform Encryptor
	{
		get
		{
			// Recreating only on these two conditions keeps one transform for all calls while it
			// allows reuse.
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	private ICryptoTransform Encryptor2
	{
		get
		{
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	private ICryptoTransform Encryptor3
	{
		get
		{
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	private ICryptoTransform Encryptor4
	{
		get
		{
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	private ICryptoTransform Encryptor5
	{
		get
		{
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	private ICryptoTransform Encryptor6
	{
		get
		{
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	private ICryptoTransform Encryptor7
	{
		get
		{
			if (encryptor == null || !encryptor.CanReuseTransform)
				encryptor = aes.CreateEncryptor();

			return encryptor;
		}
	}

	/// <summary>
	/// Decrypt counterpart of Encryptor. It lazily creates and caches the shared decryptor, and
	/// Decryptor2 to Decryptor5 repeat this on the same field.
	/// </summary>
	private ICryptoTransform Decryptor
	{
		get
		{
			if (decryptor == null || !decryptor.CanReuseTransform)
				decryptor = aes.CreateDecryptor();

			return decryptor;
		}
	}

	private ICryptoTransform Decryptor2
	{
		get
		{
			if (decryptor == null || !decryptor.CanReuseTransform)
				decryptor = aes.CreateDecryptor();

			return decryptor;
		}
	}

	private ICryptoTransform Decryptor3
	{
		get
		{
			if (decryptor == null || !decryptor.CanReuseTransform)
				decryptor = aes.CreateDecryptor();

			return decryptor;
		}
	}

	private ICryptoTransform Decryptor4
	{
		get
		{
			if (decryptor == null || !decryptor.CanReuseTransform)
				decryptor = aes.CreateDecryptor();

			return decryptor;
		}
	}

	/// <summary>
	/// Read by Decrypt and Decrypt5, so those two behave identically.
	/// </summary>
	private ICryptoTransform Decryptor5
	{
		get
		{
			if (decryptor == null || !decryptor.CanReuseTransform)
				decryptor = aes.CreateDecryptor();

			return decryptor;
		}
	}
}
