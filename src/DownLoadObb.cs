using UnityEngine;
using System.Collections;

public class DownLoadObb : MonoBehaviour
{
    public string sceneName = "Menu";

    private string expPath;
    private string logtxt;
    private bool alreadyLogged = false;
    private bool downloadStarted = false;
    private string uri;
    private WWW www;

    void Start()
    {
        if (!GooglePlayDownloader.RunningOnAndroid()) return;

        expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            return;
        }
        GooglePlayDownloader.GetMainOBBPath(expPath);
        StartCoroutine(loadLevel());
    }

    public void DownLoad()
    {
        GooglePlayDownloader.FetchOBB();
    }

    private IEnumerator loadLevel()
    {
        string mainPath;
        do
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        }
        while (mainPath == null);

        // Setting the flag first makes a second run of the coroutine skip the load.
        if (!downloadStarted)
        {
            downloadStarted = true;
            uri = "file://" + mainPath;
            // Version 0 is the cache version checked by LoadFromCacheOrDownload.
            www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;
            if (www.error == null)
            {
                Application.LoadLevel(sceneName);
            }
        }
    }
}
