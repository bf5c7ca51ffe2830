using UnityEngine;
using System;
/// <summary>
/// Data for one orbital station: its cost, repair terms and the conditions that unlock it.
/// </summary>
[System.Serializable]
public class RecordOrbital
{

	public String id;
	public String visual;
	public StringLocalized name;
	public float sinnerFrequency;
	public Money cost;
	public Money repairCost;
	public int repairPeroid;
	public string required_scene_id;
	public long required_sinners;
	public int requires_stars;
}
