/*
 * Client contract for one document's round trip, used by Program in this order: UploadAsync
 * returns a DocumentKey whose Id and Key go onto the Document for StartTranslation, GetStatusAsync
 * is polled until Done or Failed, and DownloadFileAsync writes the result into the caller's
 * stream.
 */
namespace DeepL.Models.DocumentTranslation
{
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Uploads documents, translates them and downloads the translations.
    /// </summary>
    public interface IDocumentTranslate
    {
        Task<Quotas> GetQuotas(CancellationToken cancel = default);

        Task<DocumentKey> UploadAsync(Stream source, Document document, DocumentTranslateExplicitPdfConsent explicitPdfConsent, CancellationToken cancel = default);

        Task StartTranslation(Document document, CancellationToken cancel = default);

        Task<DocumentStatus> GetStatusAsync(DocumentKey documentKey, CancellationToken cancel = default);

        Task DownloadFileAsync(DocumentKey documentKey, Stream destination, CancellationToken cancel = default);

        Task CancelAsync(DocumentKey documentKey, CancellationToken cancel = default);
    }
}
