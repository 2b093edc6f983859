/// <summary>
/// Shop entries read from ShopPrices by name (AdsPanel's ad removal offers).
/// </summary>
public enum ShopItemId
{
    NoAds,
    NoAdsDiscount
}
