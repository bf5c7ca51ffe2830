/*
 * Base behaviour for menu objects, plus GUI helpers that find text, buttons and pictures by object
 * name. OpenMenu reuses a menu already created under the same name or loads its prefab from
 * Resources; Activate then shows it, locks touches if asked and records it in openMenuList. Close
 * either plays a "hide" animation or goes straight to ToKill. Update waits for the AudioSource to
 * finish before calling Kill, which unlocks touches, reopens onKillUnhide, runs onKillAction and
 * then hides or deletes the object. Two static lists are shared by all menus: menuList for reuse
 * and openMenuList for counting open menus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;

public class Menu : ObjBase
{
	protected const string MSG_CLOSE 			= "MESSAGE_CLOSE_MENU";
	protected const string MSG_SWITCH_MUSIC 	= "MESSAGE_SWITCH_MUSIC";
	protected const string MSG_SWITCH_SOUND		= "MESSAGE_SWITCH_SOUND";
	
	public AudioClip onOpenAudio;
	public AudioClip onCloseAudio;
	
	public bool lockTouchObject = false;		// lock touch after show
	
	/// <summary>
	/// When true, Kill only deactivates the object, so OpenMenu can show it again; otherwise the
	/// object is deleted.
	/// </summary>
	public bool hideOnClose;
	
	// menus
	public GameObject onKillUnhide = null;
	/// <summary>
	/// Runs once in Kill and is then cleared.
	/// </summary>
	public Action     onKillAction = null;
	
	/// <summary>
	/// Set by ToKill; Update polls it until the close sound stops.
	/// </summary>
	private bool toKill = false;
	/// <summary>
	/// Ensures this menu issues at most one TouchObject.Lock before its matching UnLock.
	/// </summary>
	private bool touchLocked = false;

	protected AudioSource _audioSource;
	/// <summary>
	/// Looked up once and cached. It stays null when the object has no AudioSource, which Update
	/// treats as nothing to wait for.
	/// </summary>
	protected AudioSource audioSource
	{
		get
		{
			if (_audioSource == null)
			{
				_audioSource = GetComponent<AudioSource>();
			}
			
			return _audioSource;
		}
	}
	
	protected Animator _anime;
	protected Animator anime
	{
		get
		{
			if (_anime == null)
			{
				_anime = GetComponent<Animator>();
			}
			
			return _anime;
		}
	}
	
	// Use this for initialization
	//**********************
	void Awake()
	{
		// Every descendant named button-close that has a TouchObject is wired to Close, so such
		// buttons work without per-menu code. The init hook runs afterwards for subclasses.
		GameObject [] array = findWithNameDeepSet( "button-close" );
		
		if (array != null)
		{
			for (int i=0; i<array.Length; i++)
			{
				TouchObject to = array[i].GetComponent<TouchObject>();
				
				if (to != null)
				{					
					to.onTapActionExtern = Close;
				}
			}
		}

		init();
	}

	public virtual void OnClose()
	{
		Debug.Log("OnClose");
		
		Close();
	}
	
	protected virtual void init()
	{
	}
	
	public void Activate()
	{
		gameObject.SetActive(true);
		
		if (anime != null)
		{
			anime.SetTrigger("show");
		}

		if (onOpenAudio!=null)
		{
			ObjBase.PlayAudio(gameObject, onOpenAudio);
		}
		
		TouchLock();
		
		// Keeps a single EventSystem. The menu's own copy is destroyed when the root already has a
		// different one; otherwise it is moved under ObjBase.Root, so later menus find it there.
		EventSystem localEventSystem = gameObject.GetComponentInChildren<EventSystem>();
		EventSystem rootEventSystem = ObjBase.Root == null ? null : ObjBase.Root.transform.GetComponentInChildren<EventSystem>();
		
		if (localEventSystem != null)
		{
			if (rootEventSystem != null && localEventSystem != rootEventSystem)
			{
				GameObject.Destroy( localEventSystem.gameObject );
			}
			else if (ObjBase.Root != null)
			{
				localEventSystem.transform.SetParent(ObjBase.Root.transform);
			}
		}

		AddOpenMenu(this);
		
        OnActivate();
	}
    
    // virtual function
    virtual protected void OnActivate()
    {
    }
	
	// Update is called once per frame
	//**********************
	void Update () 
	{
		// Waiting on the AudioSource lets the sound started in Close finish before the object goes
		// away.
		if (toKill)
		{
			if (audioSource == null || !audioSource.isPlaying)
			{
				Kill();
			}
		}
	}
	
	// to kill after delay
	//*************
	void ToKill()
	{
		toKill = true;
	}
	
	void TouchLock()
	{
		if (lockTouchObject && !touchLocked)
		{
			touchLocked = true;
			
			TouchObject.Lock();
		}
	}
	
	void TouchUnLock()
	{
		if (lockTouchObject && touchLocked)
		{
			touchLocked = false;
			
			TouchObject.UnLock();
		}
	}
	
	// kill this
	//***********
	public void Kill()
	{
		Debug.Log("kill: name=" + name + " onkill=" + onKillUnhide);

		TouchUnLock();
		
		toKill = false;
		
		// Opened by name, so it reuses the instance in menuList when one exists.
		if (onKillUnhide != null)
		{
			OpenMenu(onKillUnhide.name);
		}
		
		onKillUnhide = null;

		if (onKillAction != null)
		{
			onKillAction();
		}
		
		onKillAction = null;

		DelOpenMenu(this);
		
		if (hideOnClose)
		{
			gameObject.SetActive(false);
		}
		else
		{
			this.Delete();
		}
	}

	void OnDisable()
	{
		// Covers a menu deactivated without Kill, such as OpenMenu with visible false, and
		// OnDestroy does the same on deletion. The touchLocked flag prevents a second UnLock.
		TouchUnLock();
		DelOpenMenu(this);
		// A deactivation stops the hide wait, so the guard is cleared for the next Close.
		ieClose = null;
	}	

	void OnDestroy()
	{
		TouchUnLock();
		DelOpenMenu(this);
	}
	
	// *************
	// WORK WITH GUI
	// *************
	
	// set obj cost
	//*************************************
	protected void setCost(string itemName, int ingame, string costStr)
	{
		// The coin amount goes into coins-text, and the localized prefix plus costStr goes into
		// price-text, both under the object named itemName.
		string lableFor = new StringLocalized()
		{
			ru="за ",
			en="for ",
		}.getString();

		string cost = lableFor + costStr;
        
        GameObject objItem = findWithNameDeep(itemName);
        
        Debug.Log (">>>>>>>> setCost ingame=" + ingame + " cost=" + costStr + " item=" + objItem);
        
        ObjectText ocoins = findWithNameDeep(objItem, "coins-text").GetComponent<ObjectText>();
        ocoins.setTextAll( ingame.ToString() );
        Debug.LogError("Menu.cs:=> "+ingame.ToString());
        ocoins.redraw();
        
        ObjectText ocost = findWithNameDeep(objItem, "price-text").GetComponent<ObjectText>();
        ocost.setTextAll( cost );
        Debug.LogError("Menu.cs:=> "+cost);
        ocost.redraw();
	}
	
	// set action on {name} obj
	//**********************************************
	static public void setButtonAction(GameObject objParent, string buttonName, Action action)
	{
		// Every descendant with that name gets a TouchObject, added when missing, and its tap
		// action is replaced. No match does nothing.
		GameObject [] but_array = findWithNameDeepSet(objParent, buttonName);
		
		if (but_array == null) return;
		
		foreach (GameObject b in but_array)
		{
			TouchObject to = b.GetComponent<TouchObject>();
			if (to == null) to = b.AddComponent<TouchObject>();
		
			to.onTapActionExtern = action;
		}
		
	}

	// set action on {name} obj
	//*************************
	public void setButtonAction(string buttonName, Action action)
	{
		setButtonAction(gameObject, buttonName, action);
	}

	// set text on {name} obj
	//***********************************************************************
	static public void setText(GameObject objParent, string txtName, string str)
	{
		// The two-argument overloads keep the current font; only the fontType overload applies
		// one.
		setText(objParent, txtName, str, FONT.FontType.BASE, false);
	}
	
	// set text on {name} obj
	//*********************************
	public void setText(string txtName, string str)
	{
		setText(txtName, str, FONT.FontType.BASE, false);
	}
	
	// set text on {name} obj
	//**************************************************************
	public void setText(string txtName, string str, FONT.FontType fontType)
	{
		setText(txtName, str, fontType, true);
	}

	// set text on {name} obj
	//*************************************************************************
	private void setText(string txtName, string str, FONT.FontType fontType, bool useType)
	{
		setText(gameObject, txtName, str, fontType, useType);
	}

	// set text on {name} obj
	//**********************************************************************************
	private static void setText(GameObject objParent, string txtName, string str, FONT.FontType fontType, bool useType)
	{
		GameObject gui = findWithNameDeep(objParent, txtName);
		if (gui == null) return;

		// A null string removes the text object instead of clearing it.
		if (str == null) 
		{
			Delete(gui);
		}
		else
		{
			ObjectText ot = gui.GetComponent<ObjectText>();
		
			ot.setTextAll(str);
			if (useType) ot.setFontType( fontType );
			
			ot.redraw();
		}
	}
	
    
	// set button action on {btnName} obj
	//***********************************
	public void setButton(string btnName, string message)
	{
		setButton (btnName, message, null);
	}
    // set scale on obj
	//***********************************
	public void setButton(string btnName, Vector3 scale)
	{
		GameObject gui = findWithNameDeep(btnName);
		if (gui!=null)
        {
			iTween.ScaleTo(gui, scale, 0.3f);
        }
    }

	// set active
	//***********************************
	public void setButton(string btnName, bool active)
	{
		float alfa = 1.0f;
		
		if (!active)
		{
			alfa = 0.2f;
		}
		
		// Inactive buttons fade to 0.2 alpha over 0.3 s and lose their collider, so they cannot be
		// tapped.
		setButton(btnName, active, alfa, 0.3f);
	}
    
	// set active
	//***********************************
	public void setButton(string btnName, bool active, float alfa, float dt)
	{
		GameObject gui = findWithNameDeep(btnName); 
		
		if (gui!=null)
		{
			iTween.FadeTo(gui, alfa, dt);
		
			if (gui.GetComponent<Collider>() != null)
			{
				gui.GetComponent<Collider>().enabled = active;
			}		
		}
	}
	
	// set button action on {btnName} obj
	//***********************************
	public void setButton(string btnName, string message, string btnTitle)
	{
		GameObject gui = findWithNameDeep(btnName);
		if (gui==null) return;

		// A null message deletes the button. Otherwise the button sends message when tapped, and
		// btnTitle goes into the ObjectText of its first child.
		if (message == null) 
		{
			Delete(gui);
		}
		else
		{
			TouchObject to = gui.GetComponent<TouchObject>();
			if (to == null) to = gui.AddComponent<TouchObject>();
		
			to.onTapMessage = message;
		
			if (btnTitle!=null) 
			{
				ObjectText ot = gui.transform.GetChild(0).GetComponent<ObjectText>();
				ot.setTextAll(btnTitle);
                Debug.LogError("Menu.cs:=> "+btnTitle);
				ot.redraw();
			}
		}
	}
	
	static public void setPicture(GameObject objParent, string objName, string picName)
	{
		GameObject gui_pic = findWithNameDeep(objParent, objName);
		
		if (gui_pic!=null) 
		{
			SpriteTextureMap2D sp_tex = gui_pic.GetComponent<SpriteTextureMap2D>();
			
			if (sp_tex != null)
			{
				sp_tex.setPictureName( picName );
			}
		}
	}
	
	public void setPicture(string picName)
	{
		setPicture(gameObject, "pic", picName);
	}

	// close
	//******
	protected void Close()
	{
		// The close sound starts first, and ToKill later waits for it.
		if (onCloseAudio!=null)
		{
			ObjBase.PlayAudio(gameObject, onCloseAudio);
		}
		
		// with anime?
		//--------------
		if (anime!=null)
		{
			// ieClose stays non-null while a hide is pending, so repeated Close calls neither
			// retrigger the animation nor start a second wait.
			if (ieClose == null)
			{
				Debug.Log ("hide");
				
				anime.SetTrigger("hide");
				ieClose = IEClose();
				StartCoroutine(ieClose);
			}
		}
		else
		{
			ToKill();
		}
	}
	
	// close after delay
	//******************
	private IEnumerator ieClose;
	private IEnumerator IEClose()
	{
		// Fixed half-second wait for the hide animation before ToKill.
		yield return new WaitForSeconds(0.5f);
		
		// Cleared before ToKill so that a reused menu can hide again on a later Close.
		ieClose = null;
		
		ToKill();
	}
	
	// add menu
	//******
	private static Menu [] AddMenu(Menu [] menus, Menu menu)
	{
		// Builds a new array one slot longer than the live entries. Null and destroyed menus are
		// dropped, because Unity's == treats destroyed objects as null, and menu is appended last.
		ArrayList temp = new ArrayList();
		
		if (menus != null)
		{
			foreach (Menu m in menus)
			{
				if (m != null)
				{
					temp.Add(m);
				}
			}
		}
		
		Menu [] result = new Menu[temp.Count+1];
		
		if (temp.Count > 0)
		{
			for (int i=0; i<temp.Count; i++)
			{
				result[i] = (Menu) temp[i];
			}
		}
		
		result[result.Length-1] = menu;

		return result;
	}
	
	// open menu
	//**********
	private static Menu[] menuList;
	
	public static GameObject OpenMenu(string menuName, Transform parentTrans, float dz)
	{
		// menuList holds every menu created here and is searched by object name to reuse
		// instances.
		if (menuList != null)
		{
			foreach (Menu s in menuList)
			{
				if (s!=null && s.name == menuName)
				{
					s.gameObject.SetActive(true);
					s.Activate();
					
					return s.gameObject;
				}
			}
		}

		GameObject mo = (GameObject) Instantiate( Resources.Load(menuName) );
		// Renamed because Instantiate adds a "(Clone)" suffix; reuse and onKillUnhide lookups
		// match on this name.
		mo.name = menuName;
		
		Menu menu = mo.GetComponent<Menu>();
		menu.Activate();
			
		menuList = AddMenu(menuList, menu);
		Container2D.Add(mo);
		
		return mo;
	}
	
	public static GameObject OpenMenu(string menuName, float dz)
	{
		return OpenMenu(menuName, Camera.main.transform, dz);
	}
	
	public static GameObject OpenMenu(string menuName)
	{
		return OpenMenu(menuName, null, 0);
	}

	/// <summary>
	/// Activate has already run before SetActive(visible). Passing false triggers OnDisable, which
	/// undoes the touch lock and removes the open-list entry.
	/// </summary>
	public static GameObject OpenMenu(string menuName, bool hideOnClose, bool visible)
	{
		GameObject mo = OpenMenu(menuName, 0);
		
		Menu m = mo.GetComponent<Menu>();
		
		m.hideOnClose = hideOnClose;
		
		mo.SetActive(visible);
		
		return mo;
	}

	/// <summary>
	/// Menus currently shown, one entry per GameObject; GetOpenMenuCount reports its size.
	/// </summary>
	static ArrayList openMenuList = null;

	static private void AddOpenMenu(Menu item)
	{
		if (item == null) return;

		// add to list
		if (openMenuList == null) 
		{	
			openMenuList = new ArrayList();
			openMenuList.Add(item);
			
			return;
		}
		
		bool exist = false;
		
		for (int i=0; i<openMenuList.Count; i++)
		{
			Menu mm = (Menu) openMenuList[i];
			
			if (mm != null)
			{
				// Entries are compared by GameObject instance id, so reactivating a menu does not
				// add it twice.
				if (mm.gameObject.GetInstanceID() == item.gameObject.GetInstanceID())
				{
					exist = true;
				}
			}
		}
		
		if (!exist)
		{
			openMenuList.Add(item);
		}
	}
	
	static private void DelOpenMenu(Menu item)
	{
		if (item == null) return;
		if (openMenuList == null || openMenuList.Count <= 0) return;
					
		int del_id = -1;
		
		// Removes only the last matching entry; AddOpenMenu keeps at most one per GameObject
		// anyway.
		for (int i=0; i<openMenuList.Count; i++)
		{
			Menu menu = (Menu) openMenuList[i];
			
			if (menu != null)
			{
				if (menu.gameObject.GetInstanceID() == item.gameObject.GetInstanceID())
				{
					del_id = i;
				}
			}
		}
		
		if (del_id >= 0)
		{
			openMenuList.RemoveAt(del_id);
		}
	}
    
    public static int GetOpenMenuCount()
    {
        if (openMenuList == null)
        {
            return 0;
        }
        
        return openMenuList.Count;
    }
	
	// catch actions

    virtual protected void CatchMessage_This(string message)
    {
    }

	/// <summary>
	/// Subclasses that override CatchMessage itself, as MenuAlert does, bypass the
	/// CatchMessage_This hook.
	/// </summary>
	protected override void CatchMessage(string message)
    {
		CatchMessage_This(message);
    }
};
