namespace DeepL.Models.DocumentTranslation
{
    using System;

    /// <summary>
    /// A document that the library refuses before any call, with the reason.
    /// </summary>
    public class DocumentTranslationException : Exception
    {
        public DocumentTranslationException(DocumentErrorKind kind)
            : base(kind.ToString())
        {
            Kind = kind;
        }

        public DocumentErrorKind Kind { get; }
    }
}
