/*
 * Checks the running build's version against a remote service at startup and shows an update panel
 * when they differ. Start calls TakeQuery, which builds a WWW request from the query address plus
 * the game name and hands it to the Query coroutine. The coroutine waits for the response, parses
 * its JSON text into Detail and picks a panel. OpenUrl and Exit act as the panels' button
 * handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class GetVersion : MonoBehaviour
{
    private const string URL = "http://www.version-service.example/api/ChekVersion?GameName=";
    private const string GameName = "KhaleRunner";

    private const string DownloadLink = "https://cafebazaar.ir/app/com.examplestudio.grandamrunner/?l=fa";

    public GameObject GameForceUpdatePanel;
    public GameObject GameUpdatePanel;

    private string result;

    void Start()
    {
        TakeQuery();
    }

    public void TakeQuery()
    {
        WWW www = new WWW(URL + GameName);
        StartCoroutine(Query(www));
    }
    IEnumerator Query(WWW request)
    {
        yield return request;
        if (request.error == null)
        {
            JsonReader reader = new JsonReader();
            Detail detail = reader.Read<Detail>(request.text);

            // Versions are compared as exact strings: a mismatch with forceUpdate true opens the
            // forced panel, a mismatch with it false opens the optional one, and equal versions
            // open neither.
            if (Application.version != detail.version && detail.forceUpdate)
            {
                GameForceUpdatePanel.SetActive(true);
            }
            else if(Application.version != detail.version && detail.forceUpdate == false)
            {
                GameUpdatePanel.SetActive(true);
            }
        }
        else
        {
            Debug.LogError("EROR!");
        }
    }

    public void OpenUrl()
    {
        Application.OpenURL(DownloadLink);
    }

    /// <summary>
    /// Force true quits the application; otherwise only the optional panel is hidden and play goes
    /// on.
    /// </summary>
    public void Exit(bool force)
    {
        if (force)
        {
            print("EXIT!!!!!");
            Application.Quit();
        }
        else
        {
            GameUpdatePanel.SetActive(false);
        }
    }

    public class Detail
    {
        public string version;
        public bool forceUpdate;
    }
}
