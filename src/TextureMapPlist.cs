/*
 * Loads a property-list file into a Hashtable once and turns its "frames" dictionary into
 * TextureMapItem objects. init stores the file name and starts the load. getItem reads one frame
 * entry by name and getItemList reads every entry. Both return null until a table has been loaded.
 */
using UnityEngine;
using System.Collections;


public class TextureMapPlist{
	private string      plistFileName;
	private Hashtable   hashTable;
		
	void Awake () {
	}
		
	/// <summary>
	/// With a null name the method logs and returns, leaving both fields unchanged.
	/// </summary>
	public void init(string plistFileName){
		if(plistFileName == null){
			Debug.Log ("------ TextureMapPlist: flistFileName == NULL");
			return;
		}
		this.plistFileName = plistFileName;
		load (plistFileName);
	}
		
	/// <summary>
	/// hashTable is passed by reference so the parser can fill it. Parsing runs only while the
	/// table is still null, so the first loaded table is kept for this object's lifetime.
	/// </summary>
	private void load(string filename){
		if(hashTable == null){
			PListManager.ParsePListFile (filename, ref hashTable );
		}
	}
		
	private Hashtable searchHashTable(){
		Hashtable hash = null;

		foreach( GameObject go in GameObject.FindObjectsOfType( typeof(GameObject))){
			SpriteTextureMap2D tx = go.GetComponent<SpriteTextureMap2D>();
			if(tx != null){
				Debug.Log ("~~~" + tx.name);
				TextureMapPlist plist = tx.getTexMap();
				if(plist != null){
					Debug.Log ("~~~~~~" + plist.getPlistFileName() + " : " + plist.getHashTable());
					if(plist.getPlistFileName() == plistFileName && plist.getHashTable() != null){
						hash = plist.getHashTable();
					}
				}
			}
		}
		if(hash != null){
			Debug.Log ("~~~~~~~~~ found: " + hashTable["pageG-m0.png"]);
		}else{
			Debug.LogWarning ("~~~~~~~ not found");
		}
		return hash;
	}
	
	public Hashtable getHashTable(){
		return hashTable;
	}
	
	public string getPlistFileName(){
		return plistFileName;
	}
	
	/// <summary>
	/// Builds one item for each key under "frames" by calling getItem. It returns null, not an
	/// empty array, when the table or "frames" is missing or holds no entries.
	/// </summary>
	public TextureMapItem[] getItemList(){
		ArrayList ret = new ArrayList();
		
		TextureMapItem[] tmis = null;
		if(hashTable == null){
			Debug.Log ("--------- TextureMapPlist: getItemList: hashTable == null");
		}else{
			Hashtable hash = hashTable["frames"] as Hashtable;
			if(hash == null){
				Debug.Log ("--------- TextureMapPlist: getItemList: hash == null");
			}else{
				foreach( object obj in hash.Keys){
					ret.Add ( getItem( obj.ToString() ) );
				}
			}
		}
		if(ret.Count > 0){
			tmis = new TextureMapItem[ret.Count];
			for (int i = 0; i < ret.Count; i++){
				tmis[i] = ret[i] as TextureMapItem;
			}
		}
		return tmis;
	}
	
	/// <summary>
	/// Returns null when the table is not loaded, when itemName is null, when "frames" is missing,
	/// or when no entry has that name.
	/// </summary>
	public TextureMapItem getItem(string itemName){
		TextureMapItem tmi = null;

		if(hashTable == null){
			Debug.Log ("--------- TextureMapPlist: getItem: hashTable == null");
		}
		
		if(hashTable != null && itemName != null){
			Hashtable map = ( hashTable["frames"] as Hashtable);
			Hashtable hash = map != null ? map[itemName] as Hashtable : null;
			if(hash != null){
				tmi = new TextureMapItem();
				tmi.init (itemName, hash );
			}
		}
		return tmi;
	}
}
