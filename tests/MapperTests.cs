/*
 * Checks each mapper between the protobuf messages and the client models, one test per mapper.
 * Each test asserts a few chosen inputs, including the fallbacks for unset or unhandled values.
 * The last test covers how the static conversion of an RpcException keeps or drops the gRPC status
 * code.
 */
namespace DeepL.Rpc.DocumentTranslation.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using DeepL.Models.Account;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.DocumentTranslation.Formality;
    using DeepL.Models.Localization;
    using DeepL.PB.DocumentTranslation.Common;
    using DeepL.PB.DocumentTranslation.V2;
    using Google.Protobuf.WellKnownTypes;
    using Grpc.Core;
    using Xunit;
    using States = DeepL.Models.DocumentTranslation.DocumentStatus.States;

    public class MapperTests
    {
        [Fact]
        public void StatusMapperMapsEachCase()
        {
            var mapper = new DocumentStatusMapper();
            // Builds a status with only the unfinished translation case set, so each call tests
            // one code and one remaining time.
            DocumentStatus Translation(UnfinishedTranslationStatusCode code, int seconds) => mapper.Map(new TranslationStatus
            {
                UnfinishedTranslationStatus = new UnfinishedTranslationStatus { StatusCode = code, EstimatedRemainingDurationSeconds = seconds },
            });
            DocumentStatus Analysis(UnfinishedAnalysisStatusCode code) => mapper.Map(new TranslationStatus
            {
                UnfinishedAnalysisStatus = new UnfinishedAnalysisStatus { StatusCode = code },
            });

            // A status with no case set at all is expected to read as Waiting.
            Assert.Equal(States.Waiting, mapper.Map(new TranslationStatus()).State);
            // Queued analysis and queued translation are both expected to map to Waiting.
            Assert.Equal(States.Waiting, Analysis(UnfinishedAnalysisStatusCode.AnalysisQueued).State);
            Assert.Equal(States.Analysing, Analysis(UnfinishedAnalysisStatusCode.Analysing).State);
            var analysed = new SuccessfulAnalysisStatus { DetectedLanguage = TranslationLanguage.German };
            // The detected language comes back as a CultureInfo, not as the protobuf enum.
            Assert.Equal(CultureInfos.German, mapper.Map(new TranslationStatus { SuccessfulAnalysisStatus = analysed }).DetectedLanguage);
            Assert.Equal(States.Waiting, Translation(UnfinishedTranslationStatusCode.TranslationQueued, 5).State);
            Assert.Equal(TimeSpan.FromSeconds(90), Translation(UnfinishedTranslationStatusCode.Translating, 90).RemainingTime);
            var noEstimate = Translation(UnfinishedTranslationStatusCode.Translating, 0);
            // Zero seconds means no estimate, so RemainingTime is null while the state stays
            // Translating.
            Assert.Equal((States.Translating, null), (noEstimate.State, noEstimate.RemainingTime));
            var done = new SuccessfulTranslationStatus { BillableCharacters = 1234 };
            Assert.Equal(1234, mapper.Map(new TranslationStatus { SuccessfulTranslationStatus = done }).BillableCharacters);
            var failed = mapper.Map(new TranslationStatus
            {
                FailedTranslationStatus = new FailedTranslationStatus
                {
                    ErrorCode = TranslationErrorCode.QuotaExceeded, ErrorMessage = "m", DetailedErrorCode = "d", LocalizedErrorMessage = "l",
                },
            });
            // QuotaExceeded maps to QuotaReached, and the message, detailed code and localized
            // message are copied over unchanged.
            Assert.Equal((States.Failed, "m", "d", DocumentErrorKind.QuotaReached, "l"),
                         (failed.State, failed.ErrorMessage, failed.DetailedErrorCode, failed.ErrorKind, failed.LocalizedErrorMessage));
        }

        [Fact]
        public void ErrorKindMapperFallsBackToInternalError()
        {
            var mapper = new DocumentErrorKindMapper();
            Assert.Equal(DocumentErrorKind.UnsupportedDocumentTargetLanguage, mapper.Map(TranslationErrorCode.UnsupportedTargetLanguage));
            // An unspecified error code falls back to InternalError instead of throwing.
            Assert.Equal(DocumentErrorKind.InternalError, mapper.Map(TranslationErrorCode.Unspecified));
        }

        [Fact]
        public void LanguageMapperMapsCulturesBothWays()
        {
            var mapper = new LanguageMapper();
            Assert.Equal(TranslationLanguage.PortugueseBrazilian, mapper.Map(CultureInfos.PortugueseBr));
            // The regional culture de-AT is expected to map to plain German; Irish is unsupported
            // and throws with the source language kind.
            Assert.Equal(TranslationLanguage.German, mapper.Map(CultureInfo.GetCultureInfo("de-AT")));
            var e = Assert.Throws<DocumentTranslationException>(() => mapper.Map(CultureInfo.GetCultureInfo("ga-IE")));
            Assert.Equal(DocumentErrorKind.UnsupportedSourceLanguage, e.Kind);
            // The reverse direction: British English maps to the en-GB culture.
            Assert.Equal(CultureInfos.EnglishGb, mapper.Map(TranslationLanguage.EnglishBritish));
        }

        [Fact]
        public void DocumentTypeMapperMapsExtensionAndModel()
        {
            var mapper = new DocumentTypeMapper();
            // The extension match ignores case, so "Report.PDF" is a PDF.
            Assert.Equal(Models.DocumentTranslation.DocumentType.Pdf, mapper.Map(new FileInfo("Report.PDF")));
            // ".htm" is refused even though the end-to-end tests upload ".html" files
            // successfully.
            var e = Assert.Throws<DocumentTranslationException>(() => mapper.Map(new FileInfo("page.htm")));
            Assert.Equal(DocumentErrorKind.UnsupportedFileType, e.Kind);
            Assert.Equal(PB.DocumentTranslation.Common.DocumentType.Docx, mapper.Map(Models.DocumentTranslation.DocumentType.Docx));
        }

        [Fact]
        public void QuotasMapperMapsMissingQuotasAndTeamRole()
        {
            var mapper = new QuotasMapper();
            var start = new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc);
            var response = new GetQuotaInfoResponse
            {
                BillingPeriodStart = Timestamp.FromDateTime(start),
                BillingPeriodEnd = Timestamp.FromDateTime(start.AddMonths(1)),
            };

            // With neither quota message set, every quota is Quota.Empty and the team status is
            // Unknown; only the billing period is mapped.
            var empty = mapper.Map(response);
            Assert.Equal(start.AddMonths(1), empty.BillingPeriod.End);
            Assert.Equal((Quota.Empty, Quota.Empty, Quota.Empty, TeamStatus.Unknown),
                         (empty.Documents, empty.Characters, empty.TeamDocuments, empty.TeamStatus));

            // TeamAdmin maps to MemberWithAdminRole, and the team limit of 50 is kept apart from
            // the account limit of 10.
            response.DocumentQuota = new DocumentQuota { AccountDocumentLimit = 10, AccountDocumentCount = 2, TeamDocumentLimit = 50, TeamRole = TeamRole.TeamAdmin };
            response.CharacterQuota = new CharacterQuota { CharacterLimit = 1000, CharacterCount = 300 };
            var full = mapper.Map(response);
            Assert.Equal((TeamStatus.MemberWithAdminRole, 10L, 2L, 50L, 1000L, 300L), (full.TeamStatus, full.Documents.Limit,
                         full.Documents.Count, full.TeamDocuments.Limit, full.Characters.Limit, full.Characters.Count));
        }

        [Fact]
        public void FormalityMapperFallsBackToDefault()
        {
            var mapper = new FormalityMapper();
            Assert.Equal(Formality.MoreCasual, mapper.Map(DocTransFormality.MoreCasual));
            // The test expects a cast value the mapper doesn't handle to fall back to Default.
            Assert.Equal(Formality.Default, mapper.Map((DocTransFormality)42));
        }

        [Fact]
        public void RpcExceptionKeepsFourCodes()
        {
            var denied = new RpcException(new Status(StatusCode.PermissionDenied, "denied"));
            var kept = DocumentTranslate.ToDocumentTranslationRpcException(denied);
            // A kept code keeps its message, and the original RpcException is kept as the inner
            // exception.
            Assert.Equal((RpcExceptionStatusCode.PermissionDenied, "denied", denied), (kept.StatusCode, kept.Message, kept.InnerException));
            var other = new RpcException(new Status(StatusCode.NotFound, "gone"));
            // NotFound is not one of the kept codes, so it becomes Unknown.
            Assert.Equal(RpcExceptionStatusCode.Unknown, DocumentTranslate.ToDocumentTranslationRpcException(other).StatusCode);
        }
    }
}
