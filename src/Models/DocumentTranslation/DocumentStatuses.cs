/*
 * Builds each DocumentStatus through its internal constructor, one method per States value,
 * setting State and only the values of that state, while every other property keeps its default.
 * For example, Translating(null) gives State Translating with RemainingTime null,
 * BillableCharacters 0, no error texts and ErrorKind InternalError, the zero value of
 * DocumentErrorKind.
 */
namespace DeepL.Models.DocumentTranslation
{
    using System;
    using System.Globalization;
    using States = DeepL.Models.DocumentTranslation.DocumentStatus.States;

    /// <summary>
    /// Creates the document statuses.
    /// </summary>
    public static class DocumentStatuses
    {
        public static DocumentStatus Waiting()
        {
            return new DocumentStatus(States.Waiting);
        }

        public static DocumentStatus Analysing()
        {
            return new DocumentStatus(States.Analysing);
        }

        public static DocumentStatus Analysed(CultureInfo detectedLanguage)
        {
            return new DocumentStatus(States.Analysed) { DetectedLanguage = detectedLanguage };
        }

        public static DocumentStatus Translating(TimeSpan? remainingTime)
        {
            return new DocumentStatus(States.Translating) { RemainingTime = remainingTime };
        }

        public static DocumentStatus Done(int billableCharacters)
        {
            return new DocumentStatus(States.Done) { BillableCharacters = billableCharacters };
        }

        /// <summary>
        /// The four values are stored as given, without checks.
        /// </summary>
        public static DocumentStatus Failed(string message, string detailedErrorCode, DocumentErrorKind kind, string localizedMessage)
        {
            return new DocumentStatus(States.Failed)
            {
                ErrorMessage = message,
                DetailedErrorCode = detailedErrorCode,
                ErrorKind = kind,
                LocalizedErrorMessage = localizedMessage,
            };
        }
    }
}
