// Stand-in for the real document translation service: keeps the documents in memory, moves a
// translation one step each time its status is asked, and "translates" text documents by putting
// the target language before each line; other types come back unchanged.
namespace StandIn
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using DeepL.PB.DocumentTranslation.Common;
    using DeepL.PB.DocumentTranslation.V2;
    using Google.Protobuf;
    using Google.Protobuf.WellKnownTypes;
    using Grpc.Core;
    using Microsoft.Extensions.Configuration;

    public class StandInService : DocumentTranslationService.DocumentTranslationServiceBase
    {
        // Language codes in the order of TranslationLanguage, from its value 1.
        private static readonly string[] codes =
            "BG EN FR DE JA IT ES PT PT-BR PT-PT ZH PL NL RU EN-US EN-GB CS DA EL ET FI HU LT LV RO SK SL SV".Split(' ');

        private readonly ConcurrentDictionary<ByteString, StoredDocument> documents = new ConcurrentDictionary<ByteString, StoredDocument>();
        private readonly long documentLimit;
        private readonly long characterLimit;
        private long documentCount;
        private long characterCount;

        public StandInService(IConfiguration configuration)
        {
            documentLimit = configuration.GetValue("DocumentLimit", 100L);
            characterLimit = configuration.GetValue("CharacterLimit", 1000000L);
        }

        public override Task<GetQuotaInfoResponse> GetQuotaInfo(GetQuotaInfoRequest request, ServerCallContext context)
        {
            Authorize(context);
            var start = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            return Task.FromResult(new GetQuotaInfoResponse
            {
                BillingPeriodStart = Timestamp.FromDateTime(start),
                BillingPeriodEnd = Timestamp.FromDateTime(start.AddMonths(1)),
                DocumentQuota = new DocumentQuota { AccountDocumentLimit = documentLimit, AccountDocumentCount = documentCount, TeamRole = TeamRole.NoTeams },
                CharacterQuota = new CharacterQuota { CharacterLimit = characterLimit, CharacterCount = characterCount },
            });
        }

        public override async Task<AddDocumentResponse> AddDocument(IAsyncStreamReader<AddDocumentRequestChunk> requestStream, ServerCallContext context)
        {
            Authorize(context);
            var header = await requestStream.MoveNext() ? requestStream.Current.HeaderChunk : null;
            var data = new MemoryStream();
            while (header != null && await requestStream.MoveNext())
            {
                requestStream.Current.DataChunk.WriteTo(data);
            }

            if (header == null || data.Length != header.DataSize)
            {
                throw Fail(StatusCode.InvalidArgument, "The header chunk must come first and give the data size");
            }

            var ids = new DocumentIdAndKey { Id = RandomBytes(), Key = RandomBytes() };
            documents[ids.Id] = new StoredDocument { Key = ids.Key, Header = header, Data = data.ToArray() };
            return new AddDocumentResponse { IdAndKey = ids };
        }

        public override Task<Empty> TranslateDocument(TranslateDocumentRequest request, ServerCallContext context)
        {
            var document = Find(request.IdAndKey, context);
            lock (documents)
            {
                document.Target = request.TargetLanguage;
                document.Error = document.Header.DocumentType == DocumentType.Pdf && !document.Header.ExplicitPdfConsent ? TranslationErrorCode.ExplicitPdfConsentRequired
                    : request.TargetLanguage == TranslationLanguage.Unspecified ? TranslationErrorCode.UnsupportedTargetLanguage
                    : documentCount >= documentLimit ? TranslationErrorCode.QuotaExceeded
                    : TranslationErrorCode.Unspecified;
            }

            return Task.FromResult(new Empty());
        }

        public override Task<TranslationStatus> GetTranslationStatus(DocumentIdAndKey request, ServerCallContext context)
        {
            var document = Find(request, context);
            var text = Encoding.UTF8.GetString(document.Data);
            lock (documents)
            {
                var status = new TranslationStatus();
                if (document.Error != TranslationErrorCode.Unspecified)
                {
                    status.FailedTranslationStatus = new FailedTranslationStatus { ErrorCode = document.Error, ErrorMessage = $"Translation failed: {document.Error}" };
                }
                else if (document.Target == TranslationLanguage.Unspecified || ++document.Steps < 3)
                {
                    // Queued until started and at the first step, translating at the second.
                    status.UnfinishedTranslationStatus = document.Steps < 2 ? new UnfinishedTranslationStatus()
                        : new UnfinishedTranslationStatus { StatusCode = UnfinishedTranslationStatusCode.Translating, EstimatedRemainingDurationSeconds = 1 + text.Length / 1000 };
                }
                else
                {
                    if (document.Result == null)
                    {
                        var isText = document.Header.DocumentType == DocumentType.Plaintext || document.Header.DocumentType == DocumentType.Html;
                        var translated = Regex.Replace(text, "^(?=.)", $"[{codes[(int)document.Target - 1]}] ", RegexOptions.Multiline);
                        document.Result = isText ? Encoding.UTF8.GetBytes(translated) : document.Data;
                        documentCount++;
                        characterCount += text.Length;
                    }

                    status.SuccessfulTranslationStatus = new SuccessfulTranslationStatus { BillableCharacters = text.Length };
                }

                return Task.FromResult(status);
            }
        }

        public override async Task ReceiveTranslatedDocument(DocumentIdAndKey request, IServerStreamWriter<ReceiveTranslatedDocumentResponseChunk> responseStream, ServerCallContext context)
        {
            var result = Find(request, context).Result ?? throw Fail(StatusCode.FailedPrecondition, "The translation is not done");
            await responseStream.WriteAsync(new ReceiveTranslatedDocumentResponseChunk { HeaderChunk = new ReceiveTranslatedDocumentHeader { DataSize = result.Length } });
            foreach (var chunk in result.Chunk(65536))
            {
                await responseStream.WriteAsync(new ReceiveTranslatedDocumentResponseChunk { DataChunk = ByteString.CopyFrom(chunk) });
            }
        }

        public override Task<Empty> CancelTranslation(DocumentIdAndKey request, ServerCallContext context)
        {
            Find(request, context);
            documents.TryRemove(request.Id, out _);
            return Task.FromResult(new Empty());
        }

        private StoredDocument Find(DocumentIdAndKey ids, ServerCallContext context)
        {
            Authorize(context);
            if (!documents.TryGetValue(ids.Id, out var document))
            {
                throw Fail(StatusCode.NotFound, "No such document");
            }

            return document.Key == ids.Key ? document : throw Fail(StatusCode.PermissionDenied, "Wrong document key");
        }

        private static ByteString RandomBytes()
        {
            return ByteString.CopyFrom(RandomNumberGenerator.GetBytes(16));
        }

        private static void Authorize(ServerCallContext context)
        {
            if (string.IsNullOrEmpty(context.RequestHeaders.GetValue("authorization")))
            {
                throw Fail(StatusCode.PermissionDenied, "No authorization header");
            }
        }

        private static RpcException Fail(StatusCode code, string detail)
        {
            return new RpcException(new Status(code, detail));
        }
    }
}
