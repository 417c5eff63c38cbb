/// <summary>
/// Type of Globals.discountCampaignType; three sets, values 0 to 2 in order.
/// </summary>
public enum DiscountCampaignType
{
    DiscountSet3, DiscountSet4, DiscountSet5
}
