// Stands in for PListManager, the plist reader the game calls: it hands on to the package plist-cil and
// gives the file's root dictionary as nested Hashtables (dict), ArrayLists (array), strings, bools, ints,
// floats, DateTimes and byte arrays. A name that is no file leaves the table as it was.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Claunia.PropertyList;
using UnityEngine;

public static class PListManager
{
	public static void ParsePListFile (string xmlFile, ref Hashtable plist)
	{
		if (!File.Exists (xmlFile)) {
			Debug.LogWarning ("PListManager: file doesn't exist: " + xmlFile);
			return;
		}
		Hashtable root = ToValue (PropertyListParser.Parse (xmlFile)) as Hashtable;
		if (root == null) {
			Debug.LogWarning ("PListManager: the root of " + xmlFile + " is not a dict");
			return;
		}
		plist = root;
	}

	static object ToValue (NSObject value)
	{
		NSDictionary dict = value as NSDictionary;
		if (dict != null) {
			Hashtable table = new Hashtable ();
			foreach (KeyValuePair<string, NSObject> entry in dict)
				table [entry.Key] = ToValue (entry.Value);
			return table;
		}
		NSArray array = value as NSArray;
		if (array != null) {
			ArrayList list = new ArrayList ();
			foreach (NSObject item in array)
				list.Add (ToValue (item));
			return list;
		}
		NSNumber number = value as NSNumber;
		if (number != null) {
			if (number.isBoolean ())
				return number.ToBool ();
			if (number.isInteger ())
				return number.ToInt ();
			return number.floatValue ();
		}
		NSString text = value as NSString;
		if (text != null)
			return text.Content;
		return value.ToObject ();
	}
}
