/*
 * Posts a binary body to a URL as a Unity coroutine and records the outcome in fields inherited
 * from Net. Callers run DoPost as a coroutine and poll isDone, then read error on failure or data
 * and headers on success.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Http : Net
{
    private DateTime startTime;
    private DateTime endTime;
    private WWW req;
    public Http()
    {

    }

    public IEnumerator DoPost(string url, byte[] postData)
    {
        isDone = false;
        startTime = DateTime.Now;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/octet-stream");
        headers.Add("Accept", "*/*");
        if (cookie != null)
        {
            headers.Add("Cookie", cookie);
        }
        req = new WWW(url, postData, headers);
        yield return req;
        endTime = DateTime.Now;
        TimeSpan elapsed = (endTime - startTime);
        // On failure, data and headers keep whatever they held before.
        if (!string.IsNullOrEmpty(req.error))
        {
            isError = true;
            error = req.error;
            isDone = true;
        }
        else
        {
            data = req.bytes;
            // The this. qualifier is needed because the local headers dictionary shadows the
            // inherited field.
            this.headers = req.responseHeaders;
        }
        req.Dispose();
        isDone = true;
    }
}
