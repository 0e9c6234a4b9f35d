/*
 * Keeps a static table of a Share for every ShareName, built in the static constructor and rebuilt
 * by UpdateShareParameters. Each share's texts come from StringManager under keys of the form
 * "share_" + code + "_" + field and are filled by string.Format with the given arguments. Reward
 * amounts pass through the same text lookup and formatting and are then parsed to int.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ShareList
{
    public enum ShareName
    {
        ShareForFuel = 0,
        LevelUp,
        RaceWon,
        CarBought,
        DecalBought,
        CarPhoto
    }

    public static Dictionary<ShareName,Share> shares;

    /// <summary>
    /// Runs before the first use of ShareList and adds an entry for all six ShareName values, so
    /// the table is complete from the start.
    /// </summary>
    static ShareList()
    {
        shares = new Dictionary<ShareName, Share>();

//for fuel
        string[] lNparam = new string[]{"INIT_GAME_NAME"};
        string dParam, fParam, sParam;

        dParam = "0";
        fParam = "0";
        // The arguments are positional: dParam fills the fuel-reward argument and fParam the
        // silver-reward argument here, whatever their names suggest.
        shares.Add(ShareName.ShareForFuel,
                   SetNewShare(ShareName.ShareForFuel, lNparam, null,dParam,fParam));

// for level up
        dParam = "99";

        fParam = "0";
        sParam = "0";
        // The single array goes to the description; a null link array leaves the link-name text
        // unformatted.
        shares.Add(ShareName.LevelUp, SetNewShare(ShareName.LevelUp, null, new string[]{dParam}, fParam, sParam));

// for win
        lNparam = new string[]{"INIT_RACER_NAME","99","DUEL","Tier 1"};

        fParam = "1";
        sParam = "1";
        // lNparam goes in the description position, so these four values format the description
        // text, not the link name.
        shares.Add(ShareName.RaceWon, SetNewShare(ShareName.RaceWon, null, lNparam, fParam, sParam));

// for car buy
        lNparam = new string[]{"CAR_NAME","SOME_LINK"};

        fParam = "1";
        sParam = "1";
        shares.Add(ShareName.CarBought, SetNewShare(ShareName.CarBought, null, lNparam, fParam, sParam));

//for decal buy
        lNparam = new string[]{"CAR_NAME"};
        string[] dNparam = new string[]{"SOME_LINK"};

        fParam = "1";
        sParam = "1";
        // Only this share formats both the link name and the description.
        shares.Add(ShareName.DecalBought, SetNewShare(ShareName.DecalBought, lNparam, dNparam, fParam, sParam));

        // for race finished screenshot
        dNparam = new string[]{"SOME_LINK"};

        fParam = "1";
        sParam = "1";
        shares.Add(ShareName.CarPhoto, SetNewShare(ShareName.CarPhoto, null, dNparam, fParam, sParam));
    }

    /// <summary>
    /// Builds a fresh Share for the name; an unmatched enum value leaves the code empty and yields
    /// keys such as "share__linkName".
    /// </summary>
    public static Share SetNewShare(ShareName shareName, string[] linkNameParams, string[] descriptionParams, 
                                    string fuelRewParams, string silverRewParams) 
    {
        string shareNameText = string.Empty;
        switch (shareName) {
            case ShareName.ShareForFuel:
                shareNameText = "sff"; 
            break;
            case ShareName.LevelUp:
                shareNameText = "levelUp";
            break;
            case ShareName.RaceWon:
                shareNameText = "raceWon";
            break;
            case ShareName.CarBought:
                shareNameText = "carBought";
            break;
            case ShareName.DecalBought:
                shareNameText = "decalBought";
            break;
            case ShareName.CarPhoto:
                shareNameText = "carPhoto";
            break;
            default: 
            break;
        }

        // Each reward is formatted and then parsed: if the stored text is "{0}", an argument of
        // "1" gives 1, while text that is not an integer makes Convert.ToInt32 throw
        // FormatException.
        return new Share(SetText("share_"+shareNameText+"_linkName",linkNameParams),
                                    SetText("share_"+shareNameText+"_caption"),
                                    SetText("share_"+shareNameText+"_description",descriptionParams),
                                    System.Convert.ToInt32(SetText("share_"+shareNameText+"_fuelReward",
                                                new string[]{fuelRewParams})),
                                    System.Convert.ToInt32(SetText("share_"+shareNameText+"_silverReward",
                                                new string[]{silverRewParams})));
    }

    /// <summary>
    /// Names not in the table are ignored; given the static constructor, this replaces an existing
    /// entry with a newly built Share.
    /// </summary>
    public static void UpdateShareParameters(ShareName shareName, string[] linkNameParams, string[] descriptionParams, 
                                    string fuelRewParams, string silverRewParams)
    {
        if(shares.ContainsKey(shareName))
        {
            shares[shareName] = SetNewShare(shareName, linkNameParams, descriptionParams, fuelRewParams, silverRewParams);
        }
    }

    /// <summary>
    /// A null array skips formatting, but a call with no arguments, as for the caption, passes an
    /// empty array, so a text containing "{0}" would make string.Format throw.
    /// </summary>
    private static string SetText(string id, params string[] parameters)
    {
        string baseText = StringManager.Get(id);
        if(parameters != null)
            return string.Format(baseText, parameters);
        else
            return baseText;
    }
}
