/*
 * Holds the player's coins, score and hearts, a stored date and two flags, reached through a
 * static instance that Awake sets. Each mutator that changes coins, score or hearts marks the
 * player section of the save as dirty through GameManager's save manager, so the next save
 * re-serializes it. GetJSONString and SetPlayerSaveVars are the two halves of persistence. The
 * first nests all values under a "playerSavedString" key. The second reads them back through
 * GetPlayerSaveVarsFromJSON and falls back to zero for any missing key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so instance returns null before that and afterwards points at the most
    /// recently awakened PlayerManager.
    /// </summary>
    private static PlayerManager sharedInstance;
    public static PlayerManager instance
    {
        get { return sharedInstance; }
    }

    public int coins { get; private set; }
    public int score { get; private set; }
    public int heart { get; private set; }
    public int day { get; private set; }
    public int month { get; private set; }
    public int year { get; private set; }

    public int firstPlay = 0;
    public int signIn = 0;

    void Awake()
    {
        sharedInstance = this;
    }

    public void SetCoinsTo(int iCoins)
    {
        coins = iCoins;
        GameManager.instance.saveMan.NeedToSavePlayerVars();
    }

    public void SubtractCoins(int iCoins)
    {
        // Refuses an overdraft instead of clamping: with 5 coins, subtracting 7 leaves 5 and marks
        // nothing dirty.
        if(coins-iCoins >= 0){
            coins -= iCoins;
            GameManager.instance.saveMan.NeedToSavePlayerVars();
        }
    }

    public void SetScoreTo(int iScore)
    {
        score = iScore;
        GameManager.instance.saveMan.NeedToSavePlayerVars();
    }

    public void SetHeartTo(int iHeart)
    {
        heart = iHeart;
        GameManager.instance.saveMan.NeedToSavePlayerVars();
    }

    public void Add1Heart()
    {
        heart++;
        GameManager.instance.saveMan.NeedToSavePlayerVars();
    }

    public void Add3Heart()
    {
        heart+=3;
        GameManager.instance.saveMan.NeedToSavePlayerVars();
    }

    public void Subtract1Heart()
    {
        // Hearts never go below zero; at zero the call does nothing and no save is requested.
        if(heart > 0)
        {
            heart--;
            GameManager.instance.saveMan.NeedToSavePlayerVars();
        }
    }

    /// <summary>
    /// Unlike the other mutators, this does not mark the player vars for saving, so the new date is
    /// written only when another change sets the flag.
    /// </summary>
    public void UpdateDate()
    {
        year = DateTime.Today.Year;
        month = DateTime.Today.Month;
        day = DateTime.Today.Day;
    }

    public string GetJSONString()
    {
        Dictionary<string, object> playerSavedString = new Dictionary<string, object>();
        playerSavedString["coins"] = coins;
        playerSavedString["score"] = score;
        playerSavedString["heart"] = heart;
        playerSavedString["day"] = day;
        playerSavedString["month"] = month;
        playerSavedString["year"] = year;
        // The saved signIn value comes from the live authentication state, not from the signIn
        // field, which only SetPlayerSaveVars updates.
        playerSavedString["signIn"] = GooglePlayGamesController.instance.GetPlatform().IsAuthenticated() ? 1 : 0;
        playerSavedString["firstPlay"] = firstPlay;

        Dictionary<string, object> saveString = new Dictionary<string, object>();
        saveString["playerSavedString"] = playerSavedString;
        return MiniJSON2.Json.Serialize(saveString);
    }

    public void SetPlayerSaveVars(string iJSONString)
    {
        // An unparsable string, or one without the "playerSavedString" key, yields an empty
        // dictionary, so every field below resets to 0.
        Dictionary<string, int> playerSavedVars = GetPlayerSaveVarsFromJSON(iJSONString);
        if (playerSavedVars.ContainsKey("coins"))
        {
            coins = playerSavedVars["coins"];
        }
        else
        {
            coins = 0;
        }

        if (playerSavedVars.ContainsKey("score"))
        {
            score = playerSavedVars["score"];
        }
        else
        {
            score = 0;
        }

        if (playerSavedVars.ContainsKey("heart"))
        {
            heart = playerSavedVars["heart"];
        }
        else
        {
            heart = 0;
        }

        if (playerSavedVars.ContainsKey("day"))
        {
            day = playerSavedVars["day"];
        }
        else
        {
            day = 0;
        }

        if (playerSavedVars.ContainsKey("month"))
        {
            month = playerSavedVars["month"];
        }
        else
        {
            month = 0;
        }

        if (playerSavedVars.ContainsKey("year"))
        {
            year = playerSavedVars["year"];
        }
        else
        {
            year = 0;
        }

        if (playerSavedVars.ContainsKey("signIn"))
        {
            signIn = playerSavedVars["signIn"];
        }
        else
        {
            signIn = 0;
        }

        if (playerSavedVars.ContainsKey("firstPlay"))
        {
            firstPlay = playerSavedVars["firstPlay"];
        }
        else
        {
            firstPlay = 0;
        }
    }

    public Dictionary<string, int> GetPlayerSaveVarsFromJSON(string iJSONString)
    {
        Dictionary<string, int> savedVars = new Dictionary<string, int>();
        // The as cast turns any non-object JSON root into null, which the check below treats the
        // same as a missing key.
        Dictionary<string, object> jsonObject = (MiniJSON2.Json.Deserialize(iJSONString) as Dictionary<string, object>);
        if (jsonObject != null && jsonObject.ContainsKey("playerSavedString"))
        {
            // Convert dictionaries to correct datatype
            savedVars = ToolScript.ConvertToIntDictionary(jsonObject["playerSavedString"] as Dictionary<string, object>);
        }

        return savedVars;
    }

    public Dictionary<string, bool> GetGPSVarsFromJSON(string iJSONString)
    {
        // Mirrors GetPlayerSaveVarsFromJSON but reads boolean values under the "GPSVarsString"
        // key; GetJSONString in this class does not write that key.
        Dictionary<string, bool> savedVars = new Dictionary<string, bool>();
        Dictionary<string, object> jsonObject = (MiniJSON2.Json.Deserialize(iJSONString) as Dictionary<string, object>);
        if (jsonObject != null && jsonObject.ContainsKey("GPSVarsString"))
        {
            // Convert dictionaries to correct datatype
            savedVars = ToolScript.ConvertToBoolDictionary(jsonObject["GPSVarsString"] as Dictionary<string, object>);
        }

        return savedVars;
    }

}
