/*
 * Persists the game through a SaveFile object kept in memory and written with BinaryFormatter into
 * one of three numbered slot files. LoadGame must run first: it picks the slot with the highest
 * save count or starts a fresh SaveFile, and until then the NeedToSave flags are ignored. Mutators
 * elsewhere only raise dirty flags, and SaveToSaveFile re-serializes just the flagged sections
 * before asking the SaveFile to save itself. A coroutine started in Awake requests a game save
 * every two minutes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveManager : MonoBehaviour {

	/// <summary>
	/// Number of slot files scanned on load, named with indices 0 to 2 by GetSaveFileName.
	/// </summary>
	private const int SAVEFILE_COUNT = 3;

    public static string GetSaveFileName(int iIndex)
    {
        return "BJs_SAVE_FILE_" + iIndex + ".adat";
    }

    //Final save file we have access to
    private SaveFile currentSaveFile = null;

    //the date time variables so that when game loads it loads the correct time resources for everything that's happening
    public DateTime lastTimeElapsedUpdateTime = new DateTime();

    public bool promptCopyRegularSaveFiles = true;

    void Awake()
    {
        //AUTOSAVE => save game every 2 minutes
        StartCoroutine(AutoSaveLoop());
    }

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// Runs for the lifetime of this component and calls GameManager.instance.SaveGame every 120
    /// seconds; the first call comes two minutes after Awake.
    /// </summary>
    IEnumerator AutoSaveLoop() 
    {
        while (true)
        {
            yield return new WaitForSeconds(60 * 2);
            Debug.Log("saving Game");
            GameManager.instance.SaveGame();
        }
    }

    //=====================save game functions=================
    public void SaveToSaveFile() 
    {
		if(!GameManager.instance.isGameLoaded)
		{
			return;
		}

        // Each section is re-serialized only when its flag is set, and the flag is cleared first,
        // so a section unchanged since the last save keeps its previous string.
        if(currentSaveFile.needToSaveSoundStates)
        {
            currentSaveFile.needToSaveSoundStates = false;
            currentSaveFile.soundStatesSaveString = AudioManager.instance.GetJSONString();
        }

        if (currentSaveFile.needToSavePlayerVars)
        {
            MonoBehaviour.print("saving player shit");
            currentSaveFile.needToSavePlayerVars = false;
            currentSaveFile.playerSavedString = PlayerManager.instance.GetJSONString();
        }

        currentSaveFile.Save();
    }

    //================load game functions=======================
    public void LoadGame() 
    {
        currentSaveFile = GetLatestSaveFile();
        // A null result means no slot held a readable file with a save count above zero.
        if (currentSaveFile == null)
        {
            Debug.Log("No Save File Found, Creating new save file as new game");

            currentSaveFile = new SaveFile();
        }
    }

    public void NeedToSaveSoundStates()
    {
        if (currentSaveFile == null)
        {
            return;
        }

        currentSaveFile.needToSaveSoundStates = true;
    }

    public void NeedToSavePlayerVars()
    {
        if (currentSaveFile == null)
        {
            return;
        }

        currentSaveFile.needToSavePlayerVars = true;
    }

    public SaveFile GetLatestSaveFile()
    {
        // The scan runs only while nothing is cached; later calls return the same object.
        if (currentSaveFile == null)
        {
            int highestSaveCount = 0;

            int highestSaveCountIndex = 0;

            for (int i = 0; i < SAVEFILE_COUNT; i++)
            {
                SaveFile saveFile = ReadSaveFile(GetSaveFileName(i), typeof(SaveFile)) as SaveFile;
                if (saveFile != null)
                {
                    // The comparison is strictly greater and starts from 0, so a file with
                    // saveCount 0 is never picked and on a tie the lowest index wins: counts 4, 7,
                    // 7 select slot 1.
                    if (saveFile.saveCount > highestSaveCount)
                    {
                        highestSaveCountIndex = i;
                        highestSaveCount = saveFile.saveCount;
                        currentSaveFile = saveFile;
                    }
                }
            }
        }

        return currentSaveFile;
    }

    public static string GetDocumentPath()
    {
        string temp = string.Empty;
        // On Android the path is built by replacing ".apk" in persistentDataPath with
        // "/Documents/"; on any other platform the prefix is empty and the bare file name is used
        // as the path.
        if (Application.platform == RuntimePlatform.Android)
        {
            string targetPath = Application.persistentDataPath;
            temp = targetPath.Replace(".apk", "/Documents/");
        }
        return temp;
    }

    public static void WriteSaveFile(string filename, object obj, Type iFileType)
    {
        string path = GetDocumentPath() + filename;

        // FileMode.Create replaces any existing file at this path; a serialization error is logged
        // and the stream is still closed in finally.
        FileStream file = new FileStream(path, FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();
        try
        {
            bf.Serialize(file, obj);
        }
        catch (System.Runtime.Serialization.SerializationException ex)
        {
            Debug.LogError("GH: Failed to serialize. Reason: " + ex.Message);
        }
        finally
        {
            file.Close();
        }
    }

    public static object ReadSaveFile(string filename, Type iFileType)
    {
        string path = GetDocumentPath() + filename;
        // Returns null both when the file is absent and when deserialization throws, so callers
        // cannot tell the two cases apart.
        if (File.Exists(path))
        {
            Stream openFileStream = File.Open(path, FileMode.Open, FileAccess.Read);
            BinaryFormatter deserializer = new BinaryFormatter();
            object obj = null;

            try
            {
                obj = deserializer.Deserialize(openFileStream);
            }

            catch (Exception e)
            {
                Debug.LogError("GH:Failed to deserialize. Reason: " + e.Message);
            }
            finally
            {
                openFileStream.Close();
            }
            return obj;
        }
        return null;
    }
}
