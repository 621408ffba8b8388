// A plain stand-in for Easy Save (ES3), a store asset that can't be had here: only what the game
// calls, on Easy Save's default save file in Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class ES3
{
    public static void DeleteFile()
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveFile.es3");
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
