/*
 * Holds one share post's data: Facebook parameters (content URL, name, image URL, title,
 * description), a Twitter status, and fuel and silver reward amounts.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Share
{
    public enum ShareType
    {
        Facebook = 0,
        Twitter
    }

    public enum RewardType
    {
        Fuel = 0,
        Silver
    }

    public ShareType shareType;
    public Dictionary<string,object> fbParameters;
    public Dictionary<string,string> twParameters;
    public Dictionary<RewardType, int> reward;

    /// <summary>
    /// linkName becomes both the Facebook name and the Twitter status; the share link and picture
    /// URL are the SocialMedia static values at construction time.
    /// </summary>
    public Share(string linkName, string caption, string description, 
                int fuelReward, int silverReward)
    {
        fbParameters = new Dictionary<string, object>{
            { "contentURL",SocialMedia.shareLink}, 
            { "name", linkName }, 
            { "imageURL",SocialMedia.pictureUrl}, 
            { "title", caption }, 
            { "description", description }};

        twParameters = new Dictionary<string, string>{ 
                {"status", linkName}
                };

        reward = new Dictionary<RewardType, int>{
                { RewardType.Fuel, fuelReward},
                { RewardType.Silver, silverReward}
        };
    }
}
