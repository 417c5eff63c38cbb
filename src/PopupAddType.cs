/// <summary>
/// PopupAddManager.ShowPopupAd takes this but shows the same cached interstitial for either value.
/// </summary>
public enum PopupAddType
{
    MenuAd, InGameAd
}
