/*
 * City info window. Init fills the title, population and picture for a level and, depending on
 * whether the level is available, either prepares the start button or explains what is needed to
 * unlock it. For a locked city the missing mutant count becomes a time estimate from the current
 * orbital's rate; when the count is already met, the previous city to destroy is named instead.
 * OnStart sends the stored STARTLEVEL message up the hierarchy, so Init must run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCity : Menu 
{
	public Image pic;
	public Text textTitle, textSinners, textCollected, textStatus, textRequired, textMore;

	public Color colorStatusReady 		= Color.black;
	public Color colorStatusClosed 		= Color.gray;
	public Color colorStatusDestroyed 	= Color.red;
	
	public GameObject buttonStart;


	/// <summary>
	/// These localized strings are looked up once when the menu is created and feed the locked-city
	/// texts.
	/// </summary>
	protected StringLocalized strRequied 	= RecordLocalization.getStringLoc("txt_required_mutants");
	protected StringLocalized strMore 		= RecordLocalization.getStringLoc("txt_to_open_this_city");
	protected StringLocalized strCity		= RecordLocalization.getStringLoc("txt_destroy_to_open");
	protected StringLocalized strMin		= RecordLocalization.getStringLoc("txt_min.");
	protected StringLocalized strHour		= RecordLocalization.getStringLoc("txt_h.");

	// ----------------------------------------------------------
	private string onPlayMessage;

	/// <summary>
	/// Looks up the first child Text of the start button on each access.
	/// </summary>
	private Text textButton { get { return buttonStart.GetComponentInChildren<Text>(); } }

		
	void Awake() 
	{
		setButton( "button-close", MSG_CLOSE );
		setButton( "bg", MSG_CLOSE );
	}

	public void Init(LevelData level)
	{
		Debug.Log(name + " init");

		
		if( LEVELS.levelAvailable( level ) )
		{
				
			string buttonLabel = RecordLocalization.getStringLoc("TXT_DESTROY").getString();			
			// A city that has already been played shows its collected count and an "again" label.
			// A fresh city hides the count and shows the ready status instead.
			int collected = ACCOUNT.GetCollected( level.id );
			if( collected > 0 )
			{
				textCollected.text = RecordLocalization.getStringLoc("txt_collected").getString() + ": " + ObjBase.intToString( collected );
				buttonLabel = RecordLocalization.getStringLoc("txt_again").getString();
			}
			else
			{
				textCollected.gameObject.SetActive( false );
				textStatus.text = RecordLocalization.getStringLoc("txt_ready").getString();
				textStatus.color = colorStatusReady;
			}
			textButton.text = buttonLabel;

			// Stored for OnStart, with the level's scene name after the STARTLEVEL: prefix.
			onPlayMessage = "STARTLEVEL:" + level.scene;
			
			textRequired.gameObject.SetActive( false );
			textMore.gameObject.SetActive( false );
		}
		else
		{
			buttonStart.SetActive( false );

			textStatus.text = RecordLocalization.getStringLoc("TXT_CLOSE").getString();
			textStatus.color = colorStatusClosed;

			textCollected.gameObject.SetActive( false );

			// Positive while the total collected is below the level minimum. For example, 10000
			// required with 7500 collected leaves 2500.
			long sinnersMissing = level.minSinners - ACCOUNT.GetTotalCollected();
			Debug.LogError("Num=> " + sinnersMissing);
			if( sinnersMissing > 0)
			{
				StringLocalized strLabel = RecordLocalization.getStringLoc("txt_kill_them");
				RecordOrbital recordOrbital = ORBITALS.GetRecordOrbital( ACCOUNT.GetOrbitalId() );

				if (recordOrbital != null)
				{
					// The missing count is divided by the orbital's mutants per minute, which is
					// sinnerFrequency (per second) * 60. The result is rounded up to whole minutes.
					int minutes_required = Mathf.CeilToInt(sinnersMissing / (recordOrbital.sinnerFrequency * 60));
					Debug.LogError("recordOrbital.sinnerFrequency:=> " + recordOrbital.sinnerFrequency);

					// Splits the minutes into hours and a remainder: 135 minutes gives 2 hours and
					// 15 minutes.
					int intHours = Mathf.FloorToInt(minutes_required / 60f);
					minutes_required -= intHours * 60;

					string strDate = intHours.ToString() + " " + strHour.getString() + " " + minutes_required.ToString() + " " + strMin.getString();
					textRequired.text = PUBLIC.insertString( strLabel.getString(), '%', strDate );
				}
				else
				{
					// Without an orbital record no rate is known, so the full required count is
					// shown instead of a time.
					textRequired.text = PUBLIC.insertString( strRequied.getString(), '%', ObjBase.intToString( level.minSinners ) );
				}

				textMore.text = PUBLIC.insertString( strMore.getString(), '%', Tools.longToString( sinnersMissing ) );
			}
			else
			{
				// When enough mutants are collected but the city is still locked, the text names
				// the previous level's city.
				LevelData prevLevel = LEVELS.getLevelPrev( level );

				textMore.text = PUBLIC.insertString( strCity.getString(), '%', prevLevel.cityName.getString() );
				textRequired.gameObject.SetActive( false );
			}
		}

		textTitle.text = level.cityName.getString();


		Debug.Log("LevelString " + level.cityName.getString());
		textSinners.text = RecordLocalization.getStringLoc("txt_sinners").getString() + ": " + ObjBase.intToString( level.population );

		
		// The picture is loaded from Resources using the level's label suffix.
		pic.sprite = Resources.Load<Sprite>("cities/city-pic-" + level.getLableSuffix());
	}



	public void OnStart()
	{
		Debug.Log("OnStart");
		ObjBase.SendMessageUp( onPlayMessage );
		Close();
	}




	protected override void CatchMessage( string message ) 
	{
		if ( message == MSG_CLOSE ) Close(); 
	}
}
