/// <summary>
/// Velocity, explosion range and damage default to 1000, 100 and 100.
/// </summary>
public class RecordBullet
{
	public float velocity = 1000.0f;
	public float explosionRange = 100.0f;
	public float damage = 100.0f;
	public string explosionName;
}
