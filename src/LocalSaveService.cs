/*
 * Keeps three user settings, a music lock, a sound lock and a last-get time string, in a JSON file
 * under Application.persistentDataPath. The static constructor loads the file once, first copying
 * a default from the Resources asset GameSettings/LocalSave when no file exists. Each property
 * setter then updates the in-memory LocalSave and rewrites the whole file. Only MusicLock raises a
 * change event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class LocalSave
{
    public LocalSave() { }
    public bool musicLock { get; set; }
    public bool soundLock { get; set; }
    public String lastGetTime { get; set; }
}
public static class LocalSaveService
{
    private static LocalSave localSave;
    private static String saveFileAddress;
    public static Action OnMusicLockChange = null;
    static LocalSaveService()
    {
        saveFileAddress = Application.persistentDataPath + "/LocalSave";
        try
        {
            // On first run the bundled default JSON is written out, so the read below finds a file
            // to parse.
            if (!File.Exists(saveFileAddress))
            {
                String josn = Resources.Load<TextAsset>("GameSettings/LocalSave").text;
                Tools.WriteStringToFile(saveFileAddress, josn);
            }
            IDictionary obj1 = (IDictionary)MiniJSON.Json.Deserialize(Tools.ReadStringFromFile(saveFileAddress));
            // ValueParse.ParseJsonToClass fills a LocalSave from the deserialized dictionary.
            localSave = (LocalSave)ValueParse.ParseJsonToClass(typeof(LocalSave), obj1);
        }
        catch (IOException err)
        {
            // Only IOException is caught and logged; in that case localSave is left unassigned.
            Debug.Log(err.Message);
        }
    }

    public static Boolean MusicLock
    {
        set
        {
            localSave.musicLock = value;
            SaveSettingToFile();
            // Listeners run after the file is written, so they observe the saved value; the null
            // check covers the case of no listeners.
            if (OnMusicLockChange != null)
            {
                OnMusicLockChange();
            }
        }
        get
        {
            return localSave.musicLock;
        }
    }
    public static Boolean SoundLock
    {
        set
        {
            localSave.soundLock = value;
            SaveSettingToFile();
        }
        get
        {
            return localSave.soundLock;
        }
    }
    public static String LastGetTime
    {
        set
        {
            localSave.lastGetTime = value;
            SaveSettingToFile();
        }
        get
        {
            return localSave.lastGetTime;
        }
    }
    private static void SaveSettingToFile()
    {
        // Serializes the entire LocalSave on every call, so each setter costs a full file rewrite.
        Tools.WriteStringToFile(saveFileAddress, MiniJSON.Json.Serialize(ValueParse.ParseClassToJson(localSave)));
    }
}
