/*
 * Shows the player's rating name and picture. Start finds the pic and txt-rating children, takes
 * the current rating from RATINGS and draws it, and Init can later replace the rating and redraw.
 * Either display is skipped when its object or component is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRating : Menu
{
	private SpriteTextureMap2D pic;
	private ObjectText txt;
	private RecordRating recordRating;

	void Start()
	{
		GameObject obj = findWithNameDeep ( "pic" );
		if ( obj != null)
		{
			pic = obj.GetComponent<SpriteTextureMap2D>();
		}

		obj = findWithNameDeep ( "txt-rating" );
		if ( obj != null)
		{
			txt = obj.GetComponent<ObjectText>();
		}


		recordRating = RATINGS.getRating();  		

		Redraw();
	}

	private void Redraw()
	{
		if ( txt != null )
		{
			// The name is passed through PUBLIC.formatString with the argument 11, and redraw is
			// then called to refresh the text.
			txt.setTextAll ( PUBLIC.formatString ( recordRating.name.getString() , 11 ) );
			Debug.LogError("MenuRating.cs:=> " + PUBLIC.formatString(recordRating.name.getString(), 11));
			txt.redraw();
		}

		if ( pic != null )
		{
			pic.setPictureName ( recordRating.visual + ".png" );
		}

	}

	public void Init(RecordRating rating)
	{
		// If called before Start, nothing is drawn because the displays are not found yet, and
		// Start then replaces the rating with RATINGS.getRating().
		this.recordRating = rating;
		Redraw();
	}
}
