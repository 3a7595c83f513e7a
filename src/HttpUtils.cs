using UnityEngine.Networking;
using UnityEngine;
using System.Collections;


public class HttpUtils
{
    /// <summary>
    /// Asks the current download host for a new base URL. The flag is set even when the request
    /// fails, so the lookup is marked finished either way; on failure, an error status included,
    /// the old URL is kept.
    /// </summary>
    public static IEnumerator getUfileUrl()
    {
        string url = Config.downLoadURL + "/getUFileUrl";
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();
            if (www.isError || www.responseCode != 200)
            {
                Debug.Log(www.error);
                Config.isGetUfileUrl = true;
            }
            else
            {
                Debug.Log("downurl===" + www.downloadHandler.text);
                Config.downLoadURL = www.downloadHandler.text;
                Config.isGetUfileUrl = true;
            }
        }
    }

    /// <summary>
    /// Probes url/ping.txt. Only a 200 reply makes url the download base. isSet decides whether
    /// that success also marks the lookup as finished. On failure nothing changes.
    /// </summary>
    public static IEnumerator selectUFileUrl(string url,bool isSet)
    {
        string pingurl = url + "/ping.txt";
        using (UnityWebRequest www = UnityWebRequest.Get(pingurl))
        {
            //如果当前地址不可用就重新获取
            yield return www.Send();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.responseCode == 200)
                {
                    Config.downLoadURL = url;
                    if (isSet)
                    {
                        Config.isGetUfileUrl = true;
                    }
                    Debug.Log(www.downloadHandler.text);
                    Debug.Log("==========================" + Config.downLoadURL);
                }
            }
        }
    }
}
