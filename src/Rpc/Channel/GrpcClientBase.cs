/*
 * Shared base of the typed gRPC clients: the constructor runs the proxy initializer, has the
 * channel factory open a channel to the URL and passes that channel to createClient, whose result
 * becomes Client. Metadata and GetDeadline are computed anew on each read, and WithRetryForever
 * repeats a unary call for as long as it fails with Unavailable.
 */
namespace DeepL.Rpc.Channel
{
    using System;
    using System.Threading.Tasks;
    using DeepL.Utilities;
    using Grpc.Core;
    using ILogger = DeepL.Utilities.Logging.ILogger;

    /// <summary>
    /// Base of the gRPC clients: builds the client on its channel and gives each call its
    /// headers and deadline.
    /// </summary>
    public abstract class GrpcClientBase<TClient>
    {
        /// <summary>
        /// Deadlines are absolute: a reading of 10:00:00 from the injected clock gives 10:01:00, so
        /// a deadline read once before a retry loop stays the same on later attempts.
        /// </summary>
        private static readonly TimeSpan timeout = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan retryPause = TimeSpan.FromMilliseconds(500);
        private readonly IDateTimeSource dateTimeSource;
        private readonly Lazy<IMetadataProvider> metadataProvider;
        private readonly ILogger logger;

        protected GrpcClientBase(Func<ChannelBase, TClient> createClient,
                                 string url,
                                 IDateTimeSource dateTimeSource,
                                 Lazy<IMetadataProvider> metadataProvider,
                                 IChannelFactory channelFactory,
                                 IGrpcProxyInitializer grpcProxyInitializer,
                                 IGrpcLogger grpcLogger,
                                 ILogger logger)
        {
            this.dateTimeSource = dateTimeSource;
            this.metadataProvider = metadataProvider;
            this.logger = logger;
            grpcProxyInitializer.Initialize();
            Client = createClient(channelFactory.Create(url, grpcLogger));
        }

        protected TClient Client { get; }

        /// <summary>
        /// GetMetadata is called on every read, while the Lazy creates the provider only on the
        /// first read.
        /// </summary>
        protected Metadata Metadata => metadataProvider.Value.GetMetadata();

        protected DateTime GetDeadline()
        {
            return dateTimeSource.UtcNow + timeout;
        }

        /// <summary>
        /// Repeats the call while the service is unavailable; any other failure goes through.
        /// </summary>
        protected async Task<T> WithRetryForever<T>(Func<AsyncUnaryCall<T>> call)
        {
            while (true)
            {
                try
                {
                    // call is invoked afresh on each attempt, so two Unavailable failures followed
                    // by a success make three calls, with a 500 ms pause after each failure.
                    return await call().ResponseAsync.ConfigureAwait(false);
                }
                catch (RpcException e) when (e.StatusCode == StatusCode.Unavailable)
                {
                    logger.Warning($"Service unavailable, retrying: {e.Status.Detail}");
                }

                await Task.Delay(retryPause).ConfigureAwait(false);
            }
        }
    }
}
