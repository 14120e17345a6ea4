/*
 * A MenuPopupItemBuy subclass that adds no members or overrides.
 */
using UnityEngine;

public class MenuPopupItemBuyOverlay : MenuPopupItemBuy
{
}
