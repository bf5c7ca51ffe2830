// ACCOUNT, RecordLocalization and BANNER name XMLStoreClass without its namespace.
global using RalriNia;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

namespace RalriNia
{
	/// <summary>
	/// Keeps objects as encrypted XML files in the persistent data folder. A file is text: the Base64
	/// of the 16-byte IV, then the AES-256-CBC cipher text of the XML, under the key this class holds.
	/// </summary>
	public class XMLStoreClass
	{
		private static readonly byte[] KEY = HexHelper.HexStringToByteArray(
			"43911D95814446AB553CCFF14A8A2F0A" +
			"8694A3EBA240EDF476E1DC4E2C870BAB");

		/// <summary>
		/// The persistent data folder with a trailing separator.
		/// </summary>
		public static string getPath()
		{
			string path = Application.persistentDataPath;
			if (!path.EndsWith("/") && !path.EndsWith(Path.DirectorySeparatorChar.ToString()))
				path += Path.DirectorySeparatorChar;
			return path;
		}

		public static void SaveToEncrypted(object obj, string fileName)
		{
			MemoryStream xml = new MemoryStream();
			new XmlSerializer(obj.GetType()).Serialize(xml, obj);
			using (Aes aes = Aes.Create())
			{
				aes.Key = KEY;
				byte[] data = aes.EncryptCbc(xml.ToArray(), aes.IV);
				Directory.CreateDirectory(getPath());
				File.WriteAllText(getPath() + fileName, Convert.ToBase64String([.. aes.IV, .. data]));
			}
		}

		/// <summary>
		/// The stored object, or null when the file is missing or cannot be decrypted and read as a
		/// type.
		/// </summary>
		public static object LoadFromEncrypted(Type type, string fileName)
		{
			string file = getPath() + fileName;
			if (!File.Exists(file))
				return null;
			try
			{
				byte[] bytes = Convert.FromBase64String(File.ReadAllText(file));
				using (Aes aes = Aes.Create())
				{
					aes.Key = KEY;
					byte[] xml = aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16));
					return new XmlSerializer(type).Deserialize(new MemoryStream(xml));
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
