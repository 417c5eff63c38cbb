/*
 * Drives the in-app store menu. Awake looks up the store's UI objects by name, hides them,
 * subscribes to TPIAPManager's purchase events and requests product data. FixedUpdate then polls
 * Globals and TPIAPManager on every physics tick. It compares each watched value with a cached old
 * copy and touches the UI only when the value has changed, so product panels, prices, discount
 * badges and upgrade labels follow the request state and the player's owned upgrades. Button
 * handlers start purchases and open a please-wait box, which the event handlers later rewrite with
 * the outcome after crediting the player and saving.
 */
using System;
using UnityEngine;

/// <summary>
/// Needs a MessageBoxManager on the same GameObject and a scene containing every object named in
/// Awake. Each lookup result is used directly, so a missing object throws during Awake.
/// </summary>
public class MenuStoreManager : MonoBehaviour
{
	/// <summary>
	/// Holds the last request state the UI was built for. Starting at NotAvailable matches the
	/// layout Awake leaves: product panels and the waiting label are hidden, and the not-available
	/// label is left as it is. Nothing is redrawn until the manager reports a different state.
	/// </summary>
	private IAPRequestState oldRequestState = IAPRequestState.NotAvailable;
	
	/// <summary>
	/// Each upgrade keeps a current state, recomputed every FixedUpdate, and an old copy; labels
	/// are rewritten only when the two differ. Both start at the enum's zero value, so the first
	/// tick redraws only if the computed state is a different member.
	/// </summary>
	private NonconsumableState removeAdsState;
	private NonconsumableState oldRemoveAdsState;
	
	private NonconsumableState doubleCoinsState;
	private NonconsumableState oldDoubleCoinsState;
	
	/// <summary>
	/// Restore Purchases only ever takes Ready or NotAvailable, because it depends on the request
	/// state alone and not on anything the player owns.
	/// </summary>
	private NonconsumableState restorePurchasesState;
	private NonconsumableState oldRestorePurchasesState;

	private UILabel lblUpgradeRemoveAds;
	private UILabel lblUpgradeRemoveAdsValue;
	private UIButton btnUpgradeRemoveAds;

	private UILabel lblUpgradeDoubleCoins;
	private UILabel lblUpgradeDoubleCoinsValue;
	private UIButton btnUpgradeDoubleCoins;

	private UILabel lblUpgradeRestorePurchases;
	private UIButton btnUpgradeRestorePurchases;

	/// <summary>
	/// Popup tweener that animates the whole store panel in and out.
	/// </summary>
	private MenuPopupTweener panelIAP;
	/// <summary>
	/// Ten product panels, five coin tiers and five gem tiers. A panel is shown only when the
	/// request state is Ready and TPIAPManager reports that product available.
	/// </summary>
	private GameObject panelIAPCoin1;
	private GameObject panelIAPCoin2;
	private GameObject panelIAPCoin3;
	private GameObject panelIAPCoin4;
	private GameObject panelIAPCoin5;
	private GameObject panelIAPGem1;
	private GameObject panelIAPGem2;
	private GameObject panelIAPGem3;
	private GameObject panelIAPGem4;
	private GameObject panelIAPGem5;
	/// <summary>
	/// Amount labels, filled by ActivateStoreMenu each time the store opens so that any discount
	/// amounts are current.
	/// </summary>
	private UILabel lblIAPCoin1Value;
	private UILabel lblIAPCoin2Value;
	private UILabel lblIAPCoin3Value;
	private UILabel lblIAPCoin4Value;
	private UILabel lblIAPCoin5Value;
	private UILabel lblIAPGem1Value;
	private UILabel lblIAPGem2Value;
	private UILabel lblIAPGem3Value;
	private UILabel lblIAPGem4Value;
	private UILabel lblIAPGem5Value;
	/// <summary>
	/// Price labels, filled from TPIAPManager's price strings when the request state becomes Ready.
	/// </summary>
	private UILabel lblIAPCoin1Price;
	private UILabel lblIAPCoin2Price;
	private UILabel lblIAPCoin3Price;
	private UILabel lblIAPCoin4Price;
	private UILabel lblIAPCoin5Price;
	private UILabel lblIAPGem1Price;
	private UILabel lblIAPGem2Price;
	private UILabel lblIAPGem3Price;
	private UILabel lblIAPGem4Price;
	private UILabel lblIAPGem5Price;
	/// <summary>
	/// Bonus badges exist only for tiers 3 to 5, the only tiers whose amounts a discount campaign
	/// changes.
	/// </summary>
	private GameObject panelIAPCoin3Bonus;
	private GameObject panelIAPCoin4Bonus;
	private GameObject panelIAPCoin5Bonus;
	private GameObject panelIAPGem3Bonus;
	private GameObject panelIAPGem4Bonus;
	private GameObject panelIAPGem5Bonus;
	/// <summary>
	/// Last seen Globals.hasDiscountCampaign. It starts false to match Awake hiding every badge.
	/// </summary>
	private bool oldHasDiscountCampaign = false;
	/// <summary>
	/// Status labels shown in place of the product panels while data is being requested or when the
	/// store is unavailable.
	/// </summary>
	private GameObject lblIAPRequestWaiting;
	private GameObject lblIAPRequestNotAvailable;

	//Helper
	private MessageBoxManager messageBoxManager;

	/// <summary>
	/// Order matters here. GameObject.Find does not return inactive objects, so every object is
	/// looked up before the SetActive(false) calls that hide it. getParent runs only after all
	/// upgrade widgets are cached, because it may deactivate their parent panels.
	/// </summary>
	private void Awake()
	{
		// Message box used by every purchase flow below; it must sit on this same GameObject.
		messageBoxManager = GetComponent<MessageBoxManager>();

		lblUpgradeRemoveAds = GameObject.Find("lblUpgradeRemoveAds").GetComponent<UILabel>();
		lblUpgradeRemoveAdsValue = GameObject.Find("lblUpgradeRemoveAdsValue").GetComponent<UILabel>();
		btnUpgradeRemoveAds = GameObject.Find("btnUpgradeRemoveAds").GetComponent<UIButton>();
		lblUpgradeRemoveAds.gameObject.SetActive(false);
		lblUpgradeRemoveAdsValue.gameObject.SetActive(false);
		btnUpgradeRemoveAds.gameObject.SetActive(false);
		
		lblUpgradeDoubleCoins = GameObject.Find("lblUpgradeDoubleCoins").GetComponent<UILabel>();
		lblUpgradeDoubleCoinsValue = GameObject.Find("lblUpgradeDoubleCoinsValue").GetComponent<UILabel>();
		btnUpgradeDoubleCoins = GameObject.Find("btnUpgradeDoubleCoins").GetComponent<UIButton>();
		btnUpgradeDoubleCoins.gameObject.SetActive(false);

		lblUpgradeRestorePurchases = GameObject.Find("lblUpgradeRestorePurchases").GetComponent<UILabel>();
		btnUpgradeRestorePurchases = GameObject.Find("btnUpgradeRestorePurchases").GetComponent<UIButton>();
		btnUpgradeRestorePurchases.gameObject.SetActive(false);

		btnUpgradeRemoveAds.gameObject.SetActive(false);
		// Double coins and restore start with the not-available text until FixedUpdate learns the
		// store state.
		lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeNotAvailableText();
		lblUpgradeDoubleCoinsValue.gameObject.SetActive(false);
		btnUpgradeDoubleCoins.gameObject.SetActive(false);
		lblUpgradeRestorePurchases.text = LanguageHelper.GetUpgradeNotAvailableText();
		btnUpgradeRestorePurchases.gameObject.SetActive(false);
		
		panelIAP = GameObject.Find("panelIAP").GetComponent<MenuPopupTweener>();
		panelIAPCoin1 = GameObject.Find("panelIAPCoin1");
		panelIAPCoin2 = GameObject.Find("panelIAPCoin2");
		panelIAPCoin3 = GameObject.Find("panelIAPCoin3");
		panelIAPCoin4 = GameObject.Find("panelIAPCoin4");
		panelIAPCoin5 = GameObject.Find("panelIAPCoin5");
		panelIAPGem1 = GameObject.Find("panelIAPGem1");
		panelIAPGem2 = GameObject.Find("panelIAPGem2");
		panelIAPGem3 = GameObject.Find("panelIAPGem3");
		panelIAPGem4 = GameObject.Find("panelIAPGem4");
		panelIAPGem5 = GameObject.Find("panelIAPGem5");
		lblIAPCoin1Value = GameObject.Find("lblIAPCoin1Value").GetComponent<UILabel>();
		lblIAPCoin2Value = GameObject.Find("lblIAPCoin2Value").GetComponent<UILabel>();
		lblIAPCoin3Value = GameObject.Find("lblIAPCoin3Value").GetComponent<UILabel>();
		lblIAPCoin4Value = GameObject.Find("lblIAPCoin4Value").GetComponent<UILabel>();
		lblIAPCoin5Value = GameObject.Find("lblIAPCoin5Value").GetComponent<UILabel>();
		lblIAPGem1Value = GameObject.Find("lblIAPGem1Value").GetComponent<UILabel>();
		lblIAPGem2Value = GameObject.Find("lblIAPGem2Value").GetComponent<UILabel>();
		lblIAPGem3Value = GameObject.Find("lblIAPGem3Value").GetComponent<UILabel>();
		lblIAPGem4Value = GameObject.Find("lblIAPGem4Value").GetComponent<UILabel>();
		lblIAPGem5Value = GameObject.Find("lblIAPGem5Value").GetComponent<UILabel>();
		lblIAPCoin1Price = GameObject.Find("lblIAPCoin1Price").GetComponent<UILabel>();
		lblIAPCoin2Price = GameObject.Find("lblIAPCoin2Price").GetComponent<UILabel>();
		lblIAPCoin3Price = GameObject.Find("lblIAPCoin3Price").GetComponent<UILabel>();
		lblIAPCoin4Price = GameObject.Find("lblIAPCoin4Price").GetComponent<UILabel>();
		lblIAPCoin5Price = GameObject.Find("lblIAPCoin5Price").GetComponent<UILabel>();
		lblIAPGem1Price = GameObject.Find("lblIAPGem1Price").GetComponent<UILabel>();
		lblIAPGem2Price = GameObject.Find("lblIAPGem2Price").GetComponent<UILabel>();
		lblIAPGem3Price = GameObject.Find("lblIAPGem3Price").GetComponent<UILabel>();
		lblIAPGem4Price = GameObject.Find("lblIAPGem4Price").GetComponent<UILabel>();
		lblIAPGem5Price = GameObject.Find("lblIAPGem5Price").GetComponent<UILabel>();
		panelIAPCoin3Bonus = GameObject.Find("panelIAPCoin3Bonus");
		panelIAPCoin4Bonus = GameObject.Find("panelIAPCoin4Bonus");
		panelIAPCoin5Bonus = GameObject.Find("panelIAPCoin5Bonus");
		panelIAPGem3Bonus = GameObject.Find("panelIAPGem3Bonus");
		panelIAPGem4Bonus = GameObject.Find("panelIAPGem4Bonus");
		panelIAPGem5Bonus = GameObject.Find("panelIAPGem5Bonus");
		// Badges start hidden. FixedUpdate shows the pair matching the active campaign once
		// Globals.hasDiscountCampaign differs from oldHasDiscountCampaign.
		panelIAPCoin3Bonus.SetActive(false);
		panelIAPCoin4Bonus.SetActive(false);
		panelIAPCoin5Bonus.SetActive(false);
		panelIAPGem3Bonus.SetActive(false);
		panelIAPGem4Bonus.SetActive(false);
		panelIAPGem5Bonus.SetActive(false);

		//Get the parent gameObject, and deactivate it
		//as the new 'X' layout takes over
		getParent(lblUpgradeRemoveAds.gameObject.transform);
		// Each call climbs from the label up to the scene root. Together the three calls
		// deactivate whichever upgrade panels enclose these labels.
		getParent(lblUpgradeDoubleCoins.gameObject.transform);
		getParent(lblUpgradeRestorePurchases.gameObject.transform);

		
		lblIAPRequestWaiting = GameObject.Find("lblIAPRequestWaiting");
		// lblIAPRequestNotAvailable is not hidden here, so the store shows as unavailable until a
		// different request state arrives.
		lblIAPRequestNotAvailable = GameObject.Find("lblIAPRequestNotAvailable");
		
		panelIAPCoin1.SetActive(false);
		panelIAPCoin2.SetActive(false);
		panelIAPCoin3.SetActive(false);
		panelIAPCoin4.SetActive(false);
		panelIAPCoin5.SetActive(false);
		panelIAPGem1.SetActive(false);
		panelIAPGem2.SetActive(false);
		panelIAPGem3.SetActive(false);
		panelIAPGem4.SetActive(false);
		panelIAPGem5.SetActive(false);
		lblIAPRequestWaiting.SetActive(false);

		// ClearAllEvents runs before the four subscriptions so they are not cleared. OnDestroy
		// removes the same four handlers.
		TPIAPManager.ClearAllEvents();
		TPIAPManager.iapPurchaseConsumableSuccessEvent += OnPurchaseConsumableSuccess;
		TPIAPManager.iapPurchaseConsumableFailEvent += OnPurchaseConsumableFail;
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent += OnPurchaseNonconsumableSuccess;
		TPIAPManager.iapPurchaseRestoreEvent += OnPurchaseRestore;

		// The request is sent only after the handlers are attached. Its progress is observed by
		// polling TPIAPManager.requestState in FixedUpdate.
		TPIAPManager.RequestProductData();
	}

	/// <summary>
	/// Unsubscribes from TPIAPManager's static events, which would otherwise keep referencing this
	/// component after it is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		TPIAPManager.iapPurchaseConsumableSuccessEvent -= OnPurchaseConsumableSuccess;
		TPIAPManager.iapPurchaseConsumableFailEvent -= OnPurchaseConsumableFail;
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent -= OnPurchaseNonconsumableSuccess;
		TPIAPManager.iapPurchaseRestoreEvent -= OnPurchaseRestore;
	}

	void Start()
	{
	
	}
	
	/// <summary>
	/// Polls shared state on every physics tick. Each block compares a freshly read value with its
	/// cached copy, rebuilds its part of the UI only on change, then stores the new value, so UI
	/// work happens once per transition rather than every tick.
	/// </summary>
	private void FixedUpdate()
	{
		if (Globals.hasDiscountCampaign != oldHasDiscountCampaign)
		{
			// When a campaign starts, only the badge pair for its tier is shown; a campaign type
			// other than DiscountSet3 to DiscountSet5 shows none. Changing the type while a
			// campaign stays on does not redraw, because only the boolean is compared.
			if (Globals.hasDiscountCampaign)
			{
				if (Globals.discountCampaignType == DiscountCampaignType.DiscountSet3)
				{
					panelIAPCoin3Bonus.SetActive(true);
					panelIAPGem3Bonus.SetActive(true);
				}
				else if (Globals.discountCampaignType == DiscountCampaignType.DiscountSet4)
				{
					panelIAPCoin4Bonus.SetActive(true);
					panelIAPGem4Bonus.SetActive(true);
				}
				else if (Globals.discountCampaignType == DiscountCampaignType.DiscountSet5)
				{
					panelIAPCoin5Bonus.SetActive(true);
					panelIAPGem5Bonus.SetActive(true);
				}
			}
			else
			{
				// When the campaign ends, all six badges are hidden, whichever ones were shown.
				panelIAPCoin3Bonus.SetActive(false);
				panelIAPCoin4Bonus.SetActive(false);
				panelIAPCoin5Bonus.SetActive(false);
				panelIAPGem3Bonus.SetActive(false);
				panelIAPGem4Bonus.SetActive(false);
				panelIAPGem5Bonus.SetActive(false);
			}
			// Stored only after the badges are updated, which closes this block until the campaign
			// flag flips again.
			oldHasDiscountCampaign = Globals.hasDiscountCampaign;
		}
		
		
		// Any change of the manager's state, in any direction, triggers a full rebuild of the
		// product list and status labels.
		if (oldRequestState != TPIAPManager.requestState)
		{
			// In the Ready state, each panel's visibility follows its per-product availability
			// flag. Prices, including the two upgrade prices, are copied from the manager.
			if (TPIAPManager.requestState == IAPRequestState.Ready)
			{
				panelIAPCoin1.SetActive(TPIAPManager.coin1xIsAvailable);
				panelIAPCoin2.SetActive(TPIAPManager.coin2xIsAvailable);
				panelIAPCoin3.SetActive(TPIAPManager.coin3xIsAvailable);
				panelIAPCoin4.SetActive(TPIAPManager.coin4xIsAvailable);
				panelIAPCoin5.SetActive(TPIAPManager.coin5xIsAvailable);
				panelIAPGem1.SetActive(TPIAPManager.gem1xIsAvailable);
				panelIAPGem2.SetActive(TPIAPManager.gem2xIsAvailable);
				panelIAPGem3.SetActive(TPIAPManager.gem3xIsAvailable);
				panelIAPGem4.SetActive(TPIAPManager.gem4xIsAvailable);
				panelIAPGem5.SetActive(TPIAPManager.gem5xIsAvailable);
				lblIAPCoin1Price.text = TPIAPManager.coin1xPrice;
				lblIAPCoin2Price.text = TPIAPManager.coin2xPrice;
				lblIAPCoin3Price.text = TPIAPManager.coin3xPrice;
				lblIAPCoin4Price.text = TPIAPManager.coin4xPrice;
				lblIAPCoin5Price.text = TPIAPManager.coin5xPrice;
				lblIAPGem1Price.text = TPIAPManager.gem1xPrice;
				lblIAPGem2Price.text = TPIAPManager.gem2xPrice;
				lblIAPGem3Price.text = TPIAPManager.gem3xPrice;
				lblIAPGem4Price.text = TPIAPManager.gem4xPrice;
				lblIAPGem5Price.text = TPIAPManager.gem5xPrice;
				
				lblUpgradeRemoveAdsValue.text = TPIAPManager.removeadsPrice;
				lblUpgradeDoubleCoinsValue.text = TPIAPManager.doublecoinsPrice;
				
				lblIAPRequestWaiting.SetActive(false);
				lblIAPRequestNotAvailable.SetActive(false);
			}
			else if (TPIAPManager.requestState == IAPRequestState.RequestWaiting)
			{
				// The waiting state and every other state hide all ten panels. They differ only in
				// which status label is shown.
				panelIAPCoin1.SetActive(false);
				panelIAPCoin2.SetActive(false);
				panelIAPCoin3.SetActive(false);
				panelIAPCoin4.SetActive(false);
				panelIAPCoin5.SetActive(false);
				panelIAPGem1.SetActive(false);
				panelIAPGem2.SetActive(false);
				panelIAPGem3.SetActive(false);
				panelIAPGem4.SetActive(false);
				panelIAPGem5.SetActive(false);
				lblIAPRequestWaiting.SetActive(true);
				lblIAPRequestNotAvailable.SetActive(false);
			}
			else
			{
				panelIAPCoin1.SetActive(false);
				panelIAPCoin2.SetActive(false);
				panelIAPCoin3.SetActive(false);
				panelIAPCoin4.SetActive(false);
				panelIAPCoin5.SetActive(false);
				panelIAPGem1.SetActive(false);
				panelIAPGem2.SetActive(false);
				panelIAPGem3.SetActive(false);
				panelIAPGem4.SetActive(false);
				panelIAPGem5.SetActive(false);
				lblIAPRequestWaiting.SetActive(false);
				lblIAPRequestNotAvailable.SetActive(true);
			}
			
			// Cached after drawing, so later ticks skip this block until the manager's state moves
			// again.
			oldRequestState = TPIAPManager.requestState;
		}
		
		// Remove ads
		if (Globals.playerStats.hasPermanentRemoveAds)
		{
			// Ownership wins over store availability, so a bought upgrade shows as purchased even
			// when the store cannot be reached.
			removeAdsState = NonconsumableState.AlreadyPurchased;
		}
		else
		{
			switch (TPIAPManager.requestState)
			{
			case IAPRequestState.Ready:
				removeAdsState = NonconsumableState.Ready;
				break;
				
			default:
				removeAdsState = NonconsumableState.NotAvailable;
				break;
			}
		}
		
		if (oldRemoveAdsState != removeAdsState)
		{
			switch (removeAdsState)
			{
			case NonconsumableState.AlreadyPurchased:
				lblUpgradeRemoveAds.text = LanguageHelper.GetUpgradeAlreadyPurchasedText();
				lblUpgradeRemoveAdsValue.gameObject.SetActive(false);
				btnUpgradeRemoveAds.gameObject.SetActive(false);
				break;
				
			case NonconsumableState.Ready:
				lblUpgradeRemoveAds.text = LanguageHelper.GetUpgradeRemoveAdsText();
				lblUpgradeRemoveAdsValue.gameObject.SetActive(false);
				btnUpgradeRemoveAds.gameObject.SetActive(false);
				break;
				
			default:
				lblUpgradeRemoveAds.text = LanguageHelper.GetUpgradeNotAvailableText();
				lblUpgradeRemoveAdsValue.gameObject.SetActive(false);
				btnUpgradeRemoveAds.gameObject.SetActive(false);
				break;
			}
			oldRemoveAdsState = removeAdsState;
		}
		
		
		//Double coin
		if (Globals.playerStats.hasPermanentDoubleCoin)
		{
			doubleCoinsState = NonconsumableState.AlreadyPurchased;
		}
		else
		{
			switch (TPIAPManager.requestState)
			{
			case IAPRequestState.Ready:
				doubleCoinsState = NonconsumableState.Ready;
				break;
				
			default:
				doubleCoinsState = NonconsumableState.NotAvailable;
				break;
			}
		}
		
		if (oldDoubleCoinsState != doubleCoinsState)
		{
			switch (doubleCoinsState)
			{
			case NonconsumableState.AlreadyPurchased:
				lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeAlreadyPurchasedText();
				lblUpgradeDoubleCoinsValue.gameObject.SetActive(false);
				btnUpgradeDoubleCoins.gameObject.SetActive(false);
				break;
				
			case NonconsumableState.Ready:
				lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeDoubleCoinsText();
				// In the Ready state, the price and buy button appear only if TPIAPManager reports
				// the double-coins product available. Otherwise only the title text shows.
				lblUpgradeDoubleCoinsValue.gameObject.SetActive(TPIAPManager.doublecoinsIsAvailable);
				btnUpgradeDoubleCoins.gameObject.SetActive(TPIAPManager.doublecoinsIsAvailable);
				break;
				
			default:
				lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeNotAvailableText();
				lblUpgradeDoubleCoinsValue.gameObject.SetActive(false);
				btnUpgradeDoubleCoins.gameObject.SetActive(false);
				break;
			}
			oldDoubleCoinsState = doubleCoinsState;
		}
		
		
		//Restore Purchases
		switch (TPIAPManager.requestState)
		{
		case IAPRequestState.Ready:
			restorePurchasesState = NonconsumableState.Ready;
			break;
			
		default:
			restorePurchasesState = NonconsumableState.NotAvailable;
			break;
		}
		
		// Restore has no ownership check: whenever the store is Ready, its button is enabled.
		if (oldRestorePurchasesState != restorePurchasesState)
		{
			switch (restorePurchasesState)
			{
			case NonconsumableState.Ready:
				lblUpgradeRestorePurchases.text = LanguageHelper.GetUpgradeRestorePurchasesText();
				btnUpgradeRestorePurchases.gameObject.SetActive(true);
				break;
				
			default:
				lblUpgradeRestorePurchases.text = LanguageHelper.GetUpgradeNotAvailableText();
				btnUpgradeRestorePurchases.gameObject.SetActive(false);
				break;
			}
			oldRestorePurchasesState = restorePurchasesState;
		}
	}


	/// <summary>
	/// Refreshes every amount label before showing the panel, using the boosted amount for the tier
	/// named by an active campaign. For example, with DiscountSet4 active, coin tier 4 shows 875000
	/// instead of 700000 and gem tier 4 shows 875 instead of 700. Tiers 3 and 5 keep 250000 and
	/// 1800000 coins, or 250 and 1800 gems. Tiers 1 and 2 are fixed at 20000 and 60000 coins, or 20
	/// and 60 gems.
	/// </summary>
	public void ActivateStoreMenu(float delay)
	{
		int vLC3 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet3
			? 315000
				: 250000;
		int vLC4 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet4
			? 875000
				: 700000;
		int vLC5 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet5
			? 2250000
				: 1800000;
		int vG3 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet3
			? 315
				: 250;
		int vG4 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet4
			? 875
				: 700;
		int vG5 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet5
			? 2250
				: 1800;
		
		// These amounts must match OnPurchaseConsumableSuccess, which rebuilds the same table when
		// crediting. Changing one without the other would display one amount and grant another.
		lblIAPCoin1Value.text = LanguageHelper.GetStoreCoinValueText(20000);
		lblIAPCoin2Value.text = LanguageHelper.GetStoreCoinValueText(60000);
		lblIAPCoin3Value.text = LanguageHelper.GetStoreCoinValueText(vLC3);
		lblIAPCoin4Value.text = LanguageHelper.GetStoreCoinValueText(vLC4);
		lblIAPCoin5Value.text = LanguageHelper.GetStoreCoinValueText(vLC5);
		lblIAPGem1Value.text = LanguageHelper.GetStoreGemValueText(20);
		lblIAPGem2Value.text = LanguageHelper.GetStoreGemValueText(60);
		lblIAPGem3Value.text = LanguageHelper.GetStoreGemValueText(vG3);
		lblIAPGem4Value.text = LanguageHelper.GetStoreGemValueText(vG4);
		lblIAPGem5Value.text = LanguageHelper.GetStoreGemValueText(vG5);
		
		// Resets the shared menu animation clock and sets the delay the menu buttons wait before
		// animating.
		MenuGlobals.menuAnimationTimer = 0.0f;
		MenuGlobals.menuButtonGlobalDelay = delay;

		MenuGlobals.isPanelStoreActive = true;
		// The panel must be active before MoveIn starts its tween.
		panelIAP.gameObject.SetActive(true);
		panelIAP.MoveIn(false);
	}

	/// <summary>
	/// Rewrites the three upgrade titles from the states last computed by FixedUpdate, using the
	/// same text mapping. It changes no visibility and leaves the cached old states alone. Before
	/// the first FixedUpdate, the states still hold their zero values.
	/// </summary>
	public void ResetLabels()
	{
		if (removeAdsState == NonconsumableState.AlreadyPurchased)
		{
			lblUpgradeRemoveAds.text = LanguageHelper.GetUpgradeAlreadyPurchasedText();
		}
		else if (removeAdsState == NonconsumableState.Ready)
		{
			lblUpgradeRemoveAds.text = LanguageHelper.GetUpgradeRemoveAdsText();
		}
		else
		{
			lblUpgradeRemoveAds.text = LanguageHelper.GetUpgradeNotAvailableText();
		}
		
		if (doubleCoinsState == NonconsumableState.AlreadyPurchased)
		{
			lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeAlreadyPurchasedText();
		}
		else if (doubleCoinsState == NonconsumableState.Ready)
		{
			lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeDoubleCoinsText();
		}
		else
		{
			lblUpgradeDoubleCoins.text = LanguageHelper.GetUpgradeNotAvailableText();
		}
		
		if (restorePurchasesState == NonconsumableState.Ready)
		{
			lblUpgradeRestorePurchases.text = LanguageHelper.GetUpgradeRestorePurchasesText();
		}
		else
		{
			lblUpgradeRestorePurchases.text = LanguageHelper.GetUpgradeNotAvailableText();
		}
	}

	/// <summary>
	/// Mirrors ActivateStoreMenu but also zeroes MenuGlobals.menuGarbageCollectorTimer. The panel
	/// object is not deactivated here; it is only tweened out by MoveOut.
	/// </summary>
	public void DeactivateStoreMenu(float delay)
	{
		MenuGlobals.menuAnimationTimer = 0;
		MenuGlobals.menuButtonGlobalDelay = delay;

		MenuGlobals.isPanelStoreActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		panelIAP.MoveOut(false);
	}




	/// <summary>
	/// Each store button starts a purchase for its product id and at once opens a please-wait box.
	/// The purchase event handlers later replace the box's text and enable its OK button and
	/// closing, so the box has to be opened here first.
	/// </summary>
	public void OnStoreCoin1Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.coin1xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreCoin2Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.coin2xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreCoin3Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.coin3xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreCoin4Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.coin4xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreCoin5Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.coin5xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreGem1Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.gem1xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreGem2Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.gem2xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreGem3Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.gem3xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreGem4Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.gem4xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	public void OnStoreGem5Clicked()
	{
		TPIAPManager.PurchaseConsumableProduct(TPIAPManager.gem5xStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	/// <summary>
	/// Upgrades use the non-consumable purchase path, whose success event sets a permanent flag
	/// instead of adding currency.
	/// </summary>
	public void OnStoreRemoveAdsClicked()
	{
		TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.removeadsStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}


	public void OnStoreDoubleCoinsClicked()
	{
		TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.doublecoinsStr);
		
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}

	/// <summary>
	/// Restore opens no box here. OnPurchaseRestore opens its own box for each newly restored
	/// upgrade.
	/// </summary>
	public void OnStoreRestorePurchasesClicked()
	{
		TPIAPManager.RestoreCompletedTransactions();
	}
	
	
	/// <summary>
	/// Credits the purchased pack. The amount table is rebuilt when the event arrives, so the
	/// discount in force at that moment decides the amount: a coin3x success during a DiscountSet3
	/// campaign credits 315000, and 250000 otherwise. An id matching none of the ten products
	/// leaves isCoin true and purchased 0, so zero coins are added, data is still saved and the
	/// coin message shows 0.
	/// </summary>
	private void OnPurchaseConsumableSuccess(string productId)
	{
		int vLC3 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet3
			? 315000
				: 250000;
		int vLC4 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet4
			? 875000
				: 700000;
		int vLC5 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet5
			? 2250000
				: 1800000;
		int vG3 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet3
			? 315
				: 250;
		int vG4 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet4
			? 875
				: 700;
		int vG5 = Globals.hasDiscountCampaign && Globals.discountCampaignType == DiscountCampaignType.DiscountSet5
			? 2250
				: 1800;
		
		bool isCoin = true;
		int purchased = 0;
		
		if (productId == TPIAPManager.coin1xStr)
		{
			isCoin = true;
			purchased = 20000;
		}
		else if (productId == TPIAPManager.coin2xStr)
		{
			isCoin = true;
			purchased = 60000;
		}
		else if (productId == TPIAPManager.coin3xStr)
		{
			isCoin = true;
			purchased = vLC3;
		}
		else if (productId == TPIAPManager.coin4xStr)
		{
			isCoin = true;
			purchased = vLC4;
		}
		else if (productId == TPIAPManager.coin5xStr)
		{
			isCoin = true;
			purchased = vLC5;
		}
		else if (productId == TPIAPManager.gem1xStr)
		{
			isCoin = false;
			purchased = 20;
		}
		else if (productId == TPIAPManager.gem2xStr)
		{
			isCoin = false;
			purchased = 60;
		}
		else if (productId == TPIAPManager.gem3xStr)
		{
			isCoin = false;
			purchased = vG3;
		}
		else if (productId == TPIAPManager.gem4xStr)
		{
			isCoin = false;
			purchased = vG4;
		}
		else if (productId == TPIAPManager.gem5xStr)
		{
			isCoin = false;
			purchased = vG5;
		}
		
		if (isCoin)
		{
			// Both the spendable total and the lifetime counter grow. Player stats and all game
			// data are saved before the message changes.
			Globals.playerStats.totalCoins += purchased;
			Globals.playerStats.lifetimeCoins += purchased;
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			// Updates the box opened by the click handler rather than opening a new one, then lets
			// the player dismiss it.
			messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseCoinsText(purchased));
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);
		}
		else
		{
			Globals.playerStats.totalGems += purchased;
			Globals.playerStats.lifetimeGems += purchased;
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseGemsText(purchased));
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);
		}
	}
	
	/// <summary>
	/// Failure path for consumables: swaps the please-wait text for the failure text and makes the
	/// box closable.
	/// </summary>
	private void OnPurchaseConsumableFail()
	{
		messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseFailText());
		messageBoxManager.SetOKButtonActive(true);
		messageBoxManager.SetCanBeClosed(true);
	}
	
	
	/// <summary>
	/// Sets the permanent flag for the bought upgrade and saves. On the next FixedUpdate the flag
	/// switches that upgrade's label to the purchased text. An id matching neither upgrade is
	/// ignored, which leaves the please-wait box as it was.
	/// </summary>
	private void OnPurchaseNonconsumableSuccess(string productId)
	{
		if (productId == TPIAPManager.doublecoinsStr)
		{
			Globals.playerStats.hasPermanentDoubleCoin = true;
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			messageBoxManager.SetMessage(LanguageHelper.GetUpgradePurchaseSuccessText());
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);
		}
		else if (productId == TPIAPManager.removeadsStr)
		{
			Globals.playerStats.hasPermanentRemoveAds = true;
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			messageBoxManager.SetMessage(LanguageHelper.GetUpgradePurchaseSuccessText());
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);
		}
	}
	
	private void OnPurchaseNonconsumableFail()
	{
		messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseFailText());
		messageBoxManager.SetOKButtonActive(true);
		messageBoxManager.SetCanBeClosed(true);
	}
	
	/// <summary>
	/// Called once per restored product id. An upgrade is granted only if the player does not
	/// already own it, so restoring twice shows no second message. Each grant saves and opens its
	/// own info box. Restoring remove-ads also hides the ad banner at once.
	/// </summary>
	private void OnPurchaseRestore(string productId)
	{
		if (productId == TPIAPManager.doublecoinsStr)
		{
			if (!Globals.playerStats.hasPermanentDoubleCoin)
			{
				Globals.playerStats.hasPermanentDoubleCoin = true;
				
				SaveManager.SavePlayerStats();
				SaveManager.SaveAllGameData();

				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetUpgradeRestoreSuccessText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
		}
		else if (productId == TPIAPManager.removeadsStr)
		{
			if (!Globals.playerStats.hasPermanentRemoveAds)
			{
				TPAdmobManager.HideBanner();
				Globals.playerStats.hasPermanentRemoveAds = true;

				SaveManager.SavePlayerStats();
				SaveManager.SaveAllGameData();

				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetUpgradeRestoreSuccessText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
		}
	}


	/// <summary>
	/// Recursively walks from t up through every ancestor to the root, logging each ancestor's name
	/// and deactivating any ancestor named panelUpgradeRemoveAds, panelUpgradeDoubleCoins or
	/// panelUpgradeRestorePurchases. For a label under panelUpgradeRemoveAds under a root, the
	/// first call disables that panel and recurses; the second call sees the root, matches nothing
	/// and recurses; the third stops because the root has no parent.
	/// </summary>
	private void getParent(Transform t)
	{
		if(t.parent != null)
		{
			if("panelUpgradeRemoveAds".Equals(t.parent.gameObject.name))
			{
				t.parent.gameObject.SetActive(false);
			}
			else if("panelUpgradeDoubleCoins".Equals(t.parent.gameObject.name))
			{
				t.parent.gameObject.SetActive(false);
			}
			else if("panelUpgradeRestorePurchases".Equals(t.parent.gameObject.name))
			{
				t.parent.gameObject.SetActive(false);
			}
			Debug.Log("parent is####################" + t.parent.gameObject.name);
			// The walk continues past a match, so every matching ancestor above t is disabled, not
			// only the nearest one.
			getParent(t.parent);
		}
	}
}
