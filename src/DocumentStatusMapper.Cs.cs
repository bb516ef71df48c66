/*
 * Turns the gRPC TranslationStatus oneof into a model DocumentStatus by switching on which status
 * case is set. Analysis has an unfinished and a successful branch, and translation adds a failed
 * one. Failure codes pass through DocumentErrorKindMapper and detected languages through
 * LanguageMapper, both held as instance fields. Anything the switch does not recognise is reported
 * as Waiting.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System;
    using DeepL.Utilities;
    using PB.DocumentTranslation.V2;
    using DtModels = DeepL.Models.DocumentTranslation;

    /// <summary>
    /// Maps between gRPC document status and Models.DocumentTranslation.DocumentStatus
    /// </summary>
    internal sealed class DocumentStatusMapper : Mapper<TranslationStatus, DtModels.DocumentStatus>
    {
        #region Overrides of Mapper<TranslationStatus,DocumentStatus>

        private readonly DocumentErrorKindMapper errorKindMapper =
            new DocumentErrorKindMapper();

        /// <summary>
        /// Used in the reverse direction, from wire language to CultureInfo; an unlisted detected
        /// language makes Map throw DocumentTranslationException.
        /// </summary>
        private readonly LanguageMapper detectedSourceLanguageMapper =
            new LanguageMapper();

        public override DtModels.DocumentStatus Map(TranslationStatus translationStatus)
        {
            switch (translationStatus.StatusCase)
            {
                case TranslationStatus.StatusOneofCase.UnfinishedAnalysisStatus:
                    var analysisStatus = translationStatus.UnfinishedAnalysisStatus;
                    // Only the Analysing code counts as active; every other unfinished analysis
                    // code is shown as Waiting.
                    return analysisStatus.StatusCode == UnfinishedAnalysisStatusCode.Analysing
                        ? DtModels.DocumentStatuses.Analysing()
                        : DtModels.DocumentStatuses.Waiting();

                case TranslationStatus.StatusOneofCase.SuccessfulAnalysisStatus:
                    var successfulAnalysis = translationStatus.SuccessfulAnalysisStatus;
                    return DtModels.DocumentStatuses.Analysed(detectedSourceLanguageMapper.Map(successfulAnalysis.DetectedLanguage));

                case TranslationStatus.StatusOneofCase.UnfinishedTranslationStatus:
                    var unfinishedTranslation = translationStatus.UnfinishedTranslationStatus;
                    // Non-positive estimates become null, so callers get no estimate rather than
                    // zero; 90 seconds, for example, becomes a TimeSpan of 1 minute 30 seconds.
                    var estimatedRemainingTime = unfinishedTranslation.EstimatedRemainingDurationSeconds <= 0
                        ? (TimeSpan?)null
                        : TimeSpan.FromSeconds(unfinishedTranslation.EstimatedRemainingDurationSeconds);

                    // As with analysis, only Translating carries the estimate; any other
                    // unfinished code drops it and reports Waiting.
                    return unfinishedTranslation.StatusCode == UnfinishedTranslationStatusCode.Translating
                        ? DtModels.DocumentStatuses.Translating(estimatedRemainingTime)
                        : DtModels.DocumentStatuses.Waiting();

                case TranslationStatus.StatusOneofCase.SuccessfulTranslationStatus:
                    var successfulTranslation = translationStatus.SuccessfulTranslationStatus;
                    return DtModels.DocumentStatuses.Done((int)successfulTranslation.BillableCharacters);

                case TranslationStatus.StatusOneofCase.FailedTranslationStatus:
                    var failedTranslation = translationStatus.FailedTranslationStatus;
                    var errorKind = this.errorKindMapper.Map(failedTranslation.ErrorCode);
                    // The raw message, the detailed code and the localized message are passed on
                    // unchanged next to the mapped kind.
                    return DtModels.DocumentStatuses.Failed(failedTranslation.ErrorMessage, failedTranslation.DetailedErrorCode, errorKind, failedTranslation.LocalizedErrorMessage);

                // Reached when no status case is set or the case is not one handled above; both
                // are treated as Waiting.
                default:
                    return DtModels.DocumentStatuses.Waiting();
            }
        }

        #endregion
    }
}
