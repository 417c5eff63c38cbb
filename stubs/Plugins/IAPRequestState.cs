// Stand-in for the in-app purchase plugin's request state enum (moved here from src: TPIAPManager.requestState is of this type).
public enum IAPRequestState
{
    Ready, RequestWaiting, NotAvailable
}
