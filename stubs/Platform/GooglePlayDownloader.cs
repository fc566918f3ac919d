// Stand-in for the Google Play expansion-file (OBB) downloader plugin. It runs "on Android" only
// when the OBB_FOLDER setting names an expansion folder; the main OBB path is the main.*.obb file
// found there, null until it exists. Nothing is downloaded.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
    static string Folder => Environment.GetEnvironmentVariable("OBB_FOLDER");

    public static bool RunningOnAndroid() => !string.IsNullOrEmpty(Folder);

    public static string GetExpansionFilePath() => Directory.Exists(Folder) ? Folder : null;

    public static string GetMainOBBPath(string expansionFilePath) =>
        expansionFilePath == null ? null : Directory.GetFiles(expansionFilePath, "main.*.obb").FirstOrDefault();

    public static void FetchOBB() => Engine.Log("GooglePlayDownloader FetchOBB");
}
