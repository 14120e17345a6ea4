/// <summary>
/// Shop item barrel.
/// Handles the barrel visualization.
/// </summary>

using UnityEngine;
using System.Collections;

// ################################################################################

public class ShopItemObjectBarrel : ShopItemObjectBase
{
	#region VARIABLES
	
	/// <summary>
	/// The texture of the preview barrel.
	/// </summary>
	public UITexture m_uiTexture;
	public Color m_BackColor;
	/// <summary>
	///  Container file to modify the bits in the shader
	/// </summary>
	Material m_mat;
	
	/// <summary>
	/// Quadratic background behind the barrel.
	/// </summary>
	public UISprite m_uiBackground;
	
	public Color m_colorBackground;
	public Color m_colorBackgroundSelected;
	
	/// <summary>
	/// The label texture ("new", etc.)
	/// </summary>
	public UISprite m_uiLabel;
	/// <summary>
	/// The new label texture for the new normale barrel version.
	/// </summary>
	public UITexture m_uiLabelTexture;
	/// <summary>
	/// The texture for the new rare barrel.
	/// </summary>
	public Texture m_texRare;
	/// <summary>
	/// The label name showing "new".
	/// </summary>
	public string m_strLabelNameRare;
	/// <summary>
	/// The label showing a border around the barrel when selected.
	/// </summary>
	public UISprite m_uiLabelSelection;
	/// <summary>
	/// The name of the sprite of the border sprite when selected.
	/// </summary>
	public string m_uiLabelSelectionRare;
	
	// ################################################################################

	/// <summary>
	/// Label to show how many pieces you get when buying a new one.
	/// </summary>
	public UILabel m_uiLabelFB;
	
	/// <summary>
	/// Show how many barrel this one daily active barrel is allowed to show to prevent 
	/// bug-abuse in the fb barrel selection.
	/// </summary>
	public UILabel	m_uiLabelDailyActiveBarrel;

	/// <summary>
	/// Daily active barrel class which holds the entity of the current barrels.
	/// </summary>
	private DailyActiveBarrel	m_dailyActiveBarrel;
	/// <summary>
	/// Gets or sets the daily active barrel class which holds the entity of the current barrels.
	/// </summary>
	/// <value>
	/// The daily active barrel class which holds the entity of the current barrels.
	/// </value>
	public DailyActiveBarrel	dailyActiveBarrel
	{
		set { m_dailyActiveBarrel = value; }
		get { return m_dailyActiveBarrel;}
	}
	
	/// <summary>
	/// The gameobject which contains the pieces to show you get when buying one.
	/// </summary>
	public GameObject m_gobjFB;
	
	/// <summary>
	///  Button that is used to select FB Barrels
	/// </summary>
	public UIButton m_uiButtonFB;

	/// <summary>
	/// Button to select it - is completely overlaying the barrel.
	/// </summary>
	public UIButton m_uiButtonUse;
	
	/// <summary>
	/// Scrollview which will be needed to deactivate scrollview only on drag, not on normal clickking
	/// </summary>
	public UIDragScrollView	m_uiDragScrollView;
	
	/// <summary>
	/// The reference to the menu handler.
	/// </summary>
	public MenuHandler	m_MenuHandler;
	/// <summary>
	/// Template for the "new" label material. Its alpha is changed on each refresh, and the label
	/// gets a fresh copy of it.
	/// </summary>
	private Material m_MatLabel;

	#endregion
	
	#region PRIVATE VARIABLES
	
	private Tutorial		m_Tutorial;
	private GameObject 		m_gobj;
	private Material 		m_matStandard;
	/// <summary>
	/// The last vector handed to the shader, passed on to the complete-barrel popup.
	/// </summary>
	private Vector4			m_v4BarrelState;
	private UIPanel			m_CurrentUIPanel;
	
	#endregion
	
	#region GET/SET
		/// <summary>
	/// Raises the start event.
	/// Sets the standard material to the current material.
	/// </summary>
	void Start()
	{
		// setBarrelState clones this material, so the clone only works after Start has run.
		m_matStandard = m_uiTexture.material;
	}
	
	/// <summary>
	/// Refreshs the visualization (label new or nothing, selectability, etc.)
	/// </summary>
	public override void refreshItem()
	{
		base.refreshItem();
		
		// Resolved on the first refresh. onSelectUse and onSelectFB use these fields, so a refresh
		// must come before any tap.
		if( m_Tutorial == null)
		{
			m_Tutorial = Tutorial.instance;
		}
		
		if( m_MenuHandler == null)
		{
			m_MenuHandler = MenuHandler.instance;
			
		}
		
		// Showing "new" label on the barrel?
		if( m_Tutorial.GetTutorial( LocaText.Str.tut_barrel_new).m_bSeen &&
			m_dailyActiveBarrel.m_eState != DailyActiveBarrel.State.inactive &&
			m_shopItem.CurrentState != ShopItem.State.locked)
		{
			if( m_MatLabel == null)
			{
				m_MatLabel = m_uiLabelTexture.material;
			}
			
			// Alpha 1 shows the "new" label, alpha 0 in the else branch hides it.
			Color	colorLabel = m_MatLabel.color;
			colorLabel.a = 1.0f;		
			m_MatLabel.color = colorLabel;
			// The previous copy is destroyed unless it is the template itself. Each refresh then
			// replaces it with one new copy.
			if( m_uiLabelTexture.material != m_MatLabel)
			{
				Destroy( m_uiLabelTexture.material);
			}
			m_uiLabelTexture.material = new Material( m_MatLabel);
		}
		else
		{
			if( m_MatLabel == null)
			{
				m_MatLabel = m_uiLabelTexture.material;
			}
			
			Color	colorLabel	= m_MatLabel.color;
			colorLabel.a			= 0.0f;		
			m_MatLabel.color = colorLabel;
			if( m_uiLabelTexture.material != m_MatLabel)
			{
				Destroy( m_uiLabelTexture.material);
			}
			m_uiLabelTexture.material = new Material( m_MatLabel);
		}
		
		deselectObject();
		
		// The texture is reloaded only when the thumbnail name changes. Clearing m_mat makes
		// setBarrelState build a fresh material.
		if( m_uiTexture.mainTexture == null || m_uiTexture.mainTexture.name != m_shopItem.m_strThumbnail)
		{
			m_uiTexture.mainTexture = ShopItemHandler.instance.texName( m_shopItem.m_strThumbnail);
			m_mat = null;	// for resetting selection color
		}
		if( m_shopItem.m_bRare)
		{
			m_uiLabelTexture.mainTexture = m_texRare;
		}
		
		// Counts the spare pieces beyond one per part. For amounts 3, 1 and 2 the label reads 2 +
		// 0 + 1 = "3x".
		int	iFBTiles = 0;
		int iNumFBTilesPerBarrelPiece = 0;
		
		m_gobjFB.SetActive( false);
		for( int i = 0; i < m_shopItem.m_arDependentItems.Length; i++)
		{
			int iBarrelPieceAmount = GameState.Instance.m_listShopItemAmountLists[ (int)m_shopItem.m_arDependentItems[i]];
			if( iBarrelPieceAmount > 1)
			{
				// Only ever set true here. Any single duplicate piece flags the barrel menu.
				MenuHandler.instance.m_menuBarrel.m_bDoublePieces = true;
				m_gobjFB.SetActive( true);
				
				iNumFBTilesPerBarrelPiece += (iBarrelPieceAmount - 1); 
			}
			iFBTiles += iBarrelPieceAmount;
		}
		
		m_uiLabelFB.text = iNumFBTilesPerBarrelPiece.ToString() + "x";
		
		iFBTiles = 0;
		
		// barrel is still locked: show the parts the user already has
		if( m_shopItem.CurrentState == ShopItem.State.locked)
		{
			// Vector to present the Shader with the bits of the barrel's state
			Vector4	v4;
			// One component per part: 0 missing, 1 owned, 2 new from FB. The Vector4 indexer
			// throws past index 3, so at most four dependent items are allowed.
			v4 = new Vector4();
			
			// Run through every barrel part
			for( int i = 0; i < m_shopItem.m_arDependentItems.Length; i++)
			{
				// Count how many of this barrel part the user has
				iFBTiles = GameState.Instance.m_listShopItemAmountLists[ (int)m_shopItem.m_arDependentItems[i]];
				
				// shader gets active part on each index :)
				if( iFBTiles > 0)
				{
					v4[i] = 1;
				}
				
				// user gets this part for free from FB
				if( GameState.Instance.m_lNewBarrelTiles.Contains( m_shopItem.m_arDependentItems[i]))
				{
					// Overrides the 1 set above, so an FB piece shows as new even when it is
					// already owned.
					v4[i] = 2;
				}
			}
			
			// draw the barrle
			setBarrelState( v4);
		}
		else	// barrel is unlocked: every part is shown
		{
			// give him the first barrel part
			GameState.Instance.m_listShopItemAmountLists[ (int)m_shopItem.m_eItemID] = 1;
			
			// all parts are active, parts from fb are marked as new
			Vector4	v4 = Vector4.one;
			for( int i = 0; i < m_shopItem.m_arDependentItems.Length; i++)
			{
				// user gets this part for free "new" from fb
				if( GameState.Instance.m_lNewBarrelTiles.Contains( m_shopItem.m_arDependentItems[i]))
				{
					v4[i] = 2;
				}
			}
			
			// draw it
			setBarrelState( v4);
		}
		
		// select barrel if it's the one you have selected
		if( GameState.Instance.m_iBarrelSkin == (int)m_shopItem.m_eItemID)
		{
			// Must come after the earlier deselectObject, which cleared any previous selection.
			selectObject();
		}
	}
	
	public Vector4 v4BarrelState
	{
		get{ return m_v4BarrelState; }
		set{ m_v4BarrelState = value;}
	}
	
	/// <summary>
	/// Sets the barrel's shader parameter.
	/// </summary>
	/// <param name="_v4">V4, Vector 4, a float vector with x,y,z,w values.</param>
	private void setBarrelState( Vector4 _v4)
	{
		// save v4 to prevent shader flickering
		m_v4BarrelState = _v4;
		
		// One material per barrel. It is made on demand and rebuilt after m_mat is cleared when
		// the texture changes.
		if( m_mat == null)
		{
			m_mat = new Material( m_matStandard);
			m_uiTexture.material = m_mat;
		}
		m_mat.SetVector( "_Selection", _v4);
		
		// also update the material of the draw call if there is one
		if( m_uiTexture.drawCall)
		{	
			// Writes to the draw call's material too, so the change shows without waiting for a
			// rebuild.
			m_uiTexture.drawCall.dynamicMaterial.SetVector( "_Selection", _v4);
		}
	}
	
	/// <summary>
	/// Unloads the texture from the material.
	/// Has to be called if the material and the texture are not null.
	/// </summary>
	public void unloadTexture()
	{
		// m_mat is not cleared here.
		m_uiTexture.mainTexture = null;
		m_uiTexture.material = null;
	}
	
	#endregion
	
	#region ON SELECT
	
	/// <summary>
	/// Raises the select use event.
	/// Centers on the barrel and checks which barrel is used for tutorial compatibility.
	/// </summary>
	public override void onSelectUse()
	{
		// complete on barrel which is showing it how to complete (only exist on tutorials with these elements
		// and on the current state "show"
		if( m_Tutorial.teCurrent != null)
		{
			if( ( Tutorial.instance.teCurrent.m_eTutText == LocaText.Str.tut_barrel_upgrade || 
					Tutorial.instance.teCurrent.m_eTutText == LocaText.Str.tut_barrel_new) && 
				(Tutorial.instance.eState == Tutorial.State.on))
			{
				MenuHandler.instance.m_uiSounds.buttonPress();
				m_Tutorial.Hide();
				return;
			}
		}
			
		// can't complete barrel if tutorial is not done, so return
		if( !m_Tutorial.GetTutorial( LocaText.Str.tut_barrel_upgrade).m_bSeen)
		{
			return;
		}
		
		// barrel is still locked: offer to complete it
		if( m_shopItem.CurrentState == ShopItem.State.locked)
		{
			// Blocks taps during menu transitions and panel scrolling, and offers completion only
			// with at least one tile unlocked.
			if( m_MenuHandler.getMenuBaseByState( MenuHandler.State.MenuBarrel).CurrentMenuState == MenuBase.MenuState.Active && 
				MenuHandler.CurrentState != MenuHandler.State.Transition &&
				MenuBarrel.m_eSpringPanelMovement != MenuBarrel.SpringPanelMovement.moving &&
				m_shopItem.iTilesUnlocked() > 0)
			{
				MenuHandler.instance.m_uiSounds.buttonPress();
				
				// complete it, if it's not already on complete
				if( MenuHandler.CurrentState != MenuHandler.State.MenuPopupCompleteBarrel)
				{
					// Passes complete as the callback, with the current shader state and texture
					// for the popup preview.
					m_MenuHandler.m_menuPopupCompleteBarrel.showPopupCompleteBarrel( MenuHandler.State.MenuPopupCompleteBarrel, MenuBase.MenuTransition.Forward, m_MenuHandler.getMenuBaseByState( MenuHandler.State.MenuBarrel), m_v4BarrelState, m_uiTexture.mainTexture, string.Empty, null, complete, m_shopItem.m_eItemID, m_shopItem);
				}
				else	// or return to barrel selection
				{
					m_MenuHandler.m_menuPopupCompleteBarrel.onSelectBack();
				}
			}
		}
		// select this barrel on this menu, if the object is not the current one
		else if( m_MenuHandler.m_menuBarrel.SelectedShopBarrel != this)
		{
			selectObject();
			m_MenuHandler.m_menuBarrel.SelectedShopBarrel.deselectObject();
			m_MenuHandler.m_menuBarrel.SelectedShopBarrel = this;
			
			MenuPopupShop.instance.equipItem( m_shopItem, null);
			
			MenuHandler.instance.m_uiSounds.buttonPress();
			
			GameState.save( false);
		}
	}
	
	/// <summary>
	/// Completes the Barrel.
	/// </summary>
	public void complete()
	{
		// set all tiles to get a complete barrel
		for( int i = 0; i < m_shopItem.m_arDependentItems.Length; i++)
		{
			// give user first barrel part
			if( GameState.Instance.m_listShopItemAmountLists[ (int)m_shopItem.m_arDependentItems[i]] == 0)
			{
				GameState.Instance.m_listShopItemAmountLists[	(int)m_shopItem.m_arDependentItems[i]]++;
			}
			
			// remove the FB tile
			if( GameState.Instance.m_lNewBarrelTiles.Contains( m_shopItem.m_arDependentItems[i]))
			{
				GameState.Instance.m_lNewBarrelTiles.Remove( m_shopItem.m_arDependentItems[i]);
			}
		}
		
		// set state of shopitem and barrel itself
		m_shopItem.CurrentState = ShopItem.State.unlocked;
		
		// start tutorial if it's not there before
		if( Tutorial.instance.display( LocaText.Str.tut_barrel_new, true, tutFinished, null, null))
		{
			setInForeground();
		}
		else
		{
			onSelectUse();	// as the same in "else" if somebody takes the correct bits for complete
		}
		
		refreshItem();
		
		GameState.save( false);
	}
	
	#endregion
	
	#region SPECIAL MOVE OF GAMEOBJECT
	
	/// <summary>
	/// Sets the barrel to the foreground.
	/// Only needed for tutorial.
	/// </summary>
	public void setInForeground()
	{
		if( m_gobj == null)
		{
			m_gobj = gameObject;
		}
		
		// base setting is the menu
		MainMenuCameraMovement.instance.m_gobjCamBarrelTut.SetActive( true);
		
		// The object is inactive while the panel is added and its own layer changed, and is
		// enabled again afterwards.
		m_gobj.SetActive( false);
		m_CurrentUIPanel = m_gobj.AddComponent<UIPanel>();
		m_CurrentUIPanel.clipping = UIDrawCall.Clipping.SoftClip;
		
		// Keeps the panel's clip offset and sets a 1200 x 1200 soft clip size.
		Vector4	v4 = m_CurrentUIPanel.baseClipRegion;
		v4.z = 1200.0f;
		v4.w = 1200.0f;
		m_CurrentUIPanel.baseClipRegion = v4;
		m_gobj.layer = (int)MiLayer.Clickable;
		m_gobj.SetActive( true);
		
		// Child layers follow one frame later, through the coroutine.
		StartCoroutine( waitAfterPanelAdding( MiLayer.Clickable));
	}
	
	/// <summary>
	/// Sets the barrel to the background.
	/// Only needed for tutorial (to hide the barrel after the tutorial).
	/// </summary>
	public void setInBackground()
	{
		MainMenuCameraMovement.instance.m_gobjCamBarrelTut.SetActive( false);
		// Assumes setInForeground ran first, since m_gobj and m_CurrentUIPanel are set only there.
		m_gobj.SetActive( false);
		
		Destroy( m_CurrentUIPanel);
		
		m_gobj.layer = (int)MiLayer.UI3DMainMenu;
		m_gobj.SetActive( true);
		
		StartCoroutine( waitAfterPanelAdding( MiLayer.UI3DMainMenu));
	}

	IEnumerator waitAfterPanelAdding( MiLayer _layer)
	{
		// Waits one frame after the panel change before relayering all children, including the
		// root.
		yield return null;
		
		Transform[]	transChilds = m_gobj.GetComponentsInChildren<Transform>();
		for( int i = 0; i < transChilds.Length; i++)
		{
			transChilds[i].gameObject.layer = (int)_layer;
		}
	}
	
	/// <summary>
	/// Call this function after the tutorial has finished.
	/// </summary>
	private void tutFinished()
	{
		RefreshButtonParenting.instance.checkIfActive();
		FacebookParenting.instance.checkIfActive();
		
		MenuHandler.instance.m_menuBarrel.checkRandomBarrelPiece();
		
		// The barrel goes back to the normal layer before onSelectUse selects it.
		setInBackground();
		
		onSelectUse();
	}
	
	#endregion
	
	#region SELECTION
	
	/// <summary>
	/// Select the barrel object visually.
	/// </summary>
	public override void selectObject()
	{
		// Once a rare barrel has been selected, the border keeps the rare sprite. deselectObject
		// only hides it.
		if( m_shopItem.m_bRare)
		{
			m_uiLabelSelection.spriteName = m_uiLabelSelectionRare;
			m_uiLabelSelection.MakePixelPerfect();
		}
		
		m_uiLabelSelection.gameObject.SetActive( true);
		m_uiBackground.color = m_colorBackgroundSelected;
	}
	
	/// <summary>
	/// Deselect the barrel object visually.
	/// </summary>
	public override void deselectObject()
	{
		m_uiLabelSelection.gameObject.SetActive( false);
		m_uiBackground.color = m_colorBackground;
	}
	
	#endregion
	
	#region FB SELECTION
	/// <summary>
	/// Raises the select FBB event.
	/// Shows the "not working at the moment" tooltip when selecting a google+ barrel and checking for tutorial too.
	/// </summary>
	public void onSelectFB()
	{
		// complete on barrel which is showing it how to request
		if( (Tutorial.instance.teCurrent != null) && (Tutorial.instance.teCurrent.m_eTutText == LocaText.Str.tut_barrel_trade) && (Tutorial.instance.eState == Tutorial.State.on))
		{
			m_Tutorial.Hide();
			return;
		}
		
		// only show the message while the barrel menu is active and not moving
		if( m_MenuHandler.getMenuBaseByState( MenuHandler.State.MenuBarrel).CurrentMenuState == MenuBase.MenuState.Active && 
			MenuHandler.CurrentState != MenuHandler.State.Transition &&
			MenuBarrel.m_eSpringPanelMovement != MenuBarrel.SpringPanelMovement.moving)
		{
			MenuHandler.instance.m_menuPopupMessage.showPopup( MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, m_MenuHandler.m_menuBarrel, Localization.instance.Get( "label_googleplus_soon"), null, null, true, null);
		}
	}
	#endregion
}
