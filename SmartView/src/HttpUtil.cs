/*
 * Runs a JSON HTTP request whose outcome is delivered through a callback, while the calling thread
 * blocks until the exchange finishes or times out. ExecuteJSONRequest builds the request, writes a
 * serialized body when one applies, and starts an asynchronous response. RespCallback opens the
 * response stream, and ReadCallBack reads it in 1024-byte chunks into a per-request RequestState
 * until the end of the stream, then parses the text as a JSON dictionary. The callback runs on
 * whichever thread completes the I/O, and each path that ends the request sets the state's Done
 * event to release the waiting caller. Failures reach the same callback as a null dictionary plus
 * the exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SmartView;
using Tizen;

/// <summary>
/// Carries one request through the asynchronous callbacks: the read buffer, the decoder and the
/// accumulated response text, and the event that releases the waiting caller.
/// </summary>
public class RequestState
{
    const int BufferSize = 1024;
    /// <summary>
    /// Holds the response body text as it accumulates, despite its name.
    /// </summary>
    public StringBuilder RequestData;
    public byte[] BufferRead;
    public WebRequest Request;
    public Stream ResponseStream;
    /// <summary>
    /// A stateful decoder keeps a multi-byte UTF-8 character that is split across two reads, so
    /// chunk boundaries do not corrupt text.
    /// </summary>
    public Decoder StreamDecode = Encoding.UTF8.GetDecoder();
    public UdpClient cl;
    public HttpCallbackEventHandler httpCallback;
    public ManualResetEvent Done = new ManualResetEvent(false);
    public RequestState(HttpCallbackEventHandler callback)
    {
        try
        {
            privTest.PrivilegeChecker();
            BufferRead = new byte[BufferSize];
            RequestData = new StringBuilder(String.Empty);
            Request = null;
            httpCallback = callback;
            ResponseStream = null;
        }
        catch (MethodAccessException e)
        {
            throw new Exception("Access Denied", e);
        }
    }
    private static PrivilegeUtil privTest = new PrivilegeUtil();
}
public class HttpUtil
{
    private const string LogTag = "smartviewsdk-api";
    public const int DEFAULT_TImeOUT = 30000; // 30 seconds
    private const int BUFFER_SIZE = 1024;
    public const string METHOD_GET = "GET";
    public const string METHOD_PUT = "PUT";
    public const string METHOD_POST = "POST";
    public const string METHOD_DELETE = "DELETE";
    private static PrivilegeUtil privTest = new PrivilegeUtil();
    /// <summary>
    /// Static and shared; each request waits on its own event in RequestState instead.
    /// </summary>
    public static ManualResetEvent allDone =
    new ManualResetEvent(false);

    public HttpUtil()
    {
        try
        {
            privTest.PrivilegeChecker();
        }
        catch (MethodAccessException e)
        {
            throw new Exception("Access Denied", e);
        }
    }
    /// <summary>
    /// All overloads funnel into the five-argument form, defaulting to no body and a 30000 ms
    /// timeout.
    /// </summary>
    public static void ExecuteJSONRequest(Uri uri, String method, HttpCallbackEventHandler httpCallback)
    {
        ExecuteJSONRequest(uri, method, (Dictionary<String, Object>)null, httpCallback);
    }

    public static void ExecuteJSONRequest(Uri uri, String method, int timeout, HttpCallbackEventHandler httpCallback)
    {
        ExecuteJSONRequest(uri, method, timeout, (Dictionary<String, Object>)null, httpCallback);
    }

    public static void ExecuteJSONRequest(Uri uri, String method, Dictionary<String, Object> dictionary, HttpCallbackEventHandler httpCallback)
    {
        ExecuteJSONRequest(uri, method, DEFAULT_TImeOUT, dictionary, httpCallback);
    }

    public static void ExecuteJSONRequest(Uri uri, String method, int timeout,
                                         Dictionary<String, Object> dictionary, HttpCallbackEventHandler httpCallback)
    {
        try {

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            httpWebRequest.ContentType = "application/json";
            // The method comes from the method argument; the serialized payload is written for
            // any method other than GET when a dictionary is given.
            httpWebRequest.Method = method;
            httpWebRequest.Proxy = null;
            // ContinueTimeout covers only the 100-Continue wait; Timeout and the wait below bound
            // the whole request. Zero or negative falls back to 30000 ms.
            int waitTimeout = timeout <= 0 ? DEFAULT_TImeOUT : timeout;
            httpWebRequest.ContinueTimeout = waitTimeout;
            httpWebRequest.Timeout = waitTimeout;
            // Serialized even when dictionary is null, but the bytes are only sent for a non-null
            // dictionary with a method other than GET.
            String payload = JsonConvert.SerializeObject(dictionary, Formatting.Indented);
            byte[] requestBody = Encoding.ASCII.GetBytes(payload);
            if (dictionary != null && !METHOD_GET.Equals(method, StringComparison.OrdinalIgnoreCase))
            {
                // The body is written synchronously before the response is requested; a failure
                // here is caught below and reported through the callback.
                httpWebRequest.ContentLength = requestBody.Length;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(requestBody, 0, requestBody.Length);
                }
            }

            RequestState state = new RequestState(httpCallback);
            state.Request = httpWebRequest;

            // Each request waits on its own event, so another request's Set cannot release it.
            IAsyncResult iar = httpWebRequest.BeginGetResponse(RespCallback, state);
            // Released by a Set in RespCallback or ReadCallBack; on timeout the request is
            // aborted, which reports the failure through the callback.
            if (!state.Done.WaitOne(waitTimeout))
            {
                httpWebRequest.Abort();
            }

            // Logs whatever body text has accumulated so far, which is partial if the wait timed
            // out.
            Log.Info(LogTag, state.RequestData.ToString());
        }
        catch(WebException wbe) {
            httpCallback(null, wbe);
            Log.Fatal(LogTag, "WebException raised!");
            Log.Fatal(LogTag, "\n" + wbe.Message);
            Log.Fatal(LogTag, "\n" + wbe.Status.ToString());
        }
        catch (Exception e)
        {
            httpCallback(null, e);
            Log.Fatal(LogTag, "Exception raised!");
            Log.Fatal(LogTag, "Source : " + e.Source);
            Log.Fatal(LogTag, "message : " + e.Message);
        }
    }

    /// <summary>
    /// Completes the response and starts the first chunk read; an HTTP error status surfaces from
    /// EndGetResponse as a WebException.
    /// </summary>
    private static void RespCallback(IAsyncResult ar)
    {
        RequestState rs = (RequestState)ar.AsyncState;
        try
        {
            WebRequest wr = rs.Request;
            WebResponse resp = wr.EndGetResponse(ar);
            Stream s = resp.GetResponseStream();
            rs.ResponseStream = s;
            // Reading continues in ReadCallBack; Done stays unset here so the caller keeps
            // waiting for the full body.
            IAsyncResult arResp = s.BeginRead(rs.BufferRead, 0, BUFFER_SIZE, ReadCallBack, rs);
        }
        catch (WebException e)
        {
            Log.Fatal(LogTag, "WebException raised! " + e.Message + " " + e.StackTrace);
            rs.httpCallback(null, e);
            rs.Done.Set();
        }
        catch (Exception e)
        {
            Log.Fatal(LogTag, "Exception raised! " + e.Message + " " + e.StackTrace);
            rs.httpCallback(null, e);
            rs.Done.Set();
        }

    }//end of RespCallback
    /// <summary>
    /// Each call appends one decoded chunk and starts the next read; a read of zero bytes marks the
    /// end. Example: a 2500-byte body arrives as 1024, 1024 and 452 bytes, and then 0.
    /// </summary>
    private static void ReadCallBack(IAsyncResult asyncResult)
    {
        RequestState rs = (RequestState)asyncResult.AsyncState;
        try
        {
            Stream responseStream = rs.ResponseStream;
            int read = responseStream.EndRead(asyncResult);
            if (read > 0)
            {
                // 1024 chars is enough, since UTF-8 never yields more characters than bytes.
                Char[] charBuffer = new Char[BUFFER_SIZE];
                int len = rs.StreamDecode.GetChars(rs.BufferRead, 0, read, charBuffer, 0);
                String str = new String(charBuffer, 0, len);
                rs.RequestData.Append(str);
                IAsyncResult arRead = responseStream.BeginRead(rs.BufferRead, 0, BUFFER_SIZE, ReadCallBack, rs);
            }
            else
            {
                // A non-empty body must be a JSON object; anything else throws in
                // DeserializeObject, and the throw is reported through the catch blocks below.
                if (rs.RequestData.Length > 0)
                {
                    String json = rs.RequestData.ToString();
                    Dictionary<string, Object> data = JsonConvert.DeserializeObject<Dictionary<string, Object>>(json);
                    rs.httpCallback(data, null);
                }
                else
                {
                    // An empty body is reported with both arguments null.
                    rs.httpCallback(null, null);
                }
                responseStream.Close();
                rs.Done.Set();


            }
        }
        catch (WebException e)
        {
            Log.Fatal(LogTag, "WebException raised! " + e.Message + " " + e.StackTrace);
            rs.httpCallback(null, e);
            rs.Done.Set();
        }
        catch (Exception e)
        {
            Log.Fatal(LogTag, "Exception raised! " + e.Message + " " + e.StackTrace);
            rs.httpCallback(null, e);
            rs.Done.Set();
        }

    }
}//end of class
