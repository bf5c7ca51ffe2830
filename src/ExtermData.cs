/// <summary>
/// Plain record of one weapon's id, icon skin, localized title and description, cost and count.
/// </summary>
public class ExtermData {

	public string id;
	public StringLocalized title;
	public int cost;
	public StringLocalized about;
	public int count;
	public string skin;
	

	
	public override string ToString ()
	{
		return "[ " + "id=" + id + ", skin=" + skin + ", title=" + title + ", cost=" + cost + ", count=" + count + "]";
	}


}
