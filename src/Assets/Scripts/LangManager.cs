/*
 * Loads a language's key-to-text table from a JSON file and serves lookups through GetText on a
 * shared instance. SetLanguage chooses the file by a per-language version stored in PlayerPrefs:
 * version zero reads the bundled copy in StreamingAssets, and a higher version reads the copy in
 * the persistent data path. When a newer file is to be checked for, the local copy goes into
 * backupDict while FirebaseManager checks storage. OnStorageLangLoaded then either reloads into
 * StringsDict or leaves StringsDict null, so lookups fall through to the backup. Loading stays
 * true until the main table is set or that check finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.UI;
using TMPro;
// This class will control the languages, use the SetLanguage() function to call for an update
// GetText can be called for retrieving a string that returns the text in the selected language

// The languages will be loaded from .txt files inside StreamingAssets or the persistent data path

public class LangManager : MonoBehaviour {
    public static LangManager instance;

    /// <summary>
    /// Both tables are static and shared across instances. GetText reads StringsDict and uses
    /// backupDict only while StringsDict is null.
    /// </summary>
    static Dictionary<string, string> StringsDict;
    static Dictionary<string, string> backupDict;
    // cached string for optimization
    string returnString;
    /// <summary>
    /// Last language index passed to SetLanguage. OnStorageLangLoaded reuses it to reload the same
    /// language.
    /// </summary>
    public static int Lang;
    public static bool Loading;

    public TMP_FontAsset BloggerMedium, BloggerLight, QuicksandBold, QuicksandRegular;

    void Awake() {
        // Only the first LangManager to wake becomes the instance. Later ones leave it unchanged.
        if(instance == null) {
            instance = this;
            Loading = false;
        }
    }

    public void SetLanguage(int lang, bool checkForNewVer) {
        Loading = true;

        Lang = lang;

        // Clearing StringsDict makes GetText use backupDict until a new main table loads. A plain
        // reload keeps backupDict, so text is still available during the reload that
        // OnStorageLangLoaded starts.
        StringsDict = null;
        if(checkForNewVer) backupDict = null;

        string filePath = string.Empty, fileName = string.Empty;
        int localVer = 0;
        
        //Reset the current and backup dictionaries then load the new language
        switch(lang) {
            case (int)LangName.English:
                localVer = PlayerPrefs.GetInt("localEnglishFileVer", 0);
                fileName = "EnglishLang.txt";
                break;
            
            case (int)LangName.Spanish:
                localVer = PlayerPrefs.GetInt("localSpanishFileVer", 0);
                fileName = "SpanishLang.txt";
                break;
            
            case (int)LangName.Russian:
                localVer = PlayerPrefs.GetInt("localRussianFileVer", 0);
                fileName = "RussianLang.txt";
                break;
            
            case (int)LangName.Portuguese:
                localVer = PlayerPrefs.GetInt("localPortugueseFileVer", 0);
                fileName = "PortugueseLang.txt";
                break;

            case (int)LangName.French:
                localVer = PlayerPrefs.GetInt("localFrenchFileVer", 0);
                fileName = "FrenchLang.txt";
                break;

            case (int)LangName.German:
                localVer = PlayerPrefs.GetInt("localGermanFileVer", 0);
                fileName = "GermanLang.txt";
                break;

            case (int)LangName.Italian:
                localVer = PlayerPrefs.GetInt("localItalianFileVer", 0);
                fileName = "ItalianLang.txt";
                break;
        }

        // For example, a localSpanishFileVer of 2 reads SpanishLang.txt from persistentDataPath,
        // while 0 reads the StreamingAssets copy.
        filePath = Path.Combine(localVer > 0 ? Application.persistentDataPath : Application.streamingAssetsPath, fileName);

        // With a version check, the local file loads into backupDict, so text is available while
        // FirebaseManager compares versions and later calls OnStorageLangLoaded. Without a check,
        // the file loads straight into StringsDict.
        if(checkForNewVer && FirebaseManager.Instance.init) {
            FirebaseManager.Instance.CheckForLatestLangFile(fileName, localVer, OnStorageLangLoaded);
            
            if(localVer < 1) {
                StartCoroutine(SetLanguageCo(filePath, true));
            } else {
                SetLangFromPersistentDatapath(filePath, true);
            }
        } else {
            if(localVer < 1) {
                StartCoroutine(SetLanguageCo(filePath, false));
            } else {
                SetLangFromPersistentDatapath(filePath, false);
            }
        }
        
    }

    void OnStorageLangLoaded(int status) {
        switch(status) {
            case -1:
                Debug.Log ("Failed to fetch language file.");
                break;
            case 0:
                Debug.Log ("Local language file is up to date.");
                break;
            case 1:
                Debug.Log ("New file downloaded, will reload language file.");
                break;
        }
        
        // Status 1 reloads the same language without another check, this time into StringsDict.
        // Status -1 or 0 keeps StringsDict null, so the backup loaded earlier answers every
        // lookup.
        if(status.Equals(1)) {
            SetLanguage(Lang, false);
        } else {
            Debug.Log ("no lang file changes, will use backup as main.");
            StringsDict = null;
            Loading = false;
        }

    }

    /// <summary>
    /// Reads files in the persistent data path synchronously. A missing file only logs an error and
    /// leaves the target table unset.
    /// </summary>
    void SetLangFromPersistentDatapath(string path, bool backupMode) {
        if(File.Exists(path)) {
            if(backupMode) backupDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            else StringsDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
        } else {
            Debug.LogError ("Could not retrieve the file at " + path);
        }

        // for 'no download method' 
        if(!backupMode) Loading = false;
    }

    IEnumerator SetLanguageCo(string filePath, bool backupMode) {
        if(filePath.Contains("://")) {
            WWW www = new WWW (filePath);
            // load
            yield return www;
            // error checker
            if(string.IsNullOrEmpty(www.error)){
                if(backupMode) backupDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
                else StringsDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
            } else {
                Debug.LogError("Could not retrieve the file at " + filePath);
            }
            www.Dispose(); // flush this instance since we dont need it anymore
        } else {
            if(File.Exists(filePath)) {
                if(backupMode) backupDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath));
                else StringsDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath));
            } else {
                Debug.LogError ("Could not retrieve the file at " + filePath);
            }
        }
        
        // Only a main-table load ends Loading. After a backup load, OnStorageLangLoaded ends it.
        if(!backupMode) Loading = false;
    }
    
    /// <summary>
    /// Returns the key itself when no table has it. While StringsDict exists, a key missing from it
    /// is not looked up in backupDict.
    /// </summary>
    public string GetText(string key) {
        // Loooking for string in main dictionary
        if(StringsDict != null) {
            if(StringsDict.TryGetValue(key, out returnString)) {
                return returnString;
            }
        } else {
        // Looking for it in backup dictionary
            if(backupDict != null && backupDict.TryGetValue(key, out returnString)) {
                return returnString;
            }
        }

        // should never happen, return the key instead;
        return key;
    }
}
