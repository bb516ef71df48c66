// Stand-in for the real document translation service: one uploaded document and its translation.
namespace StandIn
{
    using DeepL.PB.DocumentTranslation.Common;
    using DeepL.PB.DocumentTranslation.V2;
    using Google.Protobuf;

    public class StoredDocument
    {
        public ByteString Key { get; set; }

        public AddDocumentRequestHeader Header { get; set; }

        public byte[] Data { get; set; }

        public TranslationLanguage Target { get; set; }

        public TranslationErrorCode Error { get; set; }

        public int Steps { get; set; }

        public byte[] Result { get; set; }
    }
}
