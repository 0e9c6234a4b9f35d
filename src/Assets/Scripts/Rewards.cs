/*
 * Holds the amounts in three currencies, cash, premium and versus, for an item's cost (Price) and
 * for what a race pays out (Reward), which also carries XP. Price stores its amounts as
 * ObscuredInt from the anti-cheat library, while Reward uses plain ints. Both expose int
 * properties that XmlSerializer writes as attributes. The query helpers treat only amounts above
 * zero as present, so zero and negative values both count as absent. Reward can be summed field by
 * field and built from one currency with static factories.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Represents prices of items (cost)
/// </summary>
[Serializable]
[XmlType("price")]
public struct Price
{
	/// <summary>
	/// The value is held as ObscuredInt and converted to and from int through the properties and
	/// the constructor.
	/// </summary>
	[SerializeField]
	private ObscuredInt cash;
	
	[SerializeField]
	private ObscuredInt premiumCurrency;
	
    [SerializeField]
    private ObscuredInt versusCurrency;
    
    public Price(int cash, int premiumCurrency, int versusCurrency)
    {
        this.cash = cash;
        this.premiumCurrency = premiumCurrency;    
        this.versusCurrency = versusCurrency;
    }

    /// <summary>
    /// XmlSerializer leaves the attribute out when the value equals this default, so zero amounts
    /// are not written.
    /// </summary>
    [DefaultValue(0)]
    [XmlAttribute("cash")]
    public int Cash
    {
        get { return cash; }
        set { cash = value; }
    }

    [DefaultValue(0)]
    [XmlAttribute("premium")]
    public int PremiumCurrency
    {
        get { return premiumCurrency; }
        set { premiumCurrency = value; }
    }

    [DefaultValue(0)]
    [XmlAttribute("versus")]
    public int VersusCurrency
    {
        get { return versusCurrency; }
        set { versusCurrency = value; }
    }

	/// <summary>
	/// An enum value not handled by the switch falls through and returns 0, which reads as no price
	/// in that currency.
	/// </summary>
	public int GetCurrency(CurrencyType currency)
	{
		switch (currency) {
			case CurrencyType.Cash: 	 return Cash;
			case CurrencyType.Premium:   return PremiumCurrency;
			case CurrencyType.Versus: return VersusCurrency;
		}
		return 0;
	}
	
	public bool HasCurrency(CurrencyType currency)
	{
		return GetCurrency(currency) > 0;
	}

	/// <summary>
	/// True only when exactly one currency is positive and it is the one asked for. For example,
	/// cash 100 with premium 0 and versus 0 gives true for Cash and false for Premium; cash 100
	/// with premium 5 gives false for both.
	/// </summary>
	public bool HasOnlyCurrency(CurrencyType currency)
	{
		int types = 0;
		if (cash > 0) types++;
		if (premiumCurrency > 0) types++;
		if (versusCurrency > 0) types++;
		return types == 1 && GetCurrency(currency) > 0;
	}

	/// <summary>
	/// The result is true only when cash and premium are both positive.
	/// </summary>
	public bool HasCashOrPremiumPrices()
	{
		return Cash > 0 && PremiumCurrency > 0;
	}
	
	public bool HasAnyPrice()
	{
		return Cash > 0 || PremiumCurrency > 0 || VersusCurrency > 0;
	}

	public bool HasCashPrice()
	{
		return Cash > 0;
	}

	public bool HasPremiumPrice()
	{
		return PremiumCurrency > 0;
	}

	public bool HasVersusPrice()
	{
		return VersusCurrency > 0;
	}

	public int GetCurrencyTypeCount()
	{
		int result = 0;
		if (cash > 0)            result++;
		if (premiumCurrency > 0) result++;
		if (versusCurrency > 0)  result++;
		return result;
	}

	/// <summary>
	/// Returns the first positive currency, checked in the order cash, premium, versus. If all
	/// amounts are zero it still returns Cash, so check HasAnyPrice first to tell an empty price
	/// from a cash price.
	/// </summary>
	public CurrencyType GetDistinctCurrencyType()
	{
		if (cash > 0)            return CurrencyType.Cash;
		if (premiumCurrency > 0) return CurrencyType.Premium;
		if (versusCurrency > 0)  return CurrencyType.Versus;
		return CurrencyType.Cash;
	}

	public override string ToString()
	{
		return string.Format("[Price: cash={0}, premiumCurrency={1}, versusCurrency={2}]",
			cash, premiumCurrency, versusCurrency);
	}
}

/// <summary>
/// A reward is what you get from a race.
/// </summary>
[Serializable]
public struct Reward
{
    /// <summary>
    /// These are plain ints, unlike the obscured fields in Price.
    /// </summary>
    [SerializeField]
    private int cash;

    [SerializeField]
    private int premiumCurrency;

    [SerializeField]
    private int versusCurrency;

    [SerializeField]
    private int xp;

    public Reward(int cash, int premiumCurrency, int versusCurrency, int xp)
    {
        this.cash = cash;
        this.premiumCurrency = premiumCurrency;
        this.versusCurrency = versusCurrency;
        this.xp = xp;
    }

    [DefaultValue(0)]
    [XmlAttribute("cash")]
    public int Cash
    {
        get { return cash; }
        set { cash = value; }
    }

    [DefaultValue(0)]
    [XmlAttribute("premium")]
    public int PremiumCurrency
    {
        get { return premiumCurrency; }
        set { premiumCurrency = value; }
    }

    [DefaultValue(0)]
    [XmlAttribute("versus")]
    public int VersusCurrency
    {
        get { return versusCurrency; }
        set { versusCurrency = value; }
    }

    [DefaultValue(0)]
    [XmlAttribute("xp")]
    public int Xp
    {
        get { return xp; }
        set { xp = value; }
    }

	public int GetCurrency(CurrencyType currency)
	{
		switch (currency) {
			case CurrencyType.Cash: 	 return Cash;
			case CurrencyType.Premium:   return PremiumCurrency;
			case CurrencyType.Versus: return VersusCurrency;
		}
		return 0;
	}

    /// <summary>
    /// The array is sized by GetCurrencyTypeCount and filled in the same order as its checks, so
    /// index never runs past the end. For example, cash 50, premium 0 and versus 10 give [Cash,
    /// Versus]; an all-zero reward gives an empty array.
    /// </summary>
    public CurrencyType[] GetCurrencyTypes()
    {
        CurrencyType[] result = new CurrencyType[GetCurrencyTypeCount()];
        int index = 0;
        if (cash > 0) { result[index] = CurrencyType.Cash; index++; }
        if (premiumCurrency > 0) { result[index] = CurrencyType.Premium; index++; }
        if (versusCurrency > 0) { result[index] = CurrencyType.Versus; index++; }
        return result;
    }

	public int GetCurrencyTypeCount()
	{
		int result = 0;
		if (cash > 0)            result++;
		if (premiumCurrency > 0) result++;
		if (versusCurrency > 0)  result++;
		return result;
	}

	/// <summary>
	/// Returns the first positive currency in the order cash, premium, versus, and falls back to
	/// Cash when the reward has none.
	/// </summary>
	public CurrencyType GetDistinctCurrencyType()
	{
		if (cash > 0)            return CurrencyType.Cash;
		if (premiumCurrency > 0) return CurrencyType.Premium;
		if (versusCurrency > 0)  return CurrencyType.Versus;
		return CurrencyType.Cash;
	}

    /// <summary>
    /// Adds every field, XP included, so rewards from several sources can be combined into one.
    /// </summary>
    public static Reward operator +(Reward reward1, Reward reward2)
    {
        return new Reward(reward1.Cash + reward2.Cash,
            reward1.PremiumCurrency + reward2.PremiumCurrency,
            reward1.VersusCurrency + reward2.VersusCurrency,
            reward1.Xp + reward2.Xp);
    }

    public static Reward WithCash(int amount)
    {
        return new Reward(amount, 0, 0, 0);
    }

    public static Reward WithPremium(int amount)
    {
        return new Reward(0, amount, 0, 0);
    }

	/// <summary>
	/// A type not handled by the switch yields an all-zero reward instead of throwing.
	/// </summary>
	public static Reward WithCurrency(CurrencyType type, int amount)
	{
		switch (type) {
			case CurrencyType.Cash: 	 return new Reward(amount, 0, 0, 0);
			case CurrencyType.Premium:   return new Reward(0, amount, 0, 0);
			case CurrencyType.Versus: return new Reward(0, 0, amount, 0);
		}
		return new Reward();
	}

    public override string ToString()
    {
        return string.Format("[Reward: C={0}, P={1}, V={2}, X={3}]", Cash, PremiumCurrency, VersusCurrency, Xp);
    }
}
