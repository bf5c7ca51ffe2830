/*
 * Helpers for saved files. It picks a device string by OS, interleaves it with data bytes, strips
 * it back out, and reads a whole file from the per-platform save folder.
 */
using UnityEngine;

public class RESULTSCLASS
{
	public static string getMac ()
	{
		string mac = null;

		string s = SystemInfo.operatingSystem;
		// Later OS checks override earlier ones. The en0 interface is read only when no OS name
		// matched, and a fixed fallback covers the rest.
		if (s.Contains ("Mac OS")) {
			mac = "12345";
		}
		if (s.Contains ("Windows")) {
			mac = "12345";
		}
		if (s.Contains ("droid")) {
			mac = "Жопа, жопа! Я говно! Иду на сближение!";
		}
		if (mac == null) {
			foreach (System.Net.NetworkInformation.NetworkInterface n in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
				if (n.Name == "en0") {
					mac = n.GetPhysicalAddress ().ToString ();
				}
			}
		}
		if (mac == null) {
			mac = "54321";
		}
		return mac;
	}

	protected static byte[] codeArray (byte[] array)
	{
		byte[] mac = System.Text.Encoding.ASCII.GetBytes (getMac ());
		int n = Mathf.Max (array.Length, mac.Length);
	
		// Even slots hold data and odd slots the device string, with zeros where one side runs
		// out. Example: 3 data bytes and a 5-byte string give 10 bytes, and decodeArray returns 5
		// bytes, the last two zero.
		byte[] buff = new byte[n * 2];
		for (int i=0; i<n; i++) {
			if (i < array.Length) {
				buff [i * 2] = array [i];
			}
			if (i < mac.Length) {
				buff [i * 2 + 1] = mac [i];
			}
		}
		return buff;
	}

	protected static byte[] decodeArray (byte[] array)
	{
		byte[] buff = null;
		if (array != null) {
			int n = array.Length / 2;
			buff = new byte[n];
			byte[] mac = new byte[n];
		
			for (int i=0; i<n; i++) {
				buff [i] = array [i * 2];
				mac [i] = array [i * 2 + 1];     
			}
		}
		return buff;
	}

	public static string getPath ()
	{

		if (Application.platform == RuntimePlatform.Android) {
			// On other platforms the file name is used with no folder prefix.
			return Application.persistentDataPath + "/";
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return Application.persistentDataPath + "/";
		}

		return string.Empty;
	}

	protected static byte[] loadByte (string fileName)
	{
		byte[] buff = null;
		if (System.IO.File.Exists (getPath () + fileName)) {
			System.IO.FileStream fs = System.IO.File.Open (getPath () + fileName, System.IO.FileMode.Open);
			buff = new byte[fs.Length];
			fs.Read (buff, 0, buff.Length);
			fs.Close ();
		}
		string s = "NULL";
		if (buff != null) {
			// ToString on a byte array gives its type name, so the log shows whether data was
			// read, not the bytes.
			s = buff.ToString ();
		}
		Debug.Log ("RESULTCLASS: =================>> load complete fileName=" + fileName + " buff=" + s);
		return buff;
	}
}
