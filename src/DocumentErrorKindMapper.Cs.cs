/*
 * Translates the error code of a failed gRPC translation into the model's DocumentErrorKind by
 * looking it up in a fixed table. DocumentStatusMapper calls it when a status reports failure, so
 * the error kind a caller sees comes from here. Codes missing from the table fall back to
 * InternalError instead of throwing.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System.Collections.Generic;
    using DeepL.Utilities;
    using PB.DocumentTranslation.V2;
    using DtModels = DeepL.Models.DocumentTranslation;

    /// <summary>
    /// Maps between gRPC translation error codes and DeepL.Models.DocumentTranslation.DocumentErrorKind
    /// </summary>
    internal sealed class DocumentErrorKindMapper : Mapper<TranslationErrorCode, DtModels.DocumentErrorKind>
    {
        /// <summary>
        /// One entry per known wire code, and several are renamed on the way, e.g.
        /// AuthorizationError becomes InvalidToken and UnsupportedFormat becomes
        /// UnsupportedDocumentFileType. A wire code not listed here maps to InternalError.
        /// </summary>
        private readonly Dictionary<TranslationErrorCode, DtModels.DocumentErrorKind> errorMappings =
            new Dictionary<TranslationErrorCode, DtModels.DocumentErrorKind>
            {
                { TranslationErrorCode.AuthorizationError, DtModels.DocumentErrorKind.InvalidToken },
                { TranslationErrorCode.QuotaExceeded, DtModels.DocumentErrorKind.QuotaReached },
                { TranslationErrorCode.UnsupportedSourceLanguage, DtModels.DocumentErrorKind.UnsupportedDocumentSourceLanguage },
                { TranslationErrorCode.UnsupportedFormat, DtModels.DocumentErrorKind.UnsupportedDocumentFileType },

                { TranslationErrorCode.UnsupportedDocument, DtModels.DocumentErrorKind.DocumentContentInvalid },
                { TranslationErrorCode.DigitalSignature, DtModels.DocumentErrorKind.DigitalSignature },
                { TranslationErrorCode.DocumentAlreadyTranslating, DtModels.DocumentErrorKind.DocumentAlreadyTranslating },
                { TranslationErrorCode.UnsupportedTargetLanguage, DtModels.DocumentErrorKind.UnsupportedDocumentTargetLanguage },
                { TranslationErrorCode.ExplicitPdfConsentRequired, DtModels.DocumentErrorKind.ExplicitPdfConsentRequired },
                { TranslationErrorCode.TooBusy, DtModels.DocumentErrorKind.TooBusy },
                { TranslationErrorCode.DocumentTooLarge, DtModels.DocumentErrorKind.DocumentTooLarge },
            };

        public override DtModels.DocumentErrorKind Map(TranslationErrorCode value)
        {
            // TryGetValue keeps the lookup total: any code without an entry yields InternalError,
            // and the method never throws for an unknown code.
            return errorMappings.TryGetValue(value,
                out DtModels.DocumentErrorKind errorKind)
                ? errorKind
                : DtModels.DocumentErrorKind.InternalError;
        }
    }
}
