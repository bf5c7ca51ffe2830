using System;

/// <summary>
/// Converts between hex text and bytes; the text form is upper-case pairs split by spaces, e.g.
/// "BB 2F 9D 99".
/// </summary>
public class HexHelper
{
	/// <summary>
	/// Reads two hex digits per byte; spaces between them are skipped.
	/// </summary>
	public static byte[] HexStringToByteArray(string hex)
	{
		hex = hex.Replace(" ", "");
		byte[] bytes = new byte[hex.Length / 2];
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
		}
		return bytes;
	}

	public static string ToHexString(byte[] bytes)
	{
		return BitConverter.ToString(bytes).Replace('-', ' ');
	}
}
