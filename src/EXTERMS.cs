	/*
	 * Holds the fixed catalogue of three weapons, with id, icon skin, localized title and
	 * description, and cost, and answers lookups by id or index, award counts and icon sprites.
	 * getOldWeapons reads the "exterms" file through loadByte, and byteArrayToData turns it into
	 * per-weapon counts whose positions follow the catalogue order, so reordering items changes
	 * which weapon a saved count belongs to.
	 */
	using System;
	using UnityEngine;
	using UnityEngine.UI;


	public class EXTERMS : RESULTSCLASS {

		public const string ID_BANG = "ID_EXTERMS_BANG";
		public const string ID_QUAKE = "ID_EXTERMS_QUAKE";
		public const string ID_ASTEROID = "ID_EXTERMS_ASTEROID";



		static ExtermData[] items = new ExtermData[] {

			new ExtermData() {
				id = ID_BANG,
					skin = "bang",
					title = RecordLocalization.getStringLoc(ID_BANG),
					cost = 300,
					about = RecordLocalization.getStringLoc (ID_BANG + "-about"),
					},
			new ExtermData() {
				id = ID_QUAKE,
					skin = "quake",
					title = RecordLocalization.getStringLoc(ID_QUAKE),
					cost = 100,
					about = RecordLocalization.getStringLoc (ID_QUAKE + "-about")
					},
			new ExtermData() {
				id = ID_ASTEROID,
					skin = "asteroid",
					title = RecordLocalization.getStringLoc(ID_ASTEROID),
					cost = 10,
					about = RecordLocalization.getStringLoc (ID_ASTEROID + "-about")
					},
		};


	
		static string FILENAME = "exterms";
	

		public static int GetAwardCount(string id) {
			switch(id) {
				case ID_ASTEROID : 
					return 10;
				case ID_BANG : 
					return 1;
				case ID_QUAKE :
					return 2;
				
			}
			// Unknown ids award nothing.
			return 0;
		}
		public static ExtermData GetExterm(string id) {
			foreach(var item in items) {
				if(item.id == id) return item;
			}
			return null;
		}
		public static ExtermData GetExterm(int n) {
			if(n >= 0 && n < items.Length) return items[n];
			return null;
		}
		public static int GetExtermNum() {
			return items.Length;
		}
		

		public static RecordWeapon[] getOldWeapons()
		{
			var data = loadByte(FILENAME);
			if (data != null)
			{
				return byteArrayToData(data);
			}
			return null;
		}
		


		public static RecordWeapon[] byteArrayToData(byte[] array)
		{
			byte[] data = decodeArray(array);
			
			var lenByte = BitConverter.GetBytes(int.MaxValue).Length;
			
			// Example: 16 decoded bytes give four ints; the first is skipped and the ints at bytes
			// 4, 8 and 12 become the counts of bang, quake and asteroid.
			int numValues = data.Length/lenByte;
			
			// Needs at least one int of decoded data, as the length is numValues minus one.
			var weapons = new RecordWeapon[numValues - 1];
			for(var i = 1; i < numValues; i++)
			{
				var n = i - 1;
				// Counts beyond the catalogue size are dropped and their slots stay null.
				if(n < items.Length) {
					weapons[n] = new RecordWeapon{id = items[n].id, count = BitConverter.ToInt32(data, i*lenByte)};
				}
			}
			
			return weapons;
		}
		
		public static string GetItemName(string exterm_id) {
			switch(exterm_id) {
				case ID_ASTEROID : 
					return "asteroid";
				case ID_BANG : 
					return "bang";
				case ID_QUAKE :
					return "quake";
				
			}
			return null;
		}
		public static Sprite GetSkin(ExtermData weapon) {
			if(weapon != null) {
				// Example: skin "bang" loads the sprite at exterm-icons/pic-bang from a Resources
				// folder.
				return Resources.Load<Sprite>("exterm-icons/pic-" + weapon.skin);
			}
			return null;
		}
		public static Sprite GetSkin(string exterm_id) {
			return GetSkin(GetExterm(exterm_id));
		}
	}
