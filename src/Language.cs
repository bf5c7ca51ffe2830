/// <summary>
/// Language of texts and localized pictures. NONSET (0) means none was chosen yet.
/// </summary>
public enum Language
{
	NONSET = 0,
	English,
	Russian
}
