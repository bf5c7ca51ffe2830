/*
 * Orbital panel. Start finds the ABOUT and ABOUT-GRADE sections and their buttons, wires the
 * repair, upgrade, coin and extra actions, and draws both sections. The about section shows the
 * current orbital's rate, what the next orbital still needs, and either a repair countdown or the
 * repair cost. The grade section shows the orbital from getNextOrbital and its price from
 * getGradeCost, both of which subclasses override. Repair and upgrade spend money, save the
 * account and redraw, while the coin and extra buttons hand over to another menu.
 */
using System;
using UnityEngine;

public class MenuOrbital : Menu
{
// ----------------------------------------------	
	GameObject objAbout;
	GameObject objGrade;

	GameObject btnRepare, btnGrade, btnExtra, btnCoinsAbout, btnCoinsGrade;

	/// <summary>
	/// Set by the first Redraw. Until then OnActivate skips redrawing, so nothing is drawn before
	/// Start has found its objects.
	/// </summary>
	bool ready;

	void Start()
	{
		Debug.Log("oo-o-o-o-o-o MenuOrbital: " + name + " onKill=" + onKillUnhide );
		
		objAbout = findWithNameDeep( "ABOUT" );
		objGrade = findWithNameDeep( "ABOUT-GRADE" );

		setButtonAction("button-repare", onRepare);
		setButtonAction("button-upgrade", onGrade);
		setButtonAction("button-coins", onIAP);
		setButtonAction("button-extra", onExtra);

		if ( objAbout != null ) {

			// Buttons are searched inside each section, so the two same-named button-coins objects
			// are kept apart.
			btnRepare = ObjBase.findWithNameDeep( objAbout , "button-repare" );
			btnCoinsAbout = ObjBase.findWithNameDeep( objAbout , "button-coins" );
			btnExtra = ObjBase.findWithNameDeep( objAbout , "button-extra" );

		}

		if ( objGrade != null ) {

			btnGrade = ObjBase.findWithNameDeep( objGrade , "button-upgrade" );
			btnCoinsGrade = ObjBase.findWithNameDeep( objGrade , "button-coins" );
		
		}
		Redraw();
	}

	StringLocalized strCoins = new StringLocalized() { en = "coins" , ru = "монет"};

	/// <summary>
	/// sinnersPerSecond is multiplied by 3600 to show a per-hour figure. Example: 2 per second
	/// shows 7200 mutants/h.
	/// </summary>
	void SetValues(GameObject objParent, float sinnersPerSecond, float repairHours)
	{
		string strVal = Tools.longToString( (long)(sinnersPerSecond * 3600) );
		setText(objParent, "text-val1", strVal + " " + new StringLocalized() { en = "mutants/h."	, ru = "мутант/ч."	}.getString() );
		setText(objParent, "text-val2", new StringLocalized() { en = "every"						, ru = "каждые"	}.getString() + " " + 
										repairHours.ToString() + " " + 
										new StringLocalized() { en = "hours"						, ru = "часов"	}.getString() );
	}

	void RedrawAbout()
	{

		var id = ACCOUNT.GetOrbitalId();

		RecordOrbital orbital = ORBITALS.GetRecordOrbital( id );

		Menu.setText( objAbout , "text-name", orbital.name.getString() );
		SetValues(objAbout, orbital.sinnerFrequency , orbital.repairPeroid );

		Menu.setPicture ( objAbout , "pic", "pic-" + orbital.visual + ".png" );
		
		//-----------------------------
		RecordOrbital nextOrbital = ORBITALS.GetRecordOrbital( ORBITALS.GetRecordOrbitalIndex( orbital.id ) + 1 );

		if ( nextOrbital != null ){
			// Example: 5000 required with 3200 collected leaves 1800, which is shown as the
			// mutants line.
			long require_sinners = nextOrbital.required_sinners - ACCOUNT.GetTotalCollected();
			// The requirement block appears while mutants are short or a required city has no star
			// yet. Each line below is added only for a part that is still unmet.
			if ( ACCOUNT.GetTotalCollected() < nextOrbital.required_sinners 
			|| ( nextOrbital.required_scene_id != null && ACCOUNT.GetStars(nextOrbital.required_scene_id) < 1) )
			{
				string strRequ = new StringLocalized(){ ru = "для улучшения не хватает:", en = "required for upgrade:" }.getString();
				string strMutants = null;
				
				if ( require_sinners > 0 )
				{
					strMutants = new StringLocalized(){ ru = "мутантов", en = "mutants" }.getString() + ": " + Tools.longToString( require_sinners );
				}

				//-------
				string strCity = null;

				LevelData requMap = LEVELS.getLevelData( nextOrbital.required_scene_id );
				
				if ( requMap != null && ACCOUNT.GetStars( nextOrbital.required_scene_id ) < 1 )
				{
					strCity = new StringLocalized(){ ru = "город", en = "city" }.getString() + ": " + requMap.cityName.getString();
				}
				 //-------
				string strStars = null;
				int stars =  nextOrbital.requires_stars;
				
				if ( stars > 0 && stars > ACCOUNT.GetStars() )
				{
					string strStar = new StringLocalized(){ en = "stars", ru = "звезд" }.getString();
					// Example: 10 stars required with 7 earned shows 3.
					strStars = strStar + ": " + ( stars - ACCOUNT.GetStars() ).ToString() ;
				}
				//----

				string strAll = strRequ + "\n";
				if ( strMutants != null ) strAll += strMutants + "\n";
				if ( strCity != null ) strAll += strCity + "\n";
				if ( strStars != null ) strAll += strStars + "\n";

				Menu.setText(objAbout, "text-require", strAll);
				// The extra button is shown only while some requirement for the next orbital is
				// unmet.
				if(btnExtra != null) btnExtra.SetActive ( true );
			} 
			else {
				Menu.setText(objAbout, "text-require", string.Empty);
				if(btnExtra != null) btnExtra.SetActive ( false );
			} 
		}
		else
		{
			Menu.setText(objAbout, "text-require", string.Empty );
			if(btnExtra != null) btnExtra.SetActive ( false );
		}

		
		// The repair period in hours is converted to 100-nanosecond ticks (hours * 3600 * 10^7) to
		// match ToFileTimeUtc, and the time since the last repair is subtracted. Example: a 2-hour
		// period with 1 hour elapsed leaves 36,000,000,000 ticks, so the countdown is shown.
		long delta = (long)(orbital.repairPeroid * 3600 * 10000000f - ( DateTime.UtcNow.ToFileTimeUtc() - ACCOUNT.GetOrbitalLastRepairDate() )); 
		if ( delta > 0 )
		{

			string text = new StringLocalized(){ ru = "плановый ремонт через", en = "required repare at" }.getString() + "\n" + DateLocolized.GetDeltaTimeString( delta );
			Menu.setText(objAbout, "text-repare", text );

			Menu.setText(objAbout, "text-alert", string.Empty );
			Menu.setText(objAbout, "text-cost", string.Empty );
			
			if ( btnRepare != null ) btnRepare.SetActive( false );
			if ( btnCoinsAbout != null ) btnCoinsAbout.SetActive( false );

		} else {
			
			// A positive lack means too few coins. A cost of 300 with 120 coins gives 180, shown
			// in the alert together with the coin button; zero or less shows the cost and the
			// repair button.
			int lack = orbital.repairCost.ingame - ACCOUNT.GetMoney().ingame;

			Menu.setText(objAbout, "text-repare", string.Empty );

			if ( lack <= 0 ){		

				Menu.setText(objAbout, "text-cost", new StringLocalized(){ en = "repare cost" , ru = "стоимость ремонта" }.getString() + "\n" + orbital.repairCost.ingame.ToString() + " " + strCoins.getString() );
				Menu.setText(objAbout, "text-alert", string.Empty);

				if ( btnCoinsAbout != null ) btnCoinsAbout.SetActive( false );				
				if ( btnRepare != null ) {

						btnRepare.SetActive( true );
				} 
			} else {

				Menu.setText(objAbout, "text-alert", 
					new StringLocalized(){ ru = "НА РЕМОНТ НЕ ХВАТАЕТ" , en = "FOR REPARE NOT ENOUGH" }.getString() 
					+ "\n" + lack.ToString() + " " + strCoins.getString() );
				Menu.setText(objAbout, "text-cost", string.Empty );

				if ( btnCoinsAbout != null ) btnCoinsAbout.SetActive( true );					
				if ( btnRepare != null ) btnRepare.SetActive( false );							
			}
		}
	}

	protected virtual RecordOrbital getNextOrbital()
	{
		var id = ACCOUNT.GetOrbitalId();
		var idNext = ACCOUNT.GetOrbitalAvailableId();

		// если у нас актуальный орбиталь - возвращаем null
		RecordOrbital nextOrbital = null;
		// Returns null when there is no current id or when the available id equals it, meaning no
		// upgrade is offered.
		if (id != null && idNext != id)
		{
			nextOrbital = ORBITALS.GetRecordOrbital(idNext);
		}

		return nextOrbital;
	}

	protected virtual Money getGradeCost(RecordOrbital orbital)
	{
		return orbital.cost;
	}

	void RedrawGrade()
	{
		RecordOrbital nextOrbital = this.getNextOrbital();

		if ( nextOrbital != null ) {

			Menu.setText( objGrade , "text-name", nextOrbital.name.getString() );
			SetValues(objGrade, nextOrbital.sinnerFrequency , nextOrbital.repairPeroid );

			Menu.setPicture ( objGrade , "pic", "pic-" + nextOrbital.visual + ".png" );

			// An equal balance counts as enough. Otherwise the alert shows the cost minus the
			// balance.
			int cost = getGradeCost(nextOrbital).ingame;
			if ( ACCOUNT.GetMoney().ingame >= cost )
			{
				Debug.Log("--- upgrade available ---");

				btnCoinsGrade.SetActive ( false );

				btnGrade.SetActive ( true );
				Menu.setText ( objGrade , "text-alert", string.Empty );
				Menu.setText( objGrade , "text-cost", new StringLocalized(){ en = "upgrade cost:", ru = "стоимость улучшения:" }.getString() + "\n" + cost.ToString() + " " + strCoins.getString() );
			} else {
				
				btnCoinsGrade.SetActive ( true );

				btnGrade.SetActive ( false );
				
				string strMissing = new StringLocalized(){ en = "MISSING" , ru = "НЕ ХВАТАЕТ"}.getString();
				string strQantity = (cost - ACCOUNT.GetMoney().ingame).ToString();
				string strCoins = new StringLocalized() { en = "COINS\nFOR UPGRADE!" , ru = "МОНЕТ\nНА УЛУЧШЕНИЕ!" }.getString();

				Menu.setText ( objGrade , "text-alert", strMissing + " " + strQantity + " " + strCoins );
				
				Menu.setText( objGrade , "text-cost", string.Empty );
			} 


		} else {
			if ( objAbout != null ) {
				// Adding x times Vector3.left moves the about section to x 0; for example, 150
				// becomes 0.
				objAbout.transform.localPosition += objAbout.transform.localPosition.x * Vector3.left;
			}
			objGrade.SetActive( false );
		}
	}

	protected override void OnActivate()
	{
		if (ready)
		{
			Redraw();
		}
	}

	void Redraw()
	{
		if ( objAbout != null )
			RedrawAbout();
		if ( objGrade != null )
			RedrawGrade();

		ready = true;
	}


	void onRepare() {

		// Charges the current orbital's repair cost and stamps the repair time, then saves before
		// redrawing, which restarts the countdown.
		ACCOUNT.DecMoney( ORBITALS.GetRecordOrbital( ACCOUNT.GetOrbitalId() ).repairCost );
		ACCOUNT.SetOrbitalLastRepairDate();

		ACCOUNT.Save();

		Redraw();
	}

	void onGrade() {

		String currOrbital = ACCOUNT.GetOrbitalId();
		RecordOrbital upgradeOrbital = getNextOrbital();
		Debug.Log("-- upgrade ORBITAL from " + currOrbital + " to " + upgradeOrbital);

		// Upgrades only when a different orbital is offered. The price comes from getGradeCost, so
		// MenuOrbitalExtra charges its own amount.
		if ( upgradeOrbital != null && upgradeOrbital.id != currOrbital ) {

			ACCOUNT.DecMoney( getGradeCost(upgradeOrbital) );
			ACCOUNT.SetOrbitalId( upgradeOrbital.id );
			ACCOUNT.Save();

			// With an about section the panel redraws to show the new orbital; a panel with only
			// the grade section closes instead.
			if ( objAbout != null ) {
				Redraw();
			} else {
				Close();
			}
			
			// Other objects are told about the change only after the account is saved.
			ObjBase.SendMessageDown("ORBITALS_MESSAGE_CHANGED");
		}
		
	}

	void onIAP()
	{
		// The two menus point at each other through onKillUnhide, and the store is hidden right
		// after opening, before this menu closes.
		var iapMenu = OpenMenu ( "MENU-IAP", 10 );		
		iapMenu.GetComponent<Menu>().onKillUnhide = gameObject;

		onKillUnhide = iapMenu;
		onKillUnhide.SetActive( false );

		Close();
	}

	void onExtra()
	{
		// Same handoff as in onIAP, for the extra menu.
		var extraMenu = OpenMenu ( "MENU-ORBITAL-EXTRA", 10 );		
		extraMenu.GetComponent<Menu>().onKillUnhide = gameObject;

		onKillUnhide = extraMenu;
		onKillUnhide.SetActive( false );

		Close();
	}
}
