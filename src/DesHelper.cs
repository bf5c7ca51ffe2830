/*
 * Computes a four-byte MAC with single DES: a per-terminal working key is made by encrypting the
 * eight-character terminal id under a master key, then the message is encrypted under that key and
 * the first four bytes of the last cipher block are kept. Encrypt serves both steps, and TestMac
 * checks the chain against one fixed vector.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public class DesHelper
{
    /// <summary>
    /// Fixed IV shared by every Encrypt call, so the same data and key always give the same cipher
    /// bytes.
    /// </summary>
    static byte[] zeroIv = HexHelper.HexStringToByteArray("0000000000000000");

    #region MAC calculation

    public static byte[] CalculateMac(byte[] input, byte[] masterKey, string terminalId)
    {
        byte[] workingKey = GetWorkingKey(masterKey, terminalId);
        byte[] block1 = Encrypt(input, workingKey);
        byte[] result = new byte[4];
        // Example: a 20-byte input is zero-padded to 24 bytes, so the copy takes bytes 16 to 19,
        // the start of the last CBC block.
        Array.Copy(block1, block1.Length - 8, result, 0, 4);
        return result;
    }

    public static byte[] GetWorkingKey(byte[] masterKey, string terminalId)
    {
        byte[] terminalIdBytes = System.Text.Encoding.ASCII.GetBytes(terminalId);
        // The length check makes the ASCII bytes exactly one DES block, so the result is eight
        // bytes and fits as a DES key.
        if (terminalId.Length != 8)
        {
            throw new ArgumentException("terminalId must be 8 digits");
        }
        return Encrypt(terminalIdBytes, masterKey);
    }

    public static byte[] Encrypt(byte[] plainData, byte[] key)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Padding = PaddingMode.Zeros;
        MemoryStream output = new MemoryStream();
        using (CryptoStream cs = new CryptoStream(output, des.CreateEncryptor(key, zeroIv), CryptoStreamMode.Write))
        {
            cs.Write(plainData, 0, plainData.Length);
        }
        return output.ToArray();
    }

    public static void TestMac()
    {
        string terminalId = "00000001";
        byte[] masterKey = HexHelper.HexStringToByteArray("0123456789ABCDEF");
        byte[] result = CalculateMac(HexHelper.HexStringToByteArray("32303830313933303033313231313801010400850B0335560005037265636861726765001D0332303037303130323132303630300006033030303030303031000F0331323334001003303033001103313233001203333831363431323433313435001303313030302E303000140332000131323334"), masterKey, terminalId);
        if (HexHelper.ToHexString(result) != "BB 2F 9D 99") throw new ApplicationException("MAC test failed");
    }


    #endregion

    /// <summary>
    /// Test function for debugging purposes. Encrypts the input and returns results as hex string.
    /// </summary>
    public static string TestEncrypt(string hexInput, string hexKey)
    {
        byte[] input = HexHelper.HexStringToByteArray(hexInput);
        byte[] key = HexHelper.HexStringToByteArray(hexKey);
        return HexHelper.ToHexString(Encrypt(input, key));
    }


}
