/// <summary>
/// The player's account as ACCOUNT keeps it in its encrypted XML file.
/// </summary>
[System.Serializable]
public class RecordAccount
{
	public Money money;
	public Version version;
	public bool musicOn;
	public bool soundOn;
	public RecordWeapon[] weapons;
	public RecordResult[] results;
	public string[] person_ids;
	public string orbital_id;
	public long orbitalCollected;
	/// <summary>
	/// Dates are FILETIME ticks (DateTime.ToFileTimeUtc).
	/// </summary>
	public long orbitalCollectedDate;
	public long orbitalRepairDate;
	public RecordTask task;
	public Language language;
	public SEX sex;

	public enum Version
	{
		LITE,
		FULL
	}

	public enum SEX
	{
		MALE
	}
}
