/*
 * Animates one reward item: it shows the item, waits, may wait for a click, may show a tutorial,
 * flies to a HUD target and then grants it and destroys itself. doItem starts the sequence. After
 * m_fWaitTime, activateForClick either waits for a click in Update (chest mode) or goes straight
 * on to checkIfItemHasToMove, and from there afterTut, moveToTarget and finished follow. Barrel
 * tiles are bought and saved at once in doItem, and their texture region is faded in through
 * lerpVector. Other items are bought in finished without saving. finished runs the caller's
 * callback last.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelUpItem : MiBehaviour
{
	public enum Mode
	{
		chestItem = 0,
		singleItem = 1,
		recievedBarrelPiece = 2
	}

	private enum State
	{
		animating,
		waitForClick
	}

	public UISprite m_uiSprite;

	public UILabel m_uiLabel;

	public UITexture m_uiTexture;

	private ShopItem m_ShopItem;

	private Action m_actionAfterFinished;

	public MiCommand m_cmdBarrelComplete;

	public MiCommand m_cmdMovementStart;

	private int m_iCount;

	private Mode m_eMode;

	private State m_eState;

	private CoroLerp m_CoroLerpBarrel = new CoroLerp();

	private CoroWait m_wcWaitForNextItem = new CoroWait();

	public float m_fWaitTime = 2f;

	public float m_fDissapearTime = 0.6f;

	public float m_fFadeInBarrelMultiplier = 0.2f;

	public AnimationCurve m_acAnimMoveCurve;

	public float m_fMoveTime = 1f;

	public MiCommand m_cmdFinished;

	private Material m_currLerpMat;

	private Vector4 m_v4StartLerp;

	private Vector4 m_v4EndLerp;

	private void Update()
	{
		// State goes back to animating before continuing, so one click advances the sequence only
		// once.
		if (m_eState == State.waitForClick && Input.GetMouseButtonDown(0))
		{
			m_eState = State.animating;
			checkIfItemHasToMove();
		}
	}

	private void activateForClick()
	{
		// Only chest items wait for a click; the other modes continue as soon as the wait ends.
		if (m_eMode == Mode.chestItem)
		{
			m_eState = State.waitForClick;
		}
		else
		{
			checkIfItemHasToMove();
		}
	}

	public void doItem(Action _actionAfterFinished, ShopItem _shopItem, Mode _eMode = Mode.chestItem)
	{
		MenuHandler.instance.m_uiSounds.itemAppear();
		m_eState = State.animating;
		m_eMode = _eMode;
		m_actionAfterFinished = _actionAfterFinished;
		m_ShopItem = _shopItem;
		// Non-tile items only show their thumbnail sprite here; buying them is left to finished.
		if (m_ShopItem.m_eCategory != ShopItemHandler.Category.BarrelTiles)
		{
			m_uiSprite.spriteName = m_ShopItem.m_strThumbnail;
			m_uiSprite.color = m_ShopItem.m_colorThumbnailStandard;
			m_uiTexture.enabled = false;
			m_wcWaitForNextItem.start(this, activateForClick, m_fWaitTime, MiTime.TimeMode.deltaTime);
			return;
		}
		// Resolves to the (ShopItem, int, bool) overload, so one tile is added and saved
		// immediately.
		MenuPopupShop.instance.buyItem(m_ShopItem, 1, true);
		ItemBar.instance.doItem(m_ShopItem, true);
		// The count is taken after the purchase, so it includes this tile: owning 3 tiles before
		// makes 4, which completes the barrel.
		m_iCount = iOwnBarrelTiles(ShopItemHandler.instance.siGetBarrelItemForBarrelPiece(m_ShopItem.m_eItemID));
		if (m_iCount == 4)
		{
			if (m_cmdBarrelComplete)
			{
				m_cmdBarrelComplete.trigger();
			}
			MenuHandler.instance.m_uiSounds.barrelComplete();
		}
		m_uiSprite.enabled = false;
		m_uiTexture.mainTexture = ShopItemHandler.instance.getBarrelTexForBarrelTile(m_ShopItem.m_eItemID, ref m_v4StartLerp, ref m_v4EndLerp);
		// Clearing the material makes lerpVector clone a fresh one on its first call.
		m_currLerpMat = null;
		// The ease curve's time axis ends at m_fWaitTime * m_fFadeInBarrelMultiplier, which is 2 ×
		// 0.2 = 0.4 with the defaults.
		m_CoroLerpBarrel.start(this, AnimationCurve.EaseInOut(0f, 0f, m_fWaitTime * m_fFadeInBarrelMultiplier, 1f), 0f, 1f, lerpVector, null, 1f);
		m_wcWaitForNextItem.start(this, activateForClick, m_fWaitTime, MiTime.TimeMode.deltaTime);
	}

	private void checkIfItemHasToMove()
	{
		if (m_cmdMovementStart)
		{
			m_cmdMovementStart.trigger();
		}
		// Single items skip tutorials and movement and vanish after m_fDissapearTime.
		if (m_eMode == Mode.chestItem || m_eMode == Mode.recievedBarrelPiece)
		{
			Tutorial tutorial = Tutorial.instance;
			if (m_ShopItem.m_eCategory != ShopItemHandler.Category.BarrelTiles)
			{
				if (m_ShopItem.m_eCategory == ShopItemHandler.Category.PremiumDrop)
				{
					// afterTut is passed as the callbacks so the sequence resumes once the
					// tutorial closes. The return value is stored as the premium tutorial flag.
					GameState.Instance.m_bPremiumTutorial = tutorial.display(LocaText.Str.tut_premium_00, true, afterTut, null, afterTut);
				}
				else if (m_ShopItem.m_eCategory == ShopItemHandler.Category.Consumables)
				{
					GameState.Instance.m_bBoosterTutorial = true;
					ItemBar.instance.checkIfTutorialIsFinished();
					afterTut();
				}
				else
				{
					afterTut();
				}
			}
			else if (m_iCount == 1)
			{
				tutorial.display(LocaText.Str.tut_barrelpiece_00, true, afterTut, null, afterTut);
			}
			else
			{
				afterTut();
			}
		}
		else
		{
			m_wcWaitForNextItem.start(this, finished, m_fDissapearTime, MiTime.TimeMode.deltaTime);
		}
	}

	/// <summary>
	/// Chooses the HUD anchor the item flies to by category. Categories without a target finish on
	/// the spot.
	/// </summary>
	private void afterTut()
	{
		MenuMain menuMain = MenuHandler.instance.m_menuMain;
		switch (m_ShopItem.m_eCategory)
		{
		case ShopItemHandler.Category.Barrels:
			StartCoroutine(moveToTarget(menuMain.m_transBarrelButton.position));
			break;
		case ShopItemHandler.Category.Consumables:
			StartCoroutine(moveToTarget(menuMain.m_transItemBar.position));
			break;
		case ShopItemHandler.Category.BarrelTiles:
			StartCoroutine(moveToTarget(menuMain.m_transBarrelButton.position));
			break;
		case ShopItemHandler.Category.Experience:
			StartCoroutine(moveToTarget(menuMain.m_transLevelBar.position));
			break;
		case ShopItemHandler.Category.Energie:
			// In the premium app, energy items skip the flight entirely.
			if (GameState.Instance.m_bPremiumApp)
			{
				finished();
			}
			else
			{
				StartCoroutine(moveToTarget(menuMain.m_transEnergy.position));
			}
			break;
		case ShopItemHandler.Category.PremiumDrop:
			StartCoroutine(moveToTarget(menuMain.m_transPremium.position));
			break;
		default:
			finished();
			break;
		}
	}

	private IEnumerator moveToTarget(Vector3 _v3TargetPos)
	{
		Vector3 v3Start = m_transThis.position;
		Vector3 v3Target = _v3TargetPos;
		// The target is raised 0.2 units, and the start z is kept so only x and y move.
		v3Target.y += 0.2f;
		v3Target.z = v3Start.z;
		float fCurrTime = 0f;
		// Runs on accumulated deltaTime until m_fMoveTime is reached, then grants the item through
		// finished.
		while (fCurrTime < m_fMoveTime)
		{
			fCurrTime += Time.deltaTime;
			m_transThis.position = Vector3.Lerp(v3Start, v3Target, m_acAnimMoveCurve.Evaluate(fCurrTime / m_fMoveTime));
			yield return null;
		}
		finished();
	}

	private void finished()
	{
		if (m_ShopItem.m_eCategory != ShopItemHandler.Category.BarrelTiles)
		{
			MenuPopupShop.instance.buyItem(m_ShopItem, 1, false);
			// The condition reduces to "not (premium app and energy)", so premium apps never add
			// energy to the item bar.
			if ((m_ShopItem.m_eCategory != ShopItemHandler.Category.Energie && GameState.Instance.m_bPremiumApp) || !GameState.Instance.m_bPremiumApp)
			{
				ItemBar.instance.doItem(m_ShopItem, true);
			}
		}
		if (m_cmdFinished)
		{
			m_cmdFinished.trigger();
		}
		// The callback runs before Destroy, so the caller can chain the next item.
		m_actionAfterFinished();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Counts the dependent tiles with an amount above 0; several copies of one tile still count
	/// once.
	/// </summary>
	private int iOwnBarrelTiles(ShopItem _shopItem)
	{
		GameState gameState = GameState.Instance;
		int iTilesOwned = 0;
		for (int i = 0; i < _shopItem.m_arDependentItems.Length; i++)
		{
			if (gameState.m_listShopItemAmountLists[(int)_shopItem.m_arDependentItems[i]] > 0)
			{
				iTilesOwned++;
			}
		}
		return iTilesOwned;
	}

	private void lerpVector(float _fLerp)
	{
		if (!m_currLerpMat)
		{
			m_currLerpMat = new Material(m_uiTexture.material);
			m_uiTexture.material = m_currLerpMat;
		}
		Vector4 v4Selection = Vector4.Lerp(m_v4StartLerp, m_v4EndLerp, _fLerp);
		m_currLerpMat.SetVector("_Selection", v4Selection);
		// NGUI renders with the draw call's own dynamic material, so the value is written there
		// too for it to show this frame.
		if (m_uiTexture.drawCall)
		{
			m_uiTexture.drawCall.dynamicMaterial.SetVector("_Selection", v4Selection);
		}
	}
}
