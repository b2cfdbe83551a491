/*
 * Serializable wrapper around one typed value plus an exception text. ResponseStatus starts as
 * true.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    [Serializable]
    public class ResponseGeneric<T>
    {
        public string ResponseException { get; set; }
        public T Response { get; set; }
        public bool ResponseStatus { get; set; } = true;
    }
}
