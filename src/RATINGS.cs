/// <summary>
/// The player's ranks, from the lowest up. A rank is reached when the account has at least its
/// stars, completed scenes and collected score.
/// </summary>
public static class RATINGS
{
	static RecordRating[] items = new RecordRating[]
	{
		new RecordRating()
		{
			visual = "rating-1",
			name = new StringLocalized() { en = "Recruit", ru = "Новобранец" },
			achievementId = "ID_RATING_1",
			score = 0,
			stars = 0,
			scenes = 0,
		},
		new RecordRating()
		{
			visual = "rating-2",
			name = new StringLocalized() { en = "Private", ru = "Рядовой" },
			achievementId = "ID_RATING_2",
			score = 1000000,
			stars = 3,
			scenes = 1,
		},
		new RecordRating()
		{
			visual = "rating-3",
			name = new StringLocalized() { en = "Sergeant", ru = "Сержант" },
			achievementId = "ID_RATING_3",
			score = 5000000,
			stars = 9,
			scenes = 3,
		},
		new RecordRating()
		{
			visual = "rating-4",
			name = new StringLocalized() { en = "Lieutenant", ru = "Лейтенант" },
			achievementId = "ID_RATING_4",
			score = 15000000,
			stars = 18,
			scenes = 6,
		},
		new RecordRating()
		{
			visual = "rating-5",
			name = new StringLocalized() { en = "Captain", ru = "Капитан" },
			achievementId = "ID_RATING_5",
			score = 30000000,
			stars = 27,
			scenes = 9,
		},
		new RecordRating()
		{
			visual = "rating-6",
			name = new StringLocalized() { en = "General", ru = "Генерал" },
			achievementId = "ID_RATING_6",
			score = 100000000,
			stars = 36,
			scenes = 12,
		},
	};

	/// <summary>
	/// Index of the highest rank whose stars, completed scenes and score the account has reached.
	/// </summary>
	public static int getRatingN()
	{
		int stars = ACCOUNT.GetStars();
		uint scenes = ACCOUNT.GetCompleteSceneCount();
		long score = ACCOUNT.GetTotalCollected();
		int n = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (stars >= items[i].stars && scenes >= items[i].scenes && score >= items[i].score)
				n = i;
		}
		return n;
	}

	public static RecordRating getRating()
	{
		return items[getRatingN()];
	}
}
