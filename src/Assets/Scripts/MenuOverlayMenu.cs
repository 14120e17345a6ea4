/// <summary>
/// Passes a back press through to the menu currently shown beneath the overlay, only while the
/// overlay is fully active.
/// </summary>
public class MenuOverlayMenu : MenuOverlayPopup
{
    public void onSelectBack()
    {
        if (CurrentOverlayState == OverlayState.Active)
        {
            MenuHandler.State overlayedMenu = MenuHandler.CurrentState;
            MenuBase menu = MenuHandler.instance.getMenuBaseByState(overlayedMenu);
            if (menu != null)
            {
                menu.onSelectBack();
            }
        }
    }


}
