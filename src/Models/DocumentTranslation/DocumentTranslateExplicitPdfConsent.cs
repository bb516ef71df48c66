namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Whether the caller consents to the translation of a PDF.
    /// </summary>
    public enum DocumentTranslateExplicitPdfConsent
    {
        Decline,
        Accept,
    }
}
