/*
 * Failure reasons used by DocumentTranslationException, whose message is the member's name, and by
 * DocumentStatus.ErrorKind, where InternalError, the zero value, is also what statuses other than
 * Failed hold.
 */
namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Why a document could not be translated.
    /// </summary>
    public enum DocumentErrorKind
    {
        InternalError,
        InvalidToken,
        QuotaReached,
        UnsupportedDocumentSourceLanguage,
        UnsupportedDocumentFileType,
        DocumentContentInvalid,
        DigitalSignature,
        DocumentAlreadyTranslating,
        UnsupportedDocumentTargetLanguage,
        ExplicitPdfConsentRequired,
        TooBusy,
        DocumentTooLarge,
        UnsupportedFileType,
        UnsupportedSourceLanguage,
    }
}
