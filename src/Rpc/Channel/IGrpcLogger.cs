namespace DeepL.Rpc.Channel
{
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// The gRPC channel's log sink, handed in by the caller.
    /// </summary>
    public interface IGrpcLogger : ILoggerFactory
    {
    }
}
