/*
 * Declares the in-app store catalog that SoomlaStore.Initialize receives: a heart currency, a coin
 * currency, and six market-bought packs for each, every pack crediting a fixed amount of its
 * currency. Each item id appears twice, once inside the static object and once in a matching
 * string constant. Every pack also names its currency by that currency's id string, so an id
 * change has to be made in every copy. The Get methods return the lists the store reads. Goods and
 * categories are empty and the version is 0.
 */
using Soomla.Store;
using UnityEngine;

/// <summary>
/// Both currencies and all twelve packs are static fields, so every instance of this class hands
/// the same item objects to the store, though each Get call builds a new array.
/// </summary>
public class SoomlaStoreAssest : IStoreAssets
{
    public static VirtualCurrency HEART_CURRENCY = new VirtualCurrency(
        "Heart",
        "The purpose is the same heart",
        "grandom_runner_heart_currency"
    );

    /// <summary>
    /// Must equal the item id given to HEART_CURRENCY above, because every heart pack points at its
    /// currency through this constant.
    /// </summary>
    public const string GRANDOM_RUNNER_HEART_CURRENCY_ID = "grandom_runner_heart_currency";

    public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
        "Coin",
        "The purpose is the same coin",
        "grandom_runner_coin_currency"
    );

    /// <summary>
    /// Pairs with COIN_CURRENCY the same way: the currency's item id and this constant must stay
    /// identical for the coin packs to credit coins.
    /// </summary>
    public const string GRANDOM_RUNNER_COIN_CURRENCY_ID = "grandom_runner_coin_currency";

    //1
    public static VirtualCurrencyPack COIN_CURRENCY_PACK_1 = new VirtualCurrencyPack(
        "5000 Coin",                                                                // name
        "Gives 5000 coin to player",                                                // description
        "coin_pack_1",                                                               // item id
        5000,                                                                      // number of currencies in the pack
        GRANDOM_RUNNER_COIN_CURRENCY_ID,                                       // the currency associated with this pack
        new PurchaseWithMarket("coin_pack_1", 10000)
        );

    /// <summary>
    /// In each pack the item id and the product id passed to PurchaseWithMarket are the same
    /// string, and this constant repeats it. Tier 1 gives 5000 coins for a market price of 10000,
    /// which is 2 price units per coin.
    /// </summary>
    public const string COIN_CURRENCY_PACK_1_ID = "coin_pack_1";

    //2
    public static VirtualCurrencyPack COIN_CURRENCY_PACK_2 = new VirtualCurrencyPack(
        "25,000 Coin",                                                                // name
        "Gives 25,000 coin to player",                                                // description
        "coin_pack_2",                                                               // item id
        25000,                                                                      // number of currencies in the pack
        GRANDOM_RUNNER_COIN_CURRENCY_ID,                                       // the currency associated with this pack
        new PurchaseWithMarket("coin_pack_2", 45000)
        );

    /// <summary>
    /// Tier 2 gives 25,000 coins for 45000, or 1.8 per coin.
    /// </summary>
    public const string COIN_CURRENCY_PACK_2_ID = "coin_pack_2";

    //3
    public static VirtualCurrencyPack COIN_CURRENCY_PACK_3 = new VirtualCurrencyPack(
        "50,000 Coin",                                                                // name
        "Gives 50,000 coin to player",                                                // description
        "coin_pack_3",                                                               // item id
        50000,                                                                      // number of currencies in the pack
        GRANDOM_RUNNER_COIN_CURRENCY_ID,                                       // the currency associated with this pack
        new PurchaseWithMarket("coin_pack_3", 80000)
        );

    /// <summary>
    /// Tier 3 gives 50,000 coins for 80000, or 1.6 per coin.
    /// </summary>
    public const string COIN_CURRENCY_PACK_3_ID = "coin_pack_3";

    //4
    public static VirtualCurrencyPack COIN_CURRENCY_PACK_4 = new VirtualCurrencyPack(
        "100,000 Coin",                                                                // name
        "Gives 100,000 coin to player",                                                // description
        "coin_pack_4",                                                               // item id
        100000,                                                                      // number of currencies in the pack
        GRANDOM_RUNNER_COIN_CURRENCY_ID,                                       // the currency associated with this pack
        new PurchaseWithMarket("coin_pack_4", 150000)
        );

    /// <summary>
    /// Tier 4 gives 100,000 coins for 150000, or 1.5 per coin.
    /// </summary>
    public const string COIN_CURRENCY_PACK_4_ID = "coin_pack_4";

    //5
    public static VirtualCurrencyPack COIN_CURRENCY_PACK_5 = new VirtualCurrencyPack(
        "225,000 Coin",                                                                // name
        "Gives 225,000 coin to player",                                                // description
        "coin_pack_5",                                                               // item id
        225000,                                                                      // number of currencies in the pack
        GRANDOM_RUNNER_COIN_CURRENCY_ID,                                       // the currency associated with this pack
        new PurchaseWithMarket("coin_pack_5", 250000)
        );

    /// <summary>
    /// Tier 5 gives 225,000 coins for 250000, about 1.11 per coin.
    /// </summary>
    public const string COIN_CURRENCY_PACK_5_ID = "coin_pack_5";

    //6
    public static VirtualCurrencyPack COIN_CURRENCY_PACK_6 = new VirtualCurrencyPack(
        "415,000 Coin",                                                                // name
        "Gives 415,000 coin to player",                                                // description
        "coin_pack_6",                                                               // item id
        415000,                                                                      // number of currencies in the pack
        GRANDOM_RUNNER_COIN_CURRENCY_ID,                                       // the currency associated with this pack
        new PurchaseWithMarket("coin_pack_6", 500000)
        );

    /// <summary>
    /// Tier 6 gives 415,000 coins for 500000, about 1.20 per coin, so this tier costs more per coin
    /// than tier 5.
    /// </summary>
    public const string COIN_CURRENCY_PACK_6_ID = "coin_pack_6";
    /// <summary>
    /// Common prefix of the six coin pack ids: appending a tier number from 1 to 6 gives the id,
    /// e.g. "coin_pack_" + 3 is "coin_pack_3".
    /// </summary>
    public const string COIN_CURRENCY_PACK_ID = "coin_pack_";

    // ========================================================================================================
    // Heart

    //1
    public static VirtualCurrencyPack HEART_CURRENCY_PACK_1 = new VirtualCurrencyPack(
            "5 Heart",                                                                // name
            "Gives 5 heart to player",                                                // description
            "heart_pack_1",                                                               // item id
            5,                                                                      // number of currencies in the pack
            GRANDOM_RUNNER_HEART_CURRENCY_ID,                                       // the currency associated with this pack
            new PurchaseWithMarket("heart_pack_1", 10000)
            );

    /// <summary>
    /// Heart packs reuse the coin prices tier for tier but give far smaller amounts: 5 hearts for
    /// 10000 is 2000 per heart.
    /// </summary>
    public const string HEART_CURRENCY_PACK_1_ID = "heart_pack_1";

    //2
    public static VirtualCurrencyPack HEART_CURRENCY_PACK_2 = new VirtualCurrencyPack(
            "25 Heart",                                                                // name
            "Gives 25 heart to player",                                                // description
            "heart_pack_2",                                                               // item id
            25,                                                                      // number of currencies in the pack
            GRANDOM_RUNNER_HEART_CURRENCY_ID,                                       // the currency associated with this pack
            new PurchaseWithMarket("heart_pack_2", 45000)
            );

    /// <summary>
    /// 25 hearts for 45000 is 1800 per heart.
    /// </summary>
    public const string HEART_CURRENCY_PACK_2_ID = "heart_pack_2";

    //3
    public static VirtualCurrencyPack HEART_CURRENCY_PACK_3 = new VirtualCurrencyPack(
            "50 Heart",                                                                // name
            "Gives 50 heart to player",                                                // description
            "heart_pack_3",                                                               // item id
            50,                                                                      // number of currencies in the pack
            GRANDOM_RUNNER_HEART_CURRENCY_ID,                                       // the currency associated with this pack
            new PurchaseWithMarket("heart_pack_3", 80000)
            );

    /// <summary>
    /// 50 hearts for 80000 is 1600 per heart.
    /// </summary>
    public const string HEART_CURRENCY_PACK_3_ID = "heart_pack_3";

    //4
    public static VirtualCurrencyPack HEART_CURRENCY_PACK_4 = new VirtualCurrencyPack(
            "100 Heart",                                                                // name
            "Gives 100 heart to player",                                                // description
            "heart_pack_4",                                                               // item id
            100,                                                                      // number of currencies in the pack
            GRANDOM_RUNNER_HEART_CURRENCY_ID,                                       // the currency associated with this pack
            new PurchaseWithMarket("heart_pack_4", 150000)
            );

    /// <summary>
    /// 100 hearts for 150000 is 1500 per heart.
    /// </summary>
    public const string HEART_CURRENCY_PACK_4_ID = "heart_pack_4";

    //5
    public static VirtualCurrencyPack HEART_CURRENCY_PACK_5 = new VirtualCurrencyPack(
            "225 Heart",                                                                // name
            "Gives 225 heart to player",                                                // description
            "heart_pack_5",                                                               // item id
            225,                                                                      // number of currencies in the pack
            GRANDOM_RUNNER_HEART_CURRENCY_ID,                                       // the currency associated with this pack
            new PurchaseWithMarket("heart_pack_5", 250000)
            );

    /// <summary>
    /// 225 hearts for 250000 is about 1111 per heart.
    /// </summary>
    public const string HEART_CURRENCY_PACK_5_ID = "heart_pack_5";

    //6
    public static VirtualCurrencyPack HEART_CURRENCY_PACK_6 = new VirtualCurrencyPack(
            "415 Heart",                                                                // name
            "Gives 415 heart to player",                                                // description
            "heart_pack_6",                                                               // item id
            415,                                                                      // number of currencies in the pack
            GRANDOM_RUNNER_HEART_CURRENCY_ID,                                       // the currency associated with this pack
            new PurchaseWithMarket("heart_pack_6", 500000)
            );

    /// <summary>
    /// 415 hearts for 500000 is about 1205 per heart.
    /// </summary>
    public const string HEART_CURRENCY_PACK_6_ID = "heart_pack_6";
    /// <summary>
    /// Heart counterpart of the coin prefix, e.g. "heart_pack_" + 6 is "heart_pack_6".
    /// </summary>
    public const string HEART_CURRENCY_PACK_ID = "heart_pack_";

    /// <summary>
    /// Catalog version reported to the store, fixed at 0.
    /// </summary>
    public int GetVersion()
    {
        return 0;
    }

    /// <summary>
    /// Lists each currency that the packs name through their currency id, heart first and coin
    /// second.
    /// </summary>
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[]{HEART_CURRENCY, COIN_CURRENCY};
    }

    /// <summary>
    /// No virtual goods are sold, so an empty array is returned rather than null.
    /// </summary>
    public VirtualGood[] GetGoods()
    {
     return new VirtualGood[0];
	}

	/// <summary>
	/// Returns all twelve packs, coin tiers 1 to 6 followed by heart tiers 1 to 6. A new pack field
	/// must also be added to this array to be offered.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
	    return new[]
	    {
            COIN_CURRENCY_PACK_1, COIN_CURRENCY_PACK_2, COIN_CURRENCY_PACK_3,
            COIN_CURRENCY_PACK_4, COIN_CURRENCY_PACK_5, COIN_CURRENCY_PACK_6,
	        HEART_CURRENCY_PACK_1, HEART_CURRENCY_PACK_2, HEART_CURRENCY_PACK_3,
            HEART_CURRENCY_PACK_4, HEART_CURRENCY_PACK_5, HEART_CURRENCY_PACK_6
	    };
	}

	/// <summary>
	/// No categories are defined, so an empty array is returned.
	/// </summary>
	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[0];
	}
}
