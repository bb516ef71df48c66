/*
 * Resolves a document's type in two steps. The lowercased extension of a file name gives the model
 * DocumentType, and that model type gives the wire DocumentType sent in the upload header. Both
 * lookups use fixed tables and throw DocumentTranslationException with UnsupportedFileType for
 * anything not listed. DocumentTypeMapperFactory exposes the first step to code outside this
 * assembly.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System.Collections.Generic;
    using System.IO;
    using DeepL.Models.DocumentTranslation;
    using DtModels = DeepL.Models.DocumentTranslation;
    using DeepL.Utilities;
    using GrpcDtModels = DeepL.PB.DocumentTranslation.Common;

    internal sealed class DocumentTypeMapper : Mapper<FileInfo, DocumentType>, IMapper<DtModels.DocumentType, GrpcDtModels.DocumentType>
    {
        #region Overrides of Mapper<FileInfo,DocumentType>
        public GrpcDtModels.DocumentType Map(DocumentType value)
        {
            // Every model type in the extension table also has a wire entry, so this throws only
            // for model values that no extension produces.
            if (!wireTypes.TryGetValue(value, out var type))
            {
                throw new DocumentTranslationException(DocumentErrorKind.UnsupportedFileType);
            }

            return type;
        }

        private static readonly IReadOnlyDictionary<DocumentType, GrpcDtModels.DocumentType> wireTypes =
            new Dictionary<DocumentType, GrpcDtModels.DocumentType>
            {
                { DocumentType.Plaintext, GrpcDtModels.DocumentType.Plaintext },
                { DocumentType.Html, GrpcDtModels.DocumentType.Html },
                { DocumentType.Docx, GrpcDtModels.DocumentType.Docx },
                { DocumentType.Pptx, GrpcDtModels.DocumentType.Pptx },
                { DocumentType.Pdf, GrpcDtModels.DocumentType.Pdf },
            };

        public override DocumentType Map(FileInfo value)
        {
            // Lowercasing makes the match case-insensitive, so Report.PDF maps to Pdf; a name with
            // no extension, or with an extension such as .htm or .doc, is not listed and throws.
            if (!typesByExtension.TryGetValue(value.Extension.ToLowerInvariant(), out var type))
            {
                throw new DocumentTranslationException(DocumentErrorKind.UnsupportedFileType);
            }
            return type;
        }

        private static readonly IReadOnlyDictionary<string, DocumentType> typesByExtension =
            new Dictionary<string, DocumentType>
            {
                { ".txt", DtModels.DocumentType.Plaintext },
                { ".html", DtModels.DocumentType.Html },
                { ".docx", DtModels.DocumentType.Docx },
                { ".pptx", DtModels.DocumentType.Pptx },
                { ".pdf", DtModels.DocumentType.Pdf },
            };

        #endregion
    }

    /// <summary>
    /// Public entry point that returns the internal mapper typed as its base class.
    /// </summary>
    public static class DocumentTypeMapperFactory
    {
        public static Mapper<FileInfo, DocumentType> CreateMapper()
        {
            return new DocumentTypeMapper();
        }
    }
}
