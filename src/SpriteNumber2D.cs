using UnityEngine;

/// <summary>
/// Draws a number as one sprite per digit, named prefix + digit, from the "interface" atlas. Slot i
/// holds the digit for 10^i.
/// </summary>
public class SpriteNumber2D : ObjBase
{
   /// <summary>
   /// A positive int has at most 10 digits, so these 50 slots are never all used.
   /// </summary>
   private GameObject[] sprs = new GameObject[50];
   private string       prefix = "num-";
   private int          currValue = -1;
   
   private void Awake()
   {
   }
   
   
   private GameObject updateDigit(int n, int v)
   {
      GameObject prev = null;
      
      if (n < sprs.Length)
      {
         if (sprs[n] != null)
         {
             // update
             prev = sprs[n];
             prev.GetComponent <SpriteTextureMap2D>().setPictureName(prefix + v.ToString() + ".png");
         }
         else
         {
            // init
            sprs[n] = ResourceManager.createSprite("interface", prefix + v.ToString());
            prev = sprs[n];
         }
      }
      
      return prev;
   }
   
   private void clearDigit(int n)
   {
      // Slot 0 is never cleared here, because every value keeps a units digit.
      if (n < sprs.Length && n > 0)
      {
         GameObject obj = sprs[n];
         
         if (obj != null)
            Delete(obj);
         
         sprs[n] = null;
      }
   }

   public void setValue(int n)
   {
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
         // Digit at 10^i: for 345 and i = 1, 345 - 3*100 = 45, and floor(45/10) = 4.
         int v =  Mathf.FloorToInt((n - Mathf.Floor(n/div) * div) / Mathf.Pow(10, i));
         
         GameObject o = updateDigit(i, v);
         
         // Each lower digit sits one width of the higher digit to its right and is parented to it.
         // The chain therefore ends at the leading digit, which alone is anchored under this
         // transform.
         if (prev != null)
         {
            prev.transform.position = o.transform.position + shift * PUBLIC.getSpriteSize(o).x;
            prev.transform.parent = o.transform;
         }
         
         prev = o;
      }
      
      prev.transform.position = transform.position;
      prev.transform.parent   = transform;

      // Shifts the leading digit left by half the width of the digits above the units one.
      Vector2 ofs = getOffset();
      prev.transform.localPosition = new Vector3(-ofs.x/2, 0, 0);
   }
   
   public void setPrefixName(string prefix)
   {
      this.prefix = prefix;
      
      // -1 means no value was set yet, so there is nothing to redraw.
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
		
		// Starts at 1 to leave out the units digit, unlike getSize.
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
