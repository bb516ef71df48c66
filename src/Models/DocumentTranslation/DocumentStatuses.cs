namespace DeepL.Models.DocumentTranslation
{
    using System;
    using System.Globalization;
    using S = DeepL.Models.DocumentTranslation.DocumentStatus.States;

    /// <summary>
    /// Creates the document statuses.
    /// </summary>
    public static class DocumentStatuses
    {
        public static DocumentStatus Waiting()
        {
            return new DocumentStatus(S.Waiting);
        }

        public static DocumentStatus Analysing()
        {
            return new DocumentStatus(S.Analysing);
        }

        public static DocumentStatus Analysed(CultureInfo detectedLanguage)
        {
            return new DocumentStatus(S.Analysed) { DetectedLanguage = detectedLanguage };
        }

        public static DocumentStatus Translating(TimeSpan? remainingTime)
        {
            return new DocumentStatus(S.Translating) { RemainingTime = remainingTime };
        }

        public static DocumentStatus Done(int billableCharacters)
        {
            return new DocumentStatus(S.Done) { BillableCharacters = billableCharacters };
        }

        public static DocumentStatus Failed(string message, string detailedErrorCode, DocumentErrorKind kind, string localizedMessage)
        {
            return new DocumentStatus(S.Failed)
            {
                ErrorMessage = message,
                DetailedErrorCode = detailedErrorCode,
                ErrorKind = kind,
                LocalizedErrorMessage = localizedMessage,
            };
        }
    }
}
