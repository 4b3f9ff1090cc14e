/*
 * Holds the sound-state and player save strings and stores them through .NET custom serialization.
 * Save packs both strings into a JSON dictionary, passes the JSON through SimpleEncrypt into
 * masterSaveString, increments saveCount and hands this object to SaveManager. The deserialization
 * constructor reverses those steps: it decrypts masterSaveString and reads the two strings back
 * out of the JSON.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Collections.Generic;
using MiniJSON2;

[System.Serializable]
public class SaveFile : ISerializable
{
    public int saveCount;
    public string soundStatesSaveString;
    public string playerSavedString; 
    
    public string lastSavedVersion = "1.0";
    public string masterSaveString = string.Empty;

    // Do not want to save these
    public bool needToSaveSoundStates = true;
    public bool needToSavePlayerVars = true;

    public SaveFile()
    {
        lastSavedVersion = GameManager.appVersion;
    }

    /// <summary>
    /// The formatter calls this when reading. Each inner string is assigned only when its key is
    /// present, so a save without one of them leaves that field null.
    /// </summary>
    public SaveFile(SerializationInfo info, StreamingContext context)
    {
        saveCount = info.GetInt32("saveCount");
        lastSavedVersion = info.GetString("lastSavedVersion");
        masterSaveString = info.GetString("masterSaveString");
        masterSaveString = EncryptionScript.SimpleDecrypt(masterSaveString);

        Dictionary<string, object> dict = Json.Deserialize(masterSaveString) as Dictionary<string, object>;
        
        if(dict.ContainsKey("soundStatesSaveString"))
            soundStatesSaveString = ToolScript.GetStringFromDict("soundStatesSaveString", dict);
        
        if(dict.ContainsKey("playerSavedString"))
            playerSavedString = ToolScript.GetStringFromDict("playerSavedString", dict);
        
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("saveCount", saveCount);
        // Writes the app version that is running now, not the lastSavedVersion field.
        info.AddValue("lastSavedVersion", GameManager.appVersion);
        info.AddValue("masterSaveString", masterSaveString);
    }

    public void Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        
        dict["soundStatesSaveString"] = soundStatesSaveString;
        dict["playerSavedString"] = playerSavedString;

        masterSaveString = Json.Serialize(dict);
        masterSaveString = EncryptionScript.SimpleEncrypt(masterSaveString);
        saveCount++;
        // The slot index cycles through 0, 1 and 2 as saveCount grows, so successive saves rotate
        // over three file names; for example, count 4 gives slot 1.
        SaveManager.WriteSaveFile(SaveManager.GetSaveFileName(saveCount % 3), this, typeof(SaveFile));
    }
}
