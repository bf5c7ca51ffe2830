/*
 * Serializable count of one weapon id.
 */
using System;

[System.Serializable]
public class RecordWeapon
{
	public String id;
	public int count;
	public string ToString ()
	{
		return "RecordWeapon[ id=" + id + ", count=" + count + "]";
	}
}
