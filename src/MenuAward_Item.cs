/*
 * Shows one awarded exterm: Set looks up its ExtermData once and fills the icon, the given count,
 * and the title and description from that record.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAward_Item : MonoBehaviour
{
	public Image icon;
	public Text textCount;
	public Text textTitle;
	public Text textAbout;
	
	private ExtermData extermData;


	public void Set(string id, int count)
	{
		extermData = EXTERMS.GetExterm(id);

		icon.sprite = EXTERMS.GetSkin(extermData);
		
		textCount.text = count.ToString();
		textTitle.text = extermData.title.getString();
		textAbout.text = extermData.about.getString();
	}
}
