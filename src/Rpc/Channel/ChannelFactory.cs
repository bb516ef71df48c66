namespace DeepL.Rpc.Channel
{
    using Grpc.Core;
    using Grpc.Net.Client;

    /// <summary>
    /// Creates a gRPC channel to the URL that logs through the gRPC logger.
    /// </summary>
    public class ChannelFactory : IChannelFactory
    {
        public ChannelBase Create(string url, IGrpcLogger grpcLogger)
        {
            return GrpcChannel.ForAddress(url, new GrpcChannelOptions { LoggerFactory = grpcLogger });
        }
    }
}
