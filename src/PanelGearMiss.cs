/*
 * Closes the gear info and gear manage panels, then opens either the shop's gear tab or the
 * crystal screen with argument 2.
 */
using UnityEngine;

public class PanelGearMiss : MonoBehaviour
{
    private void GetBaseGearEvent()
    {
        HideGearPanels();

        UIMng.SELF.ShowShop(PanelNewShopUI.SELL_TAB.GEAR);
    }

    private void GetAdvancedGearEvent()
    {
        HideGearPanels();

        UIMng.SELF.ShowCrystal(2);
    }

    private void HideGearPanels()
    {
        UIMng.SELF.HideGearInfo();
        UIMng.SELF.HideGearManage();
    }
}
