using UnityEngine;

/// <summary>
/// When the player is short of coins or gems, offers the smallest pack that covers the shortfall
/// in the shared message box. Buy starts the store purchase behind a "please wait" box; the
/// scene's own purchase handlers credit the pack and write the result into the box. When that
/// result box is closed after a paid purchase, the click that fell short is made again: the named
/// method of the named component on the target object.
/// </summary>
public class PopupIAPManager : MonoBehaviour
{
	private MessageBoxManager messageBoxManager;
	
	private string productId;
	private GameObject callbackTarget;
	private string callbackComponentName;
	private string callbackMethodName;
	private bool isPurchased;
	
	void Awake ()
	{
		messageBoxManager = GetComponent<MessageBoxManager>();
	}
	
	void OnDestroy ()
	{
		TPIAPManager.iapPurchaseConsumableSuccessEvent -= OnPurchaseConsumableSuccess;
	}
	
	public void HandleCoinPopup (int cost, GameObject target, string componentName, string methodName)
	{
		int[] amounts = { 20000, 60000, WithDiscount(DiscountCampaignType.DiscountSet3, 250000, 315000), WithDiscount(DiscountCampaignType.DiscountSet4, 700000, 875000), WithDiscount(DiscountCampaignType.DiscountSet5, 1800000, 2250000) };
		string[] ids = { TPIAPManager.coin1xStr, TPIAPManager.coin2xStr, TPIAPManager.coin3xStr, TPIAPManager.coin4xStr, TPIAPManager.coin5xStr };
		string[] prices = { TPIAPManager.coin1xPrice, TPIAPManager.coin2xPrice, TPIAPManager.coin3xPrice, TPIAPManager.coin4xPrice, TPIAPManager.coin5xPrice };
		
		int pack = ChoosePack(amounts, cost - Globals.playerStats.totalCoins);
		ShowPopup(LanguageHelper.GetPopupIAPCoinsText(amounts[pack]), ids[pack], prices[pack], target, componentName, methodName);
	}
	
	public void HandleGemPopup (int cost, GameObject target, string componentName, string methodName)
	{
		int[] amounts = { 20, 60, WithDiscount(DiscountCampaignType.DiscountSet3, 250, 315), WithDiscount(DiscountCampaignType.DiscountSet4, 700, 875), WithDiscount(DiscountCampaignType.DiscountSet5, 1800, 2250) };
		string[] ids = { TPIAPManager.gem1xStr, TPIAPManager.gem2xStr, TPIAPManager.gem3xStr, TPIAPManager.gem4xStr, TPIAPManager.gem5xStr };
		string[] prices = { TPIAPManager.gem1xPrice, TPIAPManager.gem2xPrice, TPIAPManager.gem3xPrice, TPIAPManager.gem4xPrice, TPIAPManager.gem5xPrice };
		
		int pack = ChoosePack(amounts, cost - Globals.playerStats.totalGems);
		ShowPopup(LanguageHelper.GetPopupIAPGemsText(amounts[pack]), ids[pack], prices[pack], target, componentName, methodName);
	}
	
	/// <summary>
	/// Packs 3, 4 and 5 pay the bigger amount on the day of their discount set, as the store's
	/// purchase handlers credit them.
	/// </summary>
	private int WithDiscount (DiscountCampaignType set, int amount, int discountAmount)
	{
		if (Globals.hasDiscountCampaign && Globals.discountCampaignType == set)
		{
			return discountAmount;
		}
		return amount;
	}
	
	/// <summary>
	/// The smallest pack that covers what is missing, or the biggest one.
	/// </summary>
	private int ChoosePack (int[] amounts, int missing)
	{
		for (int i = 0; i < amounts.Length; i++)
		{
			if (amounts[i] >= missing)
			{
				return i;
			}
		}
		return amounts.Length - 1;
	}
	
	private void ShowPopup (string message, string id, string price, GameObject target, string componentName, string methodName)
	{
		productId = id;
		callbackTarget = target;
		callbackComponentName = componentName;
		callbackMethodName = methodName;
		
		messageBoxManager.MoveIn(MessageBoxType.PopupIAPRequest, message, LanguageHelper.GetMessageBoxBuyText() + " (" + price + ")", true, true, false);
	}
	
	/// <summary>
	/// Buy in the offer box: the box turns into a "please wait" box that cannot be closed until the
	/// scene's purchase handler writes the result into it.
	/// </summary>
	public void OnPopupSellRequestClicked ()
	{
		isPurchased = false;
		TPIAPManager.iapPurchaseConsumableSuccessEvent -= OnPurchaseConsumableSuccess;
		TPIAPManager.iapPurchaseConsumableSuccessEvent += OnPurchaseConsumableSuccess;
		
		messageBoxManager.SetMessageBoxType(MessageBoxType.PopupIAPResult);
		messageBoxManager.SetMessage(LanguageHelper.GetPleaseWaitText());
		messageBoxManager.SetOKButtonText(LanguageHelper.GetMessageBoxOKText());
		messageBoxManager.SetOKButtonActive(false);
		messageBoxManager.SetCloseButtonActive(false);
		messageBoxManager.SetCanBeClosed(false);
		
		TPIAPManager.PurchaseConsumableProduct(productId);
	}
	
	private void OnPurchaseConsumableSuccess (string purchasedId)
	{
		if (purchasedId == productId)
		{
			isPurchased = true;
		}
	}
	
	/// <summary>
	/// The result box is closed. After a paid purchase the click that fell short is made again, at
	/// once, while the menu still takes clicks.
	/// </summary>
	public void OnPopupSellResultClicked ()
	{
		TPIAPManager.iapPurchaseConsumableSuccessEvent -= OnPurchaseConsumableSuccess;
		if (!isPurchased)
		{
			return;
		}
		isPurchased = false;
		
		Component component = callbackTarget.GetComponent(callbackComponentName);
		component.GetType().GetMethod(callbackMethodName).Invoke(component, null);
	}
}
