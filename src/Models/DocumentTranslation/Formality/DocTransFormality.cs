namespace DeepL.Models.DocumentTranslation.Formality
{
    /// <summary>
    /// The formality of a translation.
    /// </summary>
    public enum DocTransFormality
    {
        Default,
        MoreFormal,
        MoreCasual,
        Neutral,
    }
}
