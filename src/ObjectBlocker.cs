/*
 * Switches colliders off and on when it catches messageToBlock or messageToUnblock, and can start
 * blocked.
 */
using UnityEngine;

public class ObjectBlocker : ObjBase
{
	public bool	blockOnAwake;
	public string messageToBlock;
	public string messageToUnblock;
	
	// Use this for initialization
	void Start () {
		if (blockOnAwake)
			setCollider(gameObject, false);
	}
	
	/// <summary>
	/// Changes only the object and its direct children; deeper descendants keep their colliders as
	/// they are.
	/// </summary>
	void setCollider(GameObject obj, bool enabled)
	{
		if (obj.GetComponent<Collider>() != null)
			obj.GetComponent<Collider>().enabled = enabled;
		for(int i=0; i<obj.transform.childCount; i++)
		{
			GameObject child = obj.transform.GetChild(i).gameObject;
			if (child.GetComponent<Collider>() != null)
				child.GetComponent<Collider>().enabled = enabled;
		}
	}
	
	protected override void CatchMessage(string message)
	{
		if (message != null && message.Length > 0)
		{
			// If both messages are the same, it blocks and then unblocks, leaving the colliders
			// enabled.
			if (message == messageToBlock)
				setCollider(gameObject, false);
			if (message == messageToUnblock)
				setCollider(gameObject, true);
		}
	}
}
