/*
 * Works out where downloaded update files and packaged streaming assets live on each platform,
 * creates the directories a file path needs, and reads text files from either place. Streaming
 * assets are read through a jar URL on Android, straight from disk on iOS, and through a file URL
 * elsewhere.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class PlatformUtils
{
    /// <summary>
    /// On Android, dataPath is the APK itself, so packaged assets are addressed inside the archive
    /// through the jar scheme.
    /// </summary>
    public static readonly string StreamingAssetsPathURL = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/";

    /// <summary>
    /// Creates each directory on the path except the last segment, which is taken to be the file
    /// name; nothing is created if that file already exists.
    /// </summary>
    public static void CreateDir(string filefullpath)
    {
        filefullpath = filefullpath.Replace("\\", "/");
        if (!File.Exists(filefullpath))
        {
            // "/x/y/f" gives "/x/y", split into ["", "x", "y"], so "/x" and then "/x/y" are
            // created if missing. With only one segment, as in "dir/f", nothing is created.
            string tempPath = filefullpath.Substring(0, filefullpath.LastIndexOf('/'));
            string[] vStrArray = tempPath.Split('/');
            if (vStrArray.Length > 1)
            {
                string resultPath = vStrArray[0];
                for (int i = 1; i < vStrArray.Length; i++)
                {
                    resultPath = resultPath + "/" + vStrArray[i];
                    if (!Directory.Exists(resultPath)) Directory.CreateDirectory(resultPath);
                }
            }
        }
    }

    public static string GetUpdatePath()
    {
        string startSaveDir;
        // On Android and iOS, files go under persistentDataPath; on every other platform they go
        // under dataPath.
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            startSaveDir = UnityEngine.Application.persistentDataPath;
        }
        else
        {
            startSaveDir = UnityEngine.Application.dataPath;
        }
        
        return startSaveDir + "/UpdateAssets/";  
    }

    public static string GetFileDataFromUpdatePath(string filePath)
    {
        // filePath is relative and is appended to the update folder, which already ends in a
        // slash.
        TextReader tr = new StreamReader(GetUpdatePath() + filePath);
        string fileData = tr.ReadToEnd();
        tr.Close();
        tr.Dispose();
        return fileData;
    }

    public static string GetFileDataFromStreamingAssetPath(string filePath)
    {
        Util.CustomLog("GetFileDataFromStreamingAssetPath: " + filePath);
        string url = StreamingAssetsPathURL + filePath;
        string fileData = null;
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            UnityEngine.WWW www = new UnityEngine.WWW(url);
            // Polls until the request finishes, so the caller's thread waits for the whole read.
            while(!www.isDone)
            {

            }
            fileData = www.text;
            www.Dispose();
            www = null;
        }
        else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            // On iOS, streaming assets are plain files in the app bundle, so they are read from
            // disk directly.
            FileInfo t = new FileInfo(UnityEngine.Application.streamingAssetsPath + "/" + filePath);
            StreamReader r = t.OpenText();
            fileData = r.ReadToEnd();
            r.Close();
        }
        else
        {
            UnityEngine.WWW www = new UnityEngine.WWW("file://" + UnityEngine.Application.streamingAssetsPath + "/" + filePath);
            while(!www.isDone)
            {
            }
            fileData = www.text;
            www.Dispose();
            www = null;
        }
        return fileData;
    }
}
