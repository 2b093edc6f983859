/// <summary>
/// Entries of the coin shop. MoneyShopSlot picks its button action by the value and its price entry
/// in ShopPrices by the name.
/// </summary>
public enum EntryPoint
{
    RewardedVideo,
    CoinPack1,
    CoinPack2,
    CoinPack3,
    CoinPack4,
    CoinPack5,
    CoinPack6,
    CoinPack9,
    CoinPack10,
    CoinPack11,
    CoinPack12,
    CoinPack13
}
