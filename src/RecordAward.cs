/*
 * Serializable reward: a money amount plus a count of one item.
 */
using System;
[System.Serializable]
public class RecordAward
{
	public Money money;
	public string item_id;
	public int item_count;

	public string ToString ()
	{
		return "RecordAward[ money=" + money.ToString () + ", item_id=" + item_id + ", item_count=" + item_count + " ]";
	}
}
