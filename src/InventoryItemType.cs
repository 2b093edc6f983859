/// <summary>
/// Kind of item a shop slot sells; picks the price table in ShopPrices.
/// </summary>
public enum InventoryItemType
{
    Catapult,
    Weapon,
    Shield,
    Upgrade,
    Skill,
    Helmet
}
