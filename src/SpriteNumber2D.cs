/*
 * Shows a non-negative integer as a row of digit sprites from the "interface" atlas, named prefix
 * plus digit, with one slot per decimal place and slot 0 holding the units. setValue clears slots
 * above the new digit count and then reuses or creates one sprite per slot. Each lower digit is
 * chained as a child of the next higher one, and the highest digit is parented to this object and
 * shifted left. setPrefixName rebuilds the number from the stored currValue.
 */
using UnityEngine;

public class SpriteNumber2D : ObjBase
{
   private GameObject[] sprs = new GameObject[50];
   private string       prefix = "num-";
   private int          currValue = -1;
   
   private void Awake()
   {
   }
   
   
   /// <summary>
   /// Reuses an existing sprite by swapping its picture, or creates one the first time; a slot at
   /// or beyond 50 returns null.
   /// </summary>
   private GameObject updateDigit(int slot, int digit)
   {
      GameObject spr = null;
      
      if (slot < sprs.Length)
      {
         if (sprs[slot] != null)
         {
             // update
             spr = sprs[slot];
             spr.GetComponent <SpriteTextureMap2D>().setPictureName(prefix + digit.ToString() + ".png");
         }
         else
         {
            // init
            sprs[slot] = ResourceManager.createSprite("interface", prefix + digit.ToString());
            spr = sprs[slot];
         }
      }
      
      return spr;
   }
   
   private void clearDigit(int slot)
   {
      // Slot 0 is never removed here, so the units sprite survives across values; only Clear
      // deletes it.
      if (slot < sprs.Length && slot > 0)
      {
         GameObject obj = sprs[slot];
         
         if (obj != null)
            Delete(obj);
         
         sprs[slot] = null;
      }
   }

   public void setValue(int n)
   {
      // For zero, every sprite is cleared and then slot 0 is recreated below showing "0".
      if (n == 0)
         Clear();
      
      currValue = n;
      
      GameObject prev = null;
      Vector3 shift = new Vector3(1, 0, 0);
      
      // clear size difference
      if (n > 0)
      for (int i = (int)Mathf.Ceil(Mathf.Log10(n)); i < sprs.Length; i++)
      {
         clearDigit(i);
      }
      
      // update digits
      
      if (n == 0)
      {   
         prev = updateDigit(0, 0);
      }
      else
      for (int i = 0; n >= Mathf.Pow(10,i); i++)
      {
         float div = Mathf.Pow(10,i+1);
         // Isolates digit i. For n = 345 and i = 1: div = 100, 345 - 3*100 = 45, 45/10 = 4.5,
         // floor gives 4.
         int digit =  Mathf.FloorToInt((n - Mathf.Floor(n/div) * div) / Mathf.Pow(10, i));
         
         GameObject digitSpr = updateDigit(i, digit);
         
         if (prev != null)
         {
            // Places the lower digit one sprite-width to the right of the higher digit and makes
            // it that digit's child, so moving the highest digit moves the whole row.
            prev.transform.position = digitSpr.transform.position + shift * PUBLIC.getSpriteSize(digitSpr).x;
            prev.transform.parent = digitSpr.transform;
         }
         
         prev = digitSpr;
      }
      
      prev.transform.position = transform.position;
      prev.transform.parent   = transform;

      // getOffset adds up the widths of slots 1 and up, leaving out the units digit, and the row
      // is shifted left by half that sum.
      Vector2 ofs = getOffset();
      prev.transform.localPosition = new Vector3(-ofs.x/2, 0, 0);
   }
   
   public void setPrefixName(string prefix)
   {
      this.prefix = prefix;
      
      if (currValue >= 0)
      {
        Clear();
        setValue(currValue);
      }
   }
   
   public void Clear()
   {
      for (int i = 0; i < sprs.Length; i++)
      {
         if (sprs[i] != null)
            Delete(sprs[i]);
         sprs[i] = null;
      }
   }
   
   public Vector2 getOffset()
	{
		Vector2 v = Vector2.zero;
		
		for (int i = 1; i < sprs.Length; i++)
		{
			if (sprs[i] != null)
			{
				SpriteTextureMap2D spr = sprs[i].GetComponent <SpriteTextureMap2D>();
				v.x +=  spr.getSize().x;
				v.y = Mathf.Max(v.y, spr.getSize().y);
			}
		}
		
		return v;
	}
	
	public Vector2 getSize()
	{
		Vector2 v = Vector2.zero;
		
		for (int i = 0; i < sprs.Length; i++)
		{
			if (sprs[i] != null)
			{
				SpriteTextureMap2D spr = sprs[i].GetComponent <SpriteTextureMap2D>();
				v.x +=  spr.getSize().x;
				v.y = Mathf.Max(v.y, spr.getSize().y);
			}
		}
		
		return v;
	}
}
