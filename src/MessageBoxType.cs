/// <summary>
/// PopupIAPManager opens its offer as PopupIAPRequest and switches the box to PopupIAPResult on
/// Buy.
/// </summary>
public enum MessageBoxType
{
    Info, Quit, Tutorial, CalibrateAndGo, PopupIAPRequest, PopupIAPResult
}
