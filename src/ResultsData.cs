/*
 * Unpacks saved result bytes into money, a no-banner flag and collected counts.
 */
using UnityEngine;
using System;

public class ResultsData
{
	private int money;
	private bool noBanner;
	private int[] collected;

	public void byteArrayToData (byte[] array)
	{
		int dataLen = BitConverter.GetBytes (Int32.MaxValue).Length;
		// The data is a run of 4-byte ints: the first is money and the rest are collected. Extra
		// bytes with a final byte of 1 set noBanner. Example: 13 bytes give money, two collected
		// values and noBanner from byte 12.
		int numDatas = Mathf.FloorToInt (array.Length / dataLen); // each 4 bytes is data
                
		money = BitConverter.ToInt32 (array, 0);
		if (array.Length > numDatas * dataLen && array [array.Length - 1] == 1) {
			noBanner = true;
		} else {
			noBanner = false;
		}
		// With one int or fewer, collected keeps its previous value.
		if (numDatas > 1) {
			collected = new int[numDatas - 1];
		}
		for (int i = 1; i < numDatas; i++) {
			collected [i - 1] = BitConverter.ToInt32 (array, i * dataLen);
		}
	}

        
	public int getMoney ()
	{
		return money;
	}

	public void setMoney (int money)
	{
		this.money = money;
	}

	public void addMoney (int dmoney)
	{
		this.money += dmoney;   
	}

	public bool getNoBanner ()
	{
		return noBanner;
	}

	public void setNoBanner (bool noBanner)
	{
		this.noBanner = noBanner;
	}

	public int[] getCollected ()
	{
		return collected;
	}

	public override string ToString ()
	{
		return "ResultsData: [count=" + LEVELS.getLevelsNum() + "]";
	}
}
