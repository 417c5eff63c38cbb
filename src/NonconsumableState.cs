/// <summary>
/// Three states of a non-consumable product: ready, already purchased, not available.
/// </summary>
public enum NonconsumableState
{
    Ready, AlreadyPurchased, NotAvailable
}
