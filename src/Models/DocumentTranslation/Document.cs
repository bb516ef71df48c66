/*
 * Mutable settings of one document: FileName, TargetLanguage and Formality are set before upload,
 * and Id and Key are copied in from the upload's DocumentKey before StartTranslation.
 */
namespace DeepL.Models.DocumentTranslation
{
    using System;
    using System.Globalization;
    using DeepL.Models.DocumentTranslation.Formality;

    /// <summary>
    /// A document to upload and translate.
    /// </summary>
    public class Document
    {
        public string FileName { get; set; }

        public string Id { get; set; }

        public string Key { get; set; }

        public Guid? TermbaseId { get; set; }

        public int? TermbaseDictionaryId { get; set; }

        public DocTransFormality Formality { get; set; }

        public CultureInfo TargetLanguage { get; set; }

        public CultureInfo DetectedSourceLanguage { get; set; }
    }
}
