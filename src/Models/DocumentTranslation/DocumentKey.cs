namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// The id and key of an uploaded document, as base64 strings.
    /// </summary>
    public class DocumentKey
    {
        public string Id { get; set; }

        public string Key { get; set; }
    }
}
