/*
 * Keeps one ResultsData, created on first use and filled from the saved "results" file. Money, the
 * no-banner flag and the collected counts are all answered from it.
 */
using UnityEngine;

public class RESULTS : RESULTSCLASS
{
	static string FILENAME = "results";

	static ResultsData resultsData;
          
	private static void init ()
	{
		if (resultsData == null) {
			resultsData = new ResultsData ();
			// load calls init again, but resultsData is already set by then, so there is no
			// recursion.
			RESULTS.load ();
		}
	}

	public static int GetMoney ()
	{
		init ();
		return resultsData.getMoney ();
	}
        
	public static bool getNoBanner ()
	{
		init ();
		return resultsData.getNoBanner ();
	}

	private static void reportScoreCallback (bool success)
	{
		Debug.Log ("~~~~~~~ ReportScore result: " + success);
	}


	public static void load ()
	{
		init ();
		//load	      
		byte[] buff = RESULTS.decodeArray (RESULTS.loadByte (FILENAME));
		if (buff != null) {
			resultsData.byteArrayToData (buff);
		} else {
			Debug.LogWarning ("RESULTS: buff=NULL");
		}
	}

	public static int[] getCollected ()
	{
		init ();
		return resultsData.getCollected ();
	}

}
