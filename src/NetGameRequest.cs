/*
 * Holds one pending game or login request and the coroutines that finish it once its Net has
 * completed. On a network error each coroutine waits 3, 6, then 9 seconds and hands itself back to
 * Messager through AddGameNet or AddLoginNet; a fourth error clears LoadingManager.NoHide and
 * hides the loading view instead. On success the reply text is read, net is set to null, the
 * loading view is hidden, and the matching callback, if set, receives the reply.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class NetGameRequest
{
    public DelegateGameNetCallBack onCompleteGameDelegate;
    public DelegateLoginNetCallBack onCompleteLoginDelegate;
    public Net net;
    public RequestGameMsg msgGame;
    public Req msgLogin;
    public bool isShowLoading = true;
    /// <summary>
    /// Shared by both coroutines and never reset here, so one request object gets three retries in
    /// total.
    /// </summary>
    private int retryCount = 0;
    public IEnumerator EndGameNet()
    {
        if (net.isError)
        {
            if (retryCount < 3)
            {
                retryCount += 1;
                Debug.Log("retry " + retryCount);
                yield return new WaitForSeconds(retryCount * 3);
                Messager.Instance.AddGameNet(this);
            }
            else
            {
                LoadingManager.NoHide = false;
                LoadingManager.instance.HideLoading();
            }
            yield break;
        }
        string reply = NetworkFunc.GetDataFromNet(net);

        net = null;
        LoadingManager.instance.HideLoading();
        if (onCompleteGameDelegate != null)
        {
            // Game replies are split into a Header object and the raw JSON text of the body, and
            // this parsing happens only when a callback is set.
            JsonData replyJson = JsonMapper.ToObject(reply);
            Header header = JsonMapper.ToObject<Header>(replyJson["header"].ToJson());
            string body = replyJson["body"].ToJson();
            Debug.Log("EndGameNet:" + reply);
            onCompleteGameDelegate(header, body);
        }
    }
    public IEnumerator EndLoginNet()
    {
        if (net.isError)
        {
            if (retryCount < 3)
            {
                retryCount += 1;
                Debug.Log("retry " + retryCount);
                yield return new WaitForSeconds(retryCount * 3);
                Messager.Instance.AddLoginNet(this);
            }
            else
            {
                LoadingManager.NoHide = false;
                LoadingManager.instance.HideLoading();
            }
            yield break;
        }
        string reply = NetworkFunc.GetDataFromNet(net);
        net = null;
        LoadingManager.instance.HideLoading();
        if (onCompleteLoginDelegate != null)
        {
            onCompleteLoginDelegate(reply);

        }
    }
}
