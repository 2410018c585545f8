using UnityEngine;

/// <summary>
/// Holds the save settings editable in the Inspector and saves the store when it is destroyed.
/// </summary>
public class XenoSaver : MonoBehaviour
{
    private static XenoSaver _instance;
    #region SavingSettings
    [Header("Save when Game Quits ?:")]
    public bool SaveOnQuit = saveAutomaticlyOnExit;

    [Header("SaveFile and Encryption Options :")]
    public string SaveFileName = Filename;
    public string SaveFilePath = PathToSave;
    public string EncryptionPassword = password;

    [Header("Auto Generate Path for Andoid ?:")]
    public bool AutoAndroidPath = true;

    private static bool saveAutomaticlyOnExit = true;
    private static string Filename = "SaveFile.xs";
    private static string PathToSave = @".\Saves";
    private static string password = "123456";
    #endregion

    /// <summary>
    /// Keeps one instance alive across scenes; a later duplicate is destroyed before it can
    /// overwrite the static settings.
    /// </summary>
    private void Awake()
    {
        if (_instance == null) // if this class isn't initialized
            _instance = this;
        else
        {
            Destroy(gameObject); // if one exits old one stays, and the new one is removed
            return;
        }
        DontDestroyOnLoad(gameObject);  //survive travel between screens
        // Pushes this instance's Inspector values into the statics that XenoPrefs reads on its
        // next Load.
        Write();
    }

    public void Write()
    {
        saveAutomaticlyOnExit = SaveOnQuit;
        Filename = SaveFileName;
        PathToSave = SaveFilePath;
        password = EncryptionPassword;
    }

    #region Getters and Setters
    public static string GetFilename()  //get savefile name
    {
        return Filename;
    }
    public static string GetPath()      //get savefile path
    {
        return PathToSave;
    }
    public static string GetPassword()  //get savefile password
    {
        return password;
    }
    /// <summary>
    /// Each setter also refreshes XenoPrefs so its next Save uses the new value.
    /// </summary>
    public static void SetFilename(string newFilename) // Set the file name and refresh its Scripts
    {
        Filename = newFilename;
        XenoPrefs.UpdateSaveSettings();
    }
    public static void SetPath(string newPath) // Set the save path and refresh its Scripts
    {
        PathToSave = newPath;
        XenoPrefs.UpdateSaveSettings();
    }
    public static void SetPassword(string newPassword) // Set the decryption password and refresh its Scripts
    {
        password = newPassword;
        XenoPrefs.UpdateSaveSettings();
    }
    #endregion

    /// <summary>
    /// Also runs on the duplicate destroyed in Awake, so saving can happen then too when the flag
    /// is set.
    /// </summary>
    private void OnDestroy() //check if we are closing the game
    {
        if (saveAutomaticlyOnExit)  //if we are closing and we intend to save automaticly, is time to do it
            XenoPrefs.Save();
    }
}
