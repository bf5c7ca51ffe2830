/*
 * Holds one text in English and Russian under a key; getString returns ru when PUBLIC.language is
 * Russian and en otherwise. Both Summ overloads return a new instance that joins each language
 * separately, and the result's key is left unset.
 */
using UnityEngine;
using System;

[Serializable]
public class StringLocalized
{
	public string key;
	public string en;
	public string ru;
	
	public static StringLocalized Summ(StringLocalized strLoc, string suff)
	{
		return new StringLocalized
		{
			en = strLoc.en + suff,
			ru = strLoc.ru + suff
		};
	}
	
	public static StringLocalized Summ(StringLocalized strLoc1, StringLocalized strLoc2)
	{
		return new StringLocalized
		{
			en = strLoc1.en + strLoc2.en,
			ru = strLoc1.ru + strLoc2.ru
		};
	}
	
	public string getString()
	{
		string str = en;
		
		if (PUBLIC.language == Language.Russian)
			str = ru;
		
		return str;
	}
	
	public string[] getStringSet()
	{
		return new string[]
		{
			en,
			ru
		};
	}
	
	
	public override string ToString()
	{
		return "[" + this.en + ", " +  this.ru + "]";
	}
}
