/*
 * Posts JSON as a form field named data and hands the response text to a callback, or null on
 * error. Each request's protocol tag joins a shared queue before the request waits. Once its
 * download completes, the coroutine waits until its tag is first in the queue, so callbacks fire
 * in send order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WWWPostSender
{
    LinkedList<eGameProtocol> m_sendQueue = new LinkedList<eGameProtocol>();


    public System.Collections.IEnumerator Send(eGameProtocol eType, string url, string json, OnRequestCompleted request)
    {
        Debug.Log(url);
        Debug.Log(eType + ") Send - " + json);
        WWWForm form = new WWWForm();
        form.AddField("data", json);
        WWW www = new WWW(url, form);
        m_sendQueue.AddLast(eType);
        yield return www;
        // A request that finishes early yields each frame until the requests queued before it have
        // been removed.
        while (m_sendQueue.First.Value != eType)
            yield return 0;
        if (m_sendQueue.First.Value != eType)
            Debug.LogError("  m_sendQueue.Enqueue() != eType ");
        m_sendQueue.RemoveFirst();

        if (false == www.isDone || string.IsNullOrEmpty(www.error) == false)
        {
            Debug.LogError(eType + ") Send Error " + www.error);
            if (request != null)
                request(eType, null);
        }
        else
        {
            Debug.Log(eType + ") Respone " + www.text);
            if (request != null)
                request(eType, www.text);
        }
        www.Dispose();
    }

    public delegate void OnRequestCompleted(eGameProtocol eType, string pk);
}
