/// <summary>
/// Catalogue of the persons an account can hold. The code names no persons, so it is empty.
/// </summary>
public static class PERSONS
{
	static RecordPerson[] items = new RecordPerson[] { };

	public static bool HasPerson(string id)
	{
		return getPerson(id) != null;
	}

	/// <summary>
	/// Linear search by id; null when no record has that id.
	/// </summary>
	public static RecordPerson getPerson(string id)
	{
		foreach (RecordPerson person in items)
		{
			if (person.id == id)
				return person;
		}
		return null;
	}
}
