/*
 * Fires okMessage once when this piece and every other ObjectPart with the same partKey lie within
 * okDXY of it on both x and y. Only pieces that have an okMessage collect the other pieces and
 * check the distance. Pieces without one still count as parts for the others.
 */
using UnityEngine;
using System;
using System.Collections;

public class ObjectPart : ObjBase {

	public string		okMessage;					//сообщение о том, что это все части фигуры
	public string		partKey 	= "PART-KEY";	//фигуры по ключу и части объединяются
	public Vector2		okDXY		= Vector2.zero;	//разрешение для DXY


	private System.Collections.ArrayList 	parts;
	//-------------------------------------------------------------
	
	void Start () {
		// A negative tolerance is replaced with 100000, which in practice removes the limit on
		// that axis.
		if (okDXY.x<0) okDXY.x = 100000;
		if (okDXY.y<0) okDXY.y = 100000;
		if (okMessage==null || okMessage.Length<=0) return;
		
		ObjectPart[] allParts = UnityEngine.Object.FindObjectsOfType(typeof(ObjectPart)) as ObjectPart[];
		if (allParts==null) return;
		foreach (ObjectPart p in allParts) {
			// Comparing instance IDs leaves this piece out of its own list.
			if (p!=null && p.partKey==partKey && p.gameObject.GetInstanceID()!=gameObject.GetInstanceID()) {
				if (parts==null) parts = new System.Collections.ArrayList();
				// The list is fixed at Start, so parts created later are not checked.
				parts.Add(p.transform);
			}
		}
	}//Start
	
	//----------------------------------------
	
	void Update () {
		Vector3 mpos = transform.position;
		Vector2 dxy = Vector2.zero;
		
		if (okMessage==null || okMessage.Length<=0) return;
		
		if (parts!=null) {
			for  (int i=0; i<parts.Count; i++) {
				Vector3 pos = ((Transform)parts[i]).position;
				// dxy holds the largest distance to any other part on each axis.
				dxy.x = Mathf.Max(dxy.x, Mathf.Abs(mpos.x-pos.x));
				dxy.y = Mathf.Max(dxy.y, Mathf.Abs(mpos.y-pos.y));
			}//for
		}
		
		// With no other parts, dxy stays zero, so with non-negative tolerances the message fires
		// on the first Update.
		if (dxy.x<=okDXY.x && dxy.y<=okDXY.y) {
			SendMessage(okMessage);
			// Clearing okMessage makes Update return early from now on, so the message is sent
			// once.
			okMessage=null;
		}
	}//Update
}
