/*
 * Builds the library's IDocumentTranslate from dependencies the caller supplies: Create hands all
 * seven, unchanged and in order, to a new DocumentTranslate on every call.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.Routing;
    using DeepL.Rpc.Channel;
    using DeepL.Utilities;

    public static class DocumentTranslateFactory
    {
        public static IDocumentTranslate Create(IDateTimeSource dateTimeSource,
                                                Lazy<IMetadataProvider> metadataProvider,
                                                IChannelFactory channelFactory,
                                                IGrpcProxyInitializer grpcProxyInitializer,
                                                IGrpcLogger grpcLogger,
                                                IRouter router,
                                                DeepL.Utilities.Logging.ILogger logger)
        {
            // The Lazy itself is passed, not its Value, so this call does not create the metadata
            // provider.
            return new DocumentTranslate(dateTimeSource, metadataProvider, channelFactory, grpcProxyInitializer,
                                         grpcLogger, router, logger);
        }
    }
}
