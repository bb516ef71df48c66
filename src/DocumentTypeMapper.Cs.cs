namespace DeepL.Rpc.DocumentTranslation
{
    using System.Collections.Generic;
    using System.IO;
    using DeepL.Models.DocumentTranslation;
    using globalGDT = DeepL.Models.DocumentTranslation;
    using DeepL.Utilities;
    using GrpcDtModels = DeepL.PB.DocumentTranslation.Common;

    /// <summary>
    /// Maps both file extension to model type and model type to wire type.
    /// </summary>
    internal sealed class DocumentTypeMapper : Mapper<FileInfo, DocumentType>, IMapper<globalGDT.DocumentType, GrpcDtModels.DocumentType>
    {
        #region Overrides of Mapper<FileInfo,DocumentType>
        public GrpcDtModels.DocumentType Map(DocumentType value)
        {
            // Model types without a wire counterpart throw UnsupportedFileType.
            if (!dict.TryGetValue(value, out var type))
            {
                throw new DocumentTranslationException(DocumentErrorKind.UnsupportedFileType);
            }

            return type;
        }

        private static readonly IReadOnlyDictionary<DocumentType, GrpcDtModels.DocumentType> dict =
            new Dictionary<DocumentType, GrpcDtModels.DocumentType>
            {
                { DocumentType.Plaintext, DeepL.PB.DocumentTranslation.Common.DocumentType.Plaintext },
                { DocumentType.Html, GrpcDtModels.DocumentType.Html },
                { DocumentType.Docx, GrpcDtModels.DocumentType.Docx },
                { DocumentType.Pptx, GrpcDtModels.DocumentType.Pptx },
                { DocumentType.Pdf, GrpcDtModels.DocumentType.Pdf },
            };

        public override DocumentType Map(FileInfo value)
        {
            // Extension match ignores case: "Report.PDF" gives ".pdf" and maps to Pdf. A name with
            // no extension, or ".htm", throws UnsupportedFileType.
            if (!dict2.TryGetValue(value.Extension.ToLowerInvariant(), out var type))
            {
                throw new DocumentTranslationException(DocumentErrorKind.UnsupportedFileType);
            }
            return type;
        }

        private static readonly IReadOnlyDictionary<string, DocumentType> dict2 =
            new Dictionary<string, DocumentType>
            {
                { ".txt", globalGDT.DocumentType.Plaintext },
                { ".html", globalGDT.DocumentType.Html },
                { ".docx", globalGDT.DocumentType.Docx },
                { ".pptx", globalGDT.DocumentType.Pptx },
                { ".pdf", globalGDT.DocumentType.Pdf },
            };

        #endregion
    }

    public static class DocumentTypeMapperFactory
    {
        public static Mapper<FileInfo, DocumentType> CreateMapper()
        {
            return new DocumentTypeMapper();
        }
    }
}
