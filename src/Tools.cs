/*
 * Formats whole numbers with a space before every third digit, counted from the right. The string
 * is reversed, grouped, then reversed back, and a leading minus sign never gets a separator.
 */
using UnityEngine;

public class Tools{

	
	public static string longToString( long n ){
		string ret = null;
		string val = n.ToString();
		val = invertString( val );
		
		for(int index = 0; index < val.Length; index++){
			if( index - Mathf.FloorToInt (index / 3) * 3 == 0 && val[index] != '-'){
				ret += " ";
			}
			ret += val[index];
		}
		return invertString(ret);
	}
	
	private static string invertString(string str){
		string ret = string.Empty;
		for(int i = 0; i < str.Length; i++){
			ret += str[str.Length - i - 1];
		}
		return ret;
	}
}
