/*
 * Keeps the account data in one static object and writes it to, or reads it from, a JSON file in
 * the account folder under persistent data. Save serializes whatever DataUserAccount holds, and
 * Load replaces that object with the file's contents.
 */
using System;
using System.IO;
using UnityEngine;

public static class Saveload
{
    public static UserAccount DataUserAccount = new UserAccount();

    public static void Save(string filename)
    {
        string pathFolder = Application.persistentDataPath + "/account/";
        // Only the directory creation is guarded; an IOException there is logged and the write
        // below is still attempted.
        try
        {
            if (!Directory.Exists(pathFolder))
            {
                Directory.CreateDirectory(pathFolder);
            }
        }
        catch (IOException ioex)
        {
            Debug.Log(ioex.Message);
        }
        string json = JsonUtility.ToJson(DataUserAccount);
        File.WriteAllText(Application.persistentDataPath + "/account/" + filename, json);
        Debug.Log(Application.persistentDataPath + "/account/" + filename);
    }

    public static void Load(string filename)
    {
        // A missing file leaves DataUserAccount unchanged, while read or parse errors propagate to
        // the caller.
        if (File.Exists(Application.persistentDataPath + "/account/" + filename))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/account/" + filename);
            DataUserAccount = JsonUtility.FromJson<UserAccount>(json);
            Debug.Log(Application.persistentDataPath + "/account/" + filename);
        }
        else { Debug.Log("Not Found Data Save !"); }
    }
}

[Serializable]
public class UserAccount
{
    //data user account
    public string Username;
    public string Email;
    [NonSerialized] public string Password; // held for the session only, never written to the account file
    public string Picture;
    public int Version;

}
