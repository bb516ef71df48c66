/*
 * Failure of a service call that keeps the caught exception as InnerException and the call's
 * outcome, reduced to an RpcExceptionStatusCode, in StatusCode.
 */
namespace DeepL.Models.DocumentTranslation
{
    using System;

    /// <summary>
    /// A failed call to the service.
    /// </summary>
    public class DocumentTranslationRpcException : Exception
    {
        public DocumentTranslationRpcException(RpcExceptionStatusCode statusCode, string message, Exception inner)
            : base(message, inner)
        {
            StatusCode = statusCode;
        }

        public RpcExceptionStatusCode StatusCode { get; }
    }
}
