/*
 * A rating tier and the skin name derived from its visual.
 */
using UnityEngine;
using System;

public class RecordRating
{
	public String visual;
	public StringLocalized name;
	public String achievementId;
	public long score;
	public int stars;
	public int scenes;

	/// <summary>
	/// Appends "-MAN" for male accounts and otherwise returns the visual unchanged.
	/// </summary>
	public string GetSkin () {
		var sex = String.Empty;
		if (ACCOUNT.GetSex () == RecordAccount.SEX.MALE) {
			sex = "-MAN";
		}
		return visual + sex;
	}

	public string ToString ()
	{
		return "RecordRating[ visual=" + visual + ", name=" + name.getString () + ", scenes=" + scenes + ", stars=" + stars + ", score=" + score;
	}
}
