using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System;
using System.Globalization;

/// <summary>
/// Static store of named ints, floats and strings; each kind is kept as two parallel lists (names
/// and values) whose indexes must stay in step.
/// </summary>
public static class XenoPrefs
{
    #region GetSaves
    /// <summary>
    /// These getters return the live lists, not copies, so a caller that edits them changes what
    /// Save writes.
    /// </summary>
    public static List<int> GetInts() { Load(); return int_Values; }
    public static List<string> GetIntNames() { Load(); return int_Names; }
    public static List<float> GetFloats() { Load(); return float_Values; }
    public static List<string> GetFloatNames() { Load(); return float_Names; }
    public static List<string> GetStrings() { Load(); return string_Values; }
    public static List<string> GetStringNames() { Load(); return string_Names; }

    public static string GetSaveName() { Load(); return Filename; }
    public static string GetSavePath() { Load(); return PathToSave; }
    public static string GetPassword() { Load(); return password; }
    #endregion
    #region Settings
    private static string Filename = "SaveFile.xs"; // The name of the savefile
    private static string PathToSave = @".\Saves"; // The path of the savefile 
    private static string password = "123456";  // The game passord for the saveFile
    /// <summary>
    /// Used as the CBC initialisation vector; it must be 16 bytes, the cipher's block size, and
    /// equal in Crypt and Decrypt.
    /// </summary>
    private const string initVector = "dz4oac9h5b5kg8jo";
    /// <summary>
    /// Key length in bits; 256 / 8 gives the 32 key bytes taken from the password.
    /// </summary>
    private const int keysize = 256;
    #endregion
    #region Data Containers
    /// <summary>
    /// Guards Load so the file is read only once; ReLoad is the only way to read it again.
    /// </summary>
    private static bool prepared = false;
    /// <summary>
    /// Set while Load decrypts the file and left set when that throws, so Save keeps a file it
    /// could not read rather than writing the empty lists over it.
    /// </summary>
    private static bool unreadable = false;

    private static List<int> int_Values = new List<int>();
    private static List<string> int_Names = new List<string>();
    private static List<float> float_Values = new List<float>();
    private static List<string> float_Names = new List<string>();
    private static List<string> string_Values = new List<string>();
    private static List<string> string_Names = new List<string>();
    #endregion

    /// <summary>
    /// Fresh lists are made before clearing the flag, otherwise Load would append the file's rows
    /// onto the entries already held.
    /// </summary>
    public static void ReLoad()    //refresh the data container with new data by first clearing it then loading from file 
    {
        int_Values = new List<int>();
        int_Names = new List<string>();
        float_Values = new List<float>();
        float_Names = new List<string>();
        string_Values = new List<string>();
        string_Names = new List<string>();
        prepared = false;
        unreadable = false;
        Load();
    }

    /// <summary>
    /// Changes only where the next Save writes and which password the cipher uses; data already
    /// loaded is kept.
    /// </summary>
    public static void UpdateSaveSettings() { // Load the paths(Filename, PathToSave, password) after changes
        Filename = XenoSaver.GetFilename();
        PathToSave = XenoSaver.GetPath();
        password = XenoSaver.GetPassword();
    }

    public static void Load() //load the data from file, decrypt it and insert it into the data containers
    {
        if (prepared) { return; } //do not reload them
        prepared = true;    //data has been loaded 
        // Settings are read before the file check so that Save later writes to the same place even
        // when no file exists yet.
        PathToSave = XenoSaver.GetPath();
        Filename = XenoSaver.GetFilename();         //Load the paths(Filename, PathToSave, password)
        password = XenoSaver.GetPassword(); 
        if (!File.Exists(PathToSave + "/" + Filename))      
            return;         //if the savefile is not found, get out
        string[] temp = File.ReadAllLines(PathToSave + "/" + Filename);   //the data dump from the savefile
        
        // Every line is one Base64 cipher text; a wrong password or a damaged line throws here and
        // stops the load, with unreadable still set.
        unreadable = true;
        for (int i = 0; i < temp.Length; i++) //decrypt all the entries
            temp[i] = Decrypt(temp[i]);
        unreadable = false;

        string act = string.Empty;      //variable type currently loaded

        // The file is a sequence of "INT", "FLOAT", "STRING" section markers, each followed by
        // name/value line pairs, as written by Save.
        for (int i = 0; i < temp.Length; i++)   //loop trough the data
        {
            if (temp[i] == "INT")           //load int container
                act = "int";
            else if (temp[i] == "FLOAT")    //load float container
                act = "float";
            else if (temp[i] == "STRING")   //load string container
                act = "string";
            else                            //load row into its container
            {
                string st_name = temp[i];       //name of var
                // Assumes every name line is followed by its value line; an odd trailing line
                // would index past the end.
                string st = temp[i + 1];        //value of var
                if (act == "int")               //fill int data container
                {
                    int_Names.Add(st_name);
                    // Names read here are appended without a duplicate check, so a repeated name
                    // in the file yields two entries and lookups take the first.
                    int_Values.Add(MakeInt(st));
                }
                if (act == "float")             //fill float data container
                {
                    float_Names.Add(st_name);
                    float_Values.Add(MakeFloat(st));
                }
                if (act == "string")            //fill string data container
                {
                    string_Names.Add(st_name);
                    string_Values.Add(st);
                }
                // Skips the value line just consumed, so the loop moves two lines per entry.
                i++;                            //jumpt to next row
            }
        }
        // Makes sure a saver object exists, since its OnDestroy is what triggers saving on exit.
        if (GameObject.Find("★XenoSaver") == null)  //load new saver, if old one has been destroyed by traveling to a new scene
        {
            GameObject sLoader = new GameObject();          
            sLoader.AddComponent<XenoSaver>();
            sLoader.name = "★XenoSaver";    //do not change the name unless you change the condition in Load() as well
        }
    }

    #region Set Values
    /// <summary>
    /// Overwrites the first entry with this name, or appends a new one; names are unique only
    /// within the int lists.
    /// </summary>
    public static void SetInt(string name, int val)         //set an integer value in data container
    {
        Load(); //Check if data has been loaded, just in case
        for (int i = 0; i < int_Names.Count; i++)
        {
            if (int_Names[i] == name)
            {
                int_Values[i] = val;
                return;
            }
        }

        int_Values.Add(val);
        int_Names.Add(name);
    }

    public static void SetFloat(string name, float val)     //set an float value in data container
    {
        Load(); //Check if data has been loaded, just in case
        for (int i = 0; i < float_Names.Count; i++)
        {
            if (float_Names[i] == name)
            {
                float_Values[i] = val;
                return;
            }
        }

        float_Values.Add(val);
        float_Names.Add(name);
    }

    public static void SetString(string name, string val)   //set an string value in data container
    {
        Load(); //Check if data has been loaded, just in case
        for (int i = 0; i < string_Names.Count; i++)
        {
            if (string_Names[i] == name)
            {
                string_Values[i] = val;
                return;
            }
        }

        string_Values.Add(val);
        string_Names.Add(name);
    }
    #endregion
    #region Get Values
    /// <summary>
    /// Returns the first match; defaultValue is returned when the name is absent, including after a
    /// failed or missing file.
    /// </summary>
    public static int GetInt(string key, int defaultValue)      //get an int value from data container
    {
        Load(); //Check if data has been loaded, just in case
        for (int i = 0; i < int_Names.Count; i++)
        {
            if (int_Names[i] == key)
            {
                return int_Values[i];

            }
        }
        return defaultValue; //return the default valzue in case none found is Data container is found
    }

    public static float GetFloat(string key, float defaultValue)    //get an float value from data container
    {
        Load(); //Check if data has been loaded, just in case
        for (int i = 0; i < float_Names.Count; i++)
        {
            if (float_Names[i] == key)
            {
                return float_Values[i];
            }
        }
        return defaultValue; //return the default valzue in case none found is Data container is found
    }

    public static string GetString(string key, string defaultValue)     //get an string value from data container
    {
        Load(); //Check if data has been loaded, just in case
        for (int i = 0; i < string_Names.Count; i++)
        {
            if (string_Names[i] == key)
            {
                return string_Values[i];
            }
        }
        return defaultValue; //return the default valzue in case none found is Data container is found
    }

    #endregion

    /// <summary>
    /// A fixed culture keeps "1.5" readable regardless of the player's locale, matching the en-US
    /// format used by Save.
    /// </summary>
    private static float MakeFloat(string v)    //convert a value to an float using the en-US format
    {
        return System.Convert.ToSingle(v.Trim(), new CultureInfo("en-US")); ;
    }
    private static int MakeInt(string v)        //convert a value to an integer using the en-US format
    {
        return System.Convert.ToInt32(v.Trim(), new CultureInfo("en-US"));
    }

    /// <summary>
    /// Does nothing if Load never ran or could not read the file, so an untouched store or a failed
    /// load never overwrites the file with an empty one.
    /// </summary>
    public static void Save()       //save all the data to a file which is encrypted with pas password
    {
        if (!prepared || unreadable) //Check if data has been loaded, if not cut the operation
            return;

        // Each name and value is encrypted on its own line, so the line order matches what Load
        // expects: marker, then name/value pairs.
        string text = Crypt("INT") + "\n";      //"heads up" for int container
        string value=null, name=null;           //buffer strings

        for (int i = 0; i < int_Values.Count; i++)          //parse the int container
        {
            value = Crypt(int_Values[i].ToString());        //encrypt value
            name = Crypt(int_Names[i]);                     //encrypt name
            text += name + "\n" + value + "\n";             //make a line with name\nvalue\n
        }

        text += Crypt("FLOAT") + "\n";          //"heads up" for float container
        for (int i = 0; i < float_Values.Count; i++)        //parse the ont container
        {
            // Written with the same culture MakeFloat reads, so the decimal separator survives a
            // round trip.
            value = Crypt(float_Values[i].ToString(new CultureInfo("en-US")));      //encrypt value
            name = Crypt(float_Names[i]);                   //encrypt name
            text += name + "\n" + value + "\n";             //make a line with name\nvalue\n
        }

        text += Crypt("STRING") + "\n";         //"heads up" for string container
        for (int i = 0; i < string_Values.Count; i++)       //parse the string container
        {
            value = Crypt(string_Values[i]);                //encrypt value
            name = Crypt(string_Names[i]);                  //encrypt name
            text += name + "\n" + value + "\n";             //make a line with name\nvalue\n
        }

        // Creating the directory first keeps WriteAllText from throwing when the folder is absent
        // on first save.
        if (!Directory.Exists(PathToSave))
            Directory.CreateDirectory(PathToSave);              //if directory path does not exist, create one, else just
        File.WriteAllText(PathToSave + "/" + Filename, text);     //write the data to the file
    }
    #region Remove Item
    /// <summary>
    /// Removes the name from all three kinds, and every duplicate of it; i-- revisits the index
    /// that the removal shifted down.
    /// </summary>
    public static void Delete(string name) //remove an item from data container based on name 
    {
        Load();     //make sure data has been loaded, otherway fill it make fill it null and then delete the element (this isn't the desired behaviour)
        for (int i = 0; i < int_Values.Count; i++)
        {
            if (int_Names[i] == name)
            {
                int_Values.RemoveAt(i);
                int_Names.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < float_Values.Count; i++)
        {
            if (float_Names[i] == name)
            {
                float_Values.RemoveAt(i);
                float_Names.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < string_Values.Count; i++)
        {
            if (string_Names[i] == name)
            {
                string_Values.RemoveAt(i);
                string_Names.RemoveAt(i);
                i--;
            }
        }

    }

    /// <summary>
    /// Clears memory only; the file is emptied on the next Save.
    /// </summary>
    public static void Delete() //make the data containers empty.
    {
        Load();     //make sure data has been loaded, otherwise it would be loaded later over the emptied containers
        int_Values = new List<int>();
        int_Names = new List<string>();
        float_Values = new List<float>();
        float_Names = new List<string>();
        string_Values = new List<string>();
        string_Names = new List<string>();
    }
    #endregion
    #region Has Entry

    public static bool HasEntry(string name)    //checks if an entry is loaded in the data container
    {
        Load();     //make sure data has been loaded
        for (int i = 0; i < int_Names.Count; i++)
        {
            if (int_Names[i] == name)
            {
                return true;
            }
        }
        for (int i = 0; i < float_Names.Count; i++)
        {
            if (float_Names[i] == name)
            {
                return true;
            }
        }
        for (int i = 0; i < string_Names.Count; i++)
        {
            if (string_Names[i] == name)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HasEntry()   //check if any entry is loaded in the data container
    {
        Load();     //make sure data has been loaded
        if (int_Names.Count > 0 || float_Names.Count > 0 || string_Names.Count > 0)
            return true;
        return false;
    }
    #endregion

    /// <summary>
    /// Derives the key from the password on every call; with a fixed IV the same text and password
    /// always give the same cipher text.
    /// </summary>
    private static string Crypt(string message)
    {
        byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
        byte[] roundBytes = Encoding.UTF8.GetBytes(message);
        PasswordDeriveBytes psdb = new PasswordDeriveBytes(password, null);
        byte[] keyBytes = psdb.GetBytes(keysize / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
        var memoryStream = new MemoryStream();
        var cryptStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
        cryptStream.Write(roundBytes, 0, roundBytes.Length);
        cryptStream.FlushFinalBlock();
        byte[] cipherTextBytes = memoryStream.ToArray();
        memoryStream.Close();
        cryptStream.Close();
        return Convert.ToBase64String(cipherTextBytes);
    }

    /// <summary>
    /// The IV is read as ASCII here and UTF-8 in Crypt; both give the same bytes only while
    /// initVector stays plain ASCII.
    /// </summary>
    private static string Decrypt(string cipher)
    {
        byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
        byte[] roundBytes = Convert.FromBase64String(cipher);
        PasswordDeriveBytes psdb = new PasswordDeriveBytes(password, null);
        byte[] keyBytes = psdb.GetBytes(keysize / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
        var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
        var memoryStream = new MemoryStream(roundBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        // Plain text is never longer than the cipher text, so this buffer is large enough; only
        // ByteCount bytes are decoded.
        byte[] tempToOrigin = new byte[roundBytes.Length];
        int ByteCount = 0, read;
        while ((read = cryptoStream.Read(tempToOrigin, ByteCount, tempToOrigin.Length - ByteCount)) > 0) ByteCount += read;
        memoryStream.Close();
        cryptoStream.Close();
        return Encoding.UTF8.GetString(tempToOrigin, 0, ByteCount);
    }
}
