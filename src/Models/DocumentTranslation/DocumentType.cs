namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// The types of document that can be translated.
    /// </summary>
    public enum DocumentType
    {
        Plaintext,
        Html,
        Docx,
        Pptx,
        Pdf,
    }
}
