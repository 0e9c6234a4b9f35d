/*
 * Describes one Facebook Graph API call and sends it through the Prime31
 * Facebook.instance.graphRequest. Execute joins a path from owner, action, namespace, reward and
 * customData, maps HTTPType to HTTPVerb, and passes completionHandler on. For example User,
 * Apprequests, DailyGift and customData "42" give "me/apprequests/topspeedgame:Gift42" (trailing
 * customData); with RewardType.None the namespace and reward drop out, giving "me/apprequests/42".
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class GraphRequest
{
    public enum ActionType
    {
        None = 0,
        Object,
        InvitableFriends,
        Apprequests
    }
    public enum RequestType
    {
        None = 0,
        Send,
        AskFor
    }
    public enum RewardType
    {
        None = 0,
        DailyGift
    }
    public enum Owner
    {
        None = 0,
        User,
        Application
    }
    public enum HTTPType
    {
        NONE = 0,
        GET,    
        POST,
        DELETE,
        PUT
    }

    public ActionType actionType;
    public RequestType requestType;
    public RewardType rewardType;
    public Owner owner;
    public HTTPType httpType;
    public Dictionary<string,object> parameters;
    public string recipents;
    public string excludedRecipents;
    public string customData;

    /// <summary>
    /// Receives the Graph response through the Prime31 call; Execute passes it on unchanged.
    /// </summary>
    public System.Action<string, object> completionHandler;

    private string logTag = "[SocialMedia][GraphRequest] ";
    private string appNamespace = "topspeedgame:";
    
    public GraphRequest()
    {
        
    }

    public void Execute()
    {
        string action = string.Empty;
        string own = string.Empty;
        string reward = string.Empty;
        string apNspace = appNamespace;
        string cData = customData;
        // Stays GET when httpType is NONE, since no branch below matches it.
        HTTPVerb httpMethod = HTTPVerb.GET;

        if(actionType == ActionType.Object)
        {
            action = "objects/";
        }
        else if(actionType == ActionType.InvitableFriends)
        {
            action = "invitable_friends/";
        }
        else if(actionType == ActionType.Apprequests)
        {
            action = "apprequests/";
        }

        if(rewardType == RewardType.DailyGift)
        {
            reward = "Gift";
        }
		else if(rewardType == RewardType.None){
			// Clears the namespace as well, so it appears in the path only together with a reward
			// string.
			reward=apNspace=string.Empty;
		}

        if(requestType == RequestType.Send)
        {
        }
        else if(requestType == RequestType.AskFor)
        {
        }

        if(owner == Owner.User)
        {
            own = "me/";
        }
        else if(owner == Owner.Application)
        {
            own = "app/";
        }

        if(httpType == HTTPType.GET)
        {
            httpMethod = HTTPVerb.GET;
        }
        else if(httpType == HTTPType.POST)
        {
            httpMethod = HTTPVerb.POST;
        }
        else if(httpType == HTTPType.DELETE)
        {
            httpMethod = HTTPVerb.DELETE;
        }
        else if(httpType == HTTPType.PUT)
        {
            httpMethod = HTTPVerb.PUT;
        }

        // The overload without parameters is used when none are set; a null customData adds
        // nothing to the path string.
        if(parameters == null)
            Facebook.instance.graphRequest(own+action+apNspace+reward+cData,httpMethod, completionHandler);
        else
            Facebook.instance.graphRequest(own+action+apNspace+reward+cData, httpMethod, parameters , completionHandler);
	}
}
