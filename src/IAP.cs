/*
 * Declares the store catalogue handed to the in-app purchase library: one virtual currency and
 * three currency packs. Each pack is bought through the platform market at a fixed price and adds
 * a fixed amount of that currency. Goods and categories are empty, and every getter builds a new
 * array on each call.
 */
using Soomla.Store;

public class IAP : Soomla.Store.IStoreAssets {
    // Purchaseable Items:

    //CURRENCY:
    public const string CASH_CURRENCY_ITEM_ID = "currency_cash";

    public int GetVersion ()
    {
        return 0;
    }

    public static VirtualCurrency CASH_CURRENCY = new VirtualCurrency (
        "Cash",
        "",
        CASH_CURRENCY_ITEM_ID
    );

    /** CURRENCY PACKS **/
    public const string SMALL_PACK_PRODUCT_ID = "app.busparking2.smallpack";

    /// <summary>
    /// A pack ties its market product id to the cash currency id, so buying it adds 500000 units of
    /// cash; the title writes the same amount with dots as thousands separators.
    /// </summary>
    public static VirtualCurrencyPack SMALL_PACK = new VirtualCurrencyPack(
        "500.000 Cash",
        "",
        SMALL_PACK_PRODUCT_ID,
        500000,
        CASH_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(SMALL_PACK_PRODUCT_ID, 0.99)
        );

    public const string MIDDLE_PACK_PRODUCT_ID = "app.busparking2.middlepack";

    public static VirtualCurrencyPack MIDDLE_PACK = new VirtualCurrencyPack(
        "1.500.000 Cash",
        "",
        MIDDLE_PACK_PRODUCT_ID,
        1500000,
        CASH_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(MIDDLE_PACK_PRODUCT_ID, 1.99)
        );

    public const string LARGE_PACK_PRODUCT_ID = "app.busparking2.largepack";

    public static VirtualCurrencyPack LARGE_PACK = new VirtualCurrencyPack(
        "3.000.000 Cash",
        "",
        LARGE_PACK_PRODUCT_ID,
        3000000,
        CASH_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(LARGE_PACK_PRODUCT_ID, 2.99)
        );

    public Soomla.Store.VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[]{CASH_CURRENCY};
    }

    public Soomla.Store.VirtualGood[] GetGoods()
    {
        return new VirtualGood[]{};
    }

    public Soomla.Store.VirtualCurrencyPack[] GetCurrencyPacks()
    {
        // Packs are listed smallest first.
        return new VirtualCurrencyPack[]{SMALL_PACK, MIDDLE_PACK, LARGE_PACK};
    }

    public Soomla.Store.VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[]{};
    }
}
