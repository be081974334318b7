using System;
using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// Result of an asynchronous call: the result, or null and the error.
    /// </summary>
    public delegate void OnResultHandler<T>(T result, Error error);

    /// <summary>
    /// End of a call that has no result: a null error means success.
    /// </summary>
    public delegate void OnErrorHandler(Error error);

    /// <summary>
    /// End of an HTTP request of HttpUtil: the parsed JSON body, or null and the exception.
    /// </summary>
    public delegate void HttpCallbackEventHandler(Dictionary<string, object> data, Exception exception);
}
