namespace DeepL.Rpc.Channel
{
    using Grpc.Core;

    /// <summary>
    /// Creates the channel to a service.
    /// </summary>
    public interface IChannelFactory
    {
        ChannelBase Create(string url, IGrpcLogger grpcLogger);
    }
}
