namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// The gRPC status codes that callers are told apart; all others are Unknown.
    /// </summary>
    public enum RpcExceptionStatusCode
    {
        Unknown,
        Cancelled,
        OutOfRange,
        PermissionDenied,
        ResourceExhausted,
    }
}
