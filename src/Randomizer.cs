using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out indexes below count in random order: each index comes once before any comes again.
/// </summary>
public class Randomizer
{
	private int count;
	private List<int> left = new List<int>();

	public Randomizer(int count)
	{
		this.count = count;
	}

	public int GetRandom()
	{
		if (left.Count == 0)
		{
			for (int i = 0; i < count; i++)
			{
				left.Add(i);
			}
		}
		int n = Random.Range(0, left.Count);
		int index = left[n];
		left.RemoveAt(n);
		return index;
	}
}
