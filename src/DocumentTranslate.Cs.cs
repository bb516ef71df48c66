/*
 * Implements the document translation client over gRPC. It turns model objects into protobuf
 * requests through the mapper fields, sends them with the shared metadata and a deadline, and maps
 * responses back to models. The base64 key returned by UploadAsync is what StartTranslation,
 * GetStatusAsync, DownloadFileAsync and CancelAsync take back, each rebuilding the binary id and
 * key from it. Most methods convert RpcException into DocumentTranslationRpcException, so callers
 * see a model status kind instead of a gRPC code.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.Routing;
    using DeepL.PB.DocumentTranslation.V2;
    using DeepL.Rpc.Channel;
    using DeepL.Utilities;
    using Google.Protobuf;
    using Grpc.Core;
    using DtModels = DeepL.Models.DocumentTranslation;

    /// <inheritdoc />
    internal sealed class DocumentTranslate
        : GrpcClientBase<DocumentTranslationService.DocumentTranslationServiceClient>, IDocumentTranslate
    {
        /// <summary>
        /// Upload chunk size of 64 KiB, so a 150,000-byte file goes out as data chunks of 65,536,
        /// 65,536 and 18,928 bytes.
        /// </summary>
        private static readonly int bufferSize = 65536;
        /// <summary>
        /// Each mapper converts one model field to or from its wire form; they are created once per
        /// instance and reused by every call.
        /// </summary>
        private readonly DocumentStatusMapper documentStatusMapper = new DocumentStatusMapper();
        private readonly DocumentTypeMapper documentTypeMapper = new DocumentTypeMapper();
        private readonly FormalityMapper formalityMapper = new FormalityMapper();
        private readonly LanguageMapper languageMapper = new LanguageMapper();
        private readonly QuotasMapper quotasMapper = new QuotasMapper();


        /// <summary>
        /// The base class receives a factory for the generated client and the document translation
        /// URL from the router; Client, Metadata and GetDeadline used below come from that base.
        /// </summary>
        public DocumentTranslate(IDateTimeSource dateTimeSource,
                                    Lazy<IMetadataProvider> metadataProvider,
                                    IChannelFactory channelFactory,
                                    IGrpcProxyInitializer grpcProxyInitializer,
                                    IGrpcLogger grpcLogger,
                                    IRouter router,
                                    DeepL.Utilities.Logging.ILogger logger)
            : base(c => new DocumentTranslationService.DocumentTranslationServiceClient(c), router.Routes.DocTransUrl, dateTimeSource, metadataProvider,
                  channelFactory, grpcProxyInitializer, grpcLogger, logger)
        {
        }

        #region Implementation of IDocumentTranslate

        /// <inheritdoc />
        public async Task<DtModels.Quotas> GetQuotas(CancellationToken cancel = default)
        {
            // GetQuotas has no RpcException handler, so gRPC failures reach the caller
            // unconverted.
            var request = new PB.DocumentTranslation.Common.GetQuotaInfoRequest();
            var response = await Client.GetQuotaInfoAsync(request, Metadata,
                deadline: GetDeadline(), cancellationToken: cancel);

            return quotasMapper.Map(response);
        }

        /// <inheritdoc />
        public async Task DownloadFileAsync(DtModels.DocumentKey documentKey, Stream destination,
                                                CancellationToken cancel = default)
        {
            // The base64 key is decoded before the call opens, so a malformed key throws
            // FormatException without contacting the server.
            var ids = CreateIds(documentKey);
            using (var call = Client.ReceiveTranslatedDocument(ids, Metadata, deadline: GetDeadline(),
                                                               cancellationToken: cancel))
            {
                try
                {
                    var response = call.ResponseStream;
                    // Reads the server stream until it ends. Only DataChunk entries carry file
                    // bytes, and every other chunk case is skipped. Each chunk is flushed right
                    // after it is written, so the destination holds every byte received so far
                    // even if a later chunk fails.
                    while (await response.MoveNext(cancel))
                    {
                        var current = response.Current;
                        if (current.ChunkCase == ReceiveTranslatedDocumentResponseChunk.ChunkOneofCase.DataChunk)
                        {
                            current.DataChunk.WriteTo(destination);
                            await destination.FlushAsync(cancel);
                        }
                    }
                }
                catch (RpcException e)
                {
                    // Converted so callers see the same exception type here as from the other
                    // document calls.
                    throw ToDocumentTranslationRpcException(e);
                }
            }
        }

        /// <summary>
        /// Rebuilds the binary id and key from their base64 form, reversing the encoding applied to
        /// the key that UploadAsync returns.
        /// </summary>
        private DocumentIdAndKey CreateIds(DtModels.DocumentKey documentKey)
        {
            return new DocumentIdAndKey
            {
                Id = DecodeBase64(documentKey.Id),
                Key = DecodeBase64(documentKey.Key),
            };
        }

        /// <inheritdoc />
        public async Task<DtModels.DocumentStatus> GetStatusAsync(DtModels.DocumentKey documentKey,
                                                                     CancellationToken cancel = default)
        {
            try
            {
                var ids = CreateIds(documentKey);
                // The status request is the only call here passed through WithRetryForever; a
                // mapping failure after it is not an RpcException and propagates unchanged.
                var status =
                    await WithRetryForever(() => Client.GetTranslationStatusAsync(ids, Metadata, deadline: GetDeadline(),
                                                                            cancellationToken: cancel))
                                .ConfigureAwait(false);

                return documentStatusMapper.Map(status);
            }
            catch (RpcException e)
            {
                throw ToDocumentTranslationRpcException(e);
            }
        }

        /// <inheritdoc />
        public async Task<DtModels.DocumentKey> UploadAsync(Stream source,
                                                               DtModels.Document document,
                                                               DocumentTranslateExplicitPdfConsent explicitPdfConsent,
                                                               CancellationToken cancel = default)
        {
            try
            {
                // The file type is resolved from the file name's extension before the call is
                // opened, so an unsupported extension throws DocumentTranslationException without
                // contacting the server.
                var documentType = documentTypeMapper.Map(new FileInfo(document.FileName));
                using (var call = Client.AddDocument(Metadata, deadline: GetDeadline(), cancellationToken: cancel))
                {

                    try
                    {
                        var stream = call.RequestStream;

                        // The header is written before any data chunk and carries the total size,
                        // taken from source.Length, so the stream must support Length. It also
                        // carries the wire document type, and PDF consent is true only for Accept.
                        var header = new AddDocumentRequestChunk
                        {
                            HeaderChunk = new AddDocumentRequestHeader
                            {
                                DataSize = source.Length,
                                DocumentType = documentTypeMapper.Map(documentType),
                                ExplicitPdfConsent = explicitPdfConsent == DocumentTranslateExplicitPdfConsent.Accept
                            },
                        };

                        await stream.WriteAsync(header);

                        var buffer = new byte[bufferSize];
                        int r;
                        // ReadAsync returns 0 only at the end of the stream, which ends the loop;
                        // a shorter read still sends just the r bytes actually read.
                        while ((r = await source.ReadAsync(buffer, 0, buffer.Length, cancel))
                               >= 1)
                        {
                            // CopyFrom copies the bytes, so refilling buffer on the next read does
                            // not change a chunk that was already written.
                            var chunk = new AddDocumentRequestChunk { DataChunk = ByteString.CopyFrom(buffer, 0, r), };
                            await stream.WriteAsync(chunk);
                        }

                        // The request stream is closed before awaiting the response, so the server
                        // sees the complete upload before it replies.
                        await stream.CompleteAsync();

                        var response = await call;
                        var doc = response.IdAndKey;

                        // The returned key is base64 text of the binary id and key; CreateIds
                        // decodes it back for later calls.
                        return new DtModels.DocumentKey { Id = doc.Id.ToBase64(), Key = doc.Key.ToBase64(), };
                    }
                    catch (Exception)
                    {
                        // Awaiting the call after a failure surfaces the server's RpcException if
                        // the call itself failed, and the outer catch then converts it; if the
                        // call completed normally, the original exception is rethrown.
                        await call;
                        throw;
                    }
                }
            }
            catch (RpcException e)
            {
                throw ToDocumentTranslationRpcException(e);
            }
        }

        public async Task StartTranslation(DtModels.Document document, CancellationToken cancel = default)
        {
            try
            {
                var ids = CreateIds(new DocumentKey { Id = document.Id, Key = document.Key });

                // A termbase is sent only when both the termbase id and its dictionary id are set;
                // the id travels as the UTF-8 bytes of its string form.
                Termbase termbase = document.TermbaseId.HasValue && document.TermbaseDictionaryId.HasValue ?
                            new Termbase
                            {
                                AccessToTermbase = new TermbaseAccessData
                                {
                                    TermbaseId = ByteString.CopyFrom(document.TermbaseId.ToString(),
                                                                     Encoding.UTF8),
                                    DictionaryId = document.TermbaseDictionaryId.Value
                                }
                            } : null;

                var request = new TranslateDocumentRequest
                {
                    Formality = formalityMapper.Map(document.Formality),
                    IdAndKey = ids,
                    Termbase = termbase,
                    TargetLanguage = languageMapper.Map(document.TargetLanguage),
                };

                // Without a detected source language, the source field stays unset in the request.
                if (document.DetectedSourceLanguage != null)
                {
                    request.SourceLanguage =
                        languageMapper.Map(document.DetectedSourceLanguage);
                }

                await Client.TranslateDocumentAsync(request, Metadata, deadline: GetDeadline(), cancellationToken: cancel);
            }
            catch (RpcException e)
            {
                throw ToDocumentTranslationRpcException(e);
            }
        }

        /// <summary>
        /// A null input becomes an empty ByteString; text that is not valid base64 makes
        /// Convert.FromBase64String throw FormatException.
        /// </summary>
        internal static ByteString DecodeBase64(string encoded)
        {
            return ByteString.CopyFrom(Convert.FromBase64String(encoded ?? ""));
        }

        /// <inheritdoc />
        public async Task CancelAsync(DtModels.DocumentKey documentKey, CancellationToken cancel = default)
        {
            var ids = CreateIds(documentKey);

            // Unlike upload, download, status and start, this call does not convert RpcException.
            await Client.CancelTranslationAsync(ids, Metadata, deadline: GetDeadline(), cancellationToken: cancel);
        }

        public static DtModels.DocumentTranslationRpcException ToDocumentTranslationRpcException(RpcException e)
        {
            // Only four gRPC codes keep a specific kind; every other code, for example
            // DeadlineExceeded or Unavailable, becomes Unknown. The server's detail text and the
            // original exception are both passed along.
            var kind =
                    e.StatusCode == StatusCode.Cancelled ? DtModels.RpcExceptionStatusCode.Cancelled
                    : e.StatusCode == StatusCode.OutOfRange ? DtModels.RpcExceptionStatusCode.OutOfRange
                    : e.StatusCode == StatusCode.PermissionDenied ? DtModels.RpcExceptionStatusCode.PermissionDenied
                    : e.StatusCode == StatusCode.ResourceExhausted ? DtModels.RpcExceptionStatusCode.ResourceExhausted
                    : DtModels.RpcExceptionStatusCode.Unknown;

            return new DtModels.DocumentTranslationRpcException(kind, e.Status.Detail, e);
        }

        #endregion
    }
}
