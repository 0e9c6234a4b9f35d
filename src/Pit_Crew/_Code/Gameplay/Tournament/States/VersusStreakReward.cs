/*
 * Serializable versus streak reward: its kind, an id detail for kinds that need one, and a
 * quantity.
 */
using System;


[System.Serializable]
public class VersusStreakReward {

    public enum Variant {
        CurrencySoft,
        CurrencyHard,
        CurrencyVersus,
        Part,
        Blueprint,
        Lootbox,
        Car
    }

    public Variant variant;
    public string detailId; // Car id, Part invId, Lootbox id
    public int quantity;
}
