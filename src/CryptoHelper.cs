/*
 * Encrypts and decrypts byte arrays and UTF-8 strings with Rijndael in CBC mode, using a 256-bit
 * block, a 256-bit key, zero padding and one static IV for every call. The hex-string overloads
 * convert the key with HexHelper and pass it to the byte-array versions. The UTF-8 decrypt helpers
 * strip the trailing zero bytes that the padding leaves. GetRandomBytes fills arrays from the
 * system random generator, and two test helpers run the encrypt path.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System;

public class CryptoHelper
{
	
	/// <summary>
	/// The IV holds 32 bytes, which matches the 256-bit block size the cipher requires for its IV.
	/// </summary>
	static byte [] IV = 
                       HexHelper.HexStringToByteArray("85cd48da787d29846796982c5fea7d7d" +
                                                     "79b5efbaf19fdb56951f81ed621d3f02"); 

    public static byte[] GetRandomBytes(int size) {
        RandomNumberGenerator rng = RandomNumberGenerator.Create();
        byte[] randomNumber = new byte[size];

        rng.GetBytes(randomNumber);

        return randomNumber;
    }
	
	public static byte [] Encrypt(byte [] plainData, byte [] key)
	{
        // Each call builds and disposes its own cipher object, so nothing but the IV is shared
        // between calls.
        using (SymmetricAlgorithm  cipher = GetCipherAlgorithm()) {
			
			MemoryStream ms = new MemoryStream();
			using (CryptoStream cs = new CryptoStream(ms,
				cipher.CreateEncryptor(key, IV), CryptoStreamMode.Write))
			{
				// Disposing the CryptoStream writes the final padded block into ms, so ms.ToArray
				// must come after the using block. The output length rounds up to a multiple of 32
				// bytes, so 43 bytes of input give 64.
				cs.Write(plainData, 0, plainData.Length);
			}
			
			return ms.ToArray();
		}
	}
	
	public static byte [] Encrypt(byte[] plainData, string hexKey)
	{
		byte [] key = HexHelper.HexStringToByteArray(hexKey);
		return Encrypt(plainData, key);
	}
	
	public static byte [] EncryptUTF8(string plainText, string hexKey)
	{
		byte [] plainData = Encoding.UTF8.GetBytes(plainText);
		byte [] key = HexHelper.HexStringToByteArray(hexKey);
		return Encrypt(plainData, key);
	}

    public static byte[] EncryptUTF8(string plainText, byte[] key) {
        return Encrypt(Encoding.UTF8.GetBytes(plainText), key);
    }
	
	public static byte [] Decrypt(byte [] encryptedData, byte [] key)
	{
		using (SymmetricAlgorithm cipher = GetCipherAlgorithm())
		{
			MemoryStream ms = new MemoryStream(encryptedData);
			// The buffer is as long as the ciphertext, so with zero padding the decrypted tail is
			// zeros.
			byte [] plainData = new byte[encryptedData.Length];
			
			using (CryptoStream cs = new CryptoStream(ms,
				cipher.CreateDecryptor(key, IV), CryptoStreamMode.Read))
			{
				cs.Read(plainData, 0, plainData.Length);
			}
			
			return plainData;
		}
	}
	
	public static string DecryptUTF8(byte [] encryptedData, string hexKey)
	{
		byte [] key = HexHelper.HexStringToByteArray(hexKey);
		byte [] plainData = Decrypt(encryptedData, key);
		// Padding zeros cannot be told apart from real trailing zero bytes, so TrimEnd('\0')
		// removes both. Text that ends in NUL characters does not come back whole.
		return (Encoding.UTF8.GetString(plainData)).TrimEnd('\0');
	}

    public static string DecryptUTF8(byte[] encryptedData, byte[] key)
    {
        byte[] plainData = Decrypt(encryptedData, key);
        return (Encoding.UTF8.GetString(plainData)).TrimEnd('\0');
    }
	
	private static SymmetricAlgorithm GetCipherAlgorithm()
	{
		RijndaelManaged cipher = new RijndaelManaged();
        cipher.BlockSize = 256;
        cipher.KeySize = 256;
		cipher.Mode = CipherMode.CBC;
		// Zeros padding fills the last block with 0x00 bytes, and decryption does not remove them.
		cipher.Padding = PaddingMode.Zeros;
		return cipher;
	}
	
	
	
	public static string TestEncrypt(string hexInput, string hexKey)
    {
        // Both the input and the key are hex strings, and the result is returned as a hex string
        // too.
        byte[] plainData = HexHelper.HexStringToByteArray(hexInput);
        byte[] key = HexHelper.HexStringToByteArray(hexKey);

        byte[] encryptedData = Encrypt(plainData, key);

        return HexHelper.ToHexString(encryptedData);
    }
	
	
	public static void TestEncryptDecrypt()
    {
        string plainText = "The quick brown fox jumps over the lazy dog";

        byte[] key = HexHelper.HexStringToByteArray("0000000000000000000000000000000000000000000000000000000000000000");


        byte[] encryptedData = EncryptUTF8(plainText, key);

        string decryptedText = DecryptUTF8(encryptedData, key);
    }
}
