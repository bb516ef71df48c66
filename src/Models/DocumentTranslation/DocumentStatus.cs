namespace DeepL.Models.DocumentTranslation
{
    using System;
    using System.Globalization;

    /// <summary>
    /// The status of a document; State says which of DocumentStatuses it is, and only that
    /// state's values are set.
    /// </summary>
    public class DocumentStatus
    {
        public enum States
        {
            Waiting,
            Analysing,
            Analysed,
            Translating,
            Done,
            Failed,
        }

        internal DocumentStatus(States state)
        {
            State = state;
        }

        public States State { get; }

        public CultureInfo DetectedLanguage { get; internal set; }

        public TimeSpan? RemainingTime { get; internal set; }

        public int BillableCharacters { get; internal set; }

        public string ErrorMessage { get; internal set; }

        public string DetailedErrorCode { get; internal set; }

        public DocumentErrorKind ErrorKind { get; internal set; }

        public string LocalizedErrorMessage { get; internal set; }
    }
}
