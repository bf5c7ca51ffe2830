/*
 * Declares only an empty static Reset, so it adds no behaviour to ObjBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectMirror : ObjBase {
	public static void Reset () {
	}//Reset
	
}//class
