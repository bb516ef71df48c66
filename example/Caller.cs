namespace Example
{
    using System;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.Routing;
    using DeepL.Rpc.Channel;
    using DeepL.Rpc.DocumentTranslation;
    using DeepL.Utilities;
    using Grpc.Core;
    using Microsoft.Extensions.Logging.Abstractions;

    /// <summary>
    /// The caller's side of the library: system clock, authorization header, direct connection,
    /// warnings on the console, a silent gRPC log and the server's URL as the route.
    /// </summary>
    public class Caller : NullLoggerFactory, IGrpcLogger, IDateTimeSource, IMetadataProvider,
                          IGrpcProxyInitializer, IRouter, DeepL.Utilities.Logging.ILogger
    {
        private readonly string authKey;

        public Caller(string url, string authKey)
        {
            Routes = new Routes { DocTransUrl = url };
            this.authKey = authKey;
        }

        public DateTime UtcNow => DateTime.UtcNow;

        public Routes Routes { get; }

        public Metadata GetMetadata()
        {
            return new Metadata { { "authorization", authKey } };
        }

        public void Initialize()
        {
        }

        public void Warning(string message)
        {
            Console.WriteLine($"Warning: {message}");
        }

        public IDocumentTranslate Connect()
        {
            return DocumentTranslateFactory.Create(this, new Lazy<IMetadataProvider>(this), new ChannelFactory(), this, this, this, this);
        }
    }
}
