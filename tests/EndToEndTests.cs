/*
 * Runs the document translation client end to end against a local server built from the standin
 * assembly, and each test gets its own server because xUnit makes a new class instance per test.
 * InitializeAsync starts the server before a test and DisposeAsync stops it after. Connect then
 * builds a client for that server's address. Translate drives the full job: it uploads, starts,
 * polls the status until the job ends, and downloads only a finished result. One test starts its
 * server late, on a fixed free port, to make the client retry.
 */
extern alias standin;

namespace DeepL.Rpc.DocumentTranslation.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading.Tasks;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.Localization;
    using Example;
    using Grpc.Core;
    using Microsoft.AspNetCore.Builder;
    using Xunit;
    using Consent = DeepL.Models.DocumentTranslation.DocumentTranslateExplicitPdfConsent;
    using States = DeepL.Models.DocumentTranslation.DocumentStatus.States;

    /// <summary>
    /// The jobs of IDocumentTranslate against the stand-in server, each test with a server of its own.
    /// </summary>
    public class EndToEndTests : IAsyncLifetime
    {
        /// <summary>
        /// Twelve characters long, counting both newlines, so each test that checks billing or
        /// quota counts expects a change of 12.
        /// </summary>
        private const string Text = "Hello\nWorld\n";
        /// <summary>
        /// Used only where the server is expected not to know the key, as the NotFound check in the
        /// retry test shows.
        /// </summary>
        private static readonly DocumentKey unknownKey = new DocumentKey { Id = "AA==", Key = "AA==" };
        private WebApplication server;

        public Task InitializeAsync()
        {
            // Port 0 lets the system pick a free port, so servers of different tests don't
            // collide, and Connect reads the bound address from server.Urls after start.
            server = BuildStandIn("http://127.0.0.1:0");
            return server.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await server.DisposeAsync();
        }

        [Fact]
        public async Task UploadStartPollDownload()
        {
            var document = new Document { FileName = "notes.txt", TargetLanguage = CultureInfos.German, Formality = Models.DocumentTranslation.Formality.DocTransFormality.MoreFormal };

            // A plain text file is translated with consent declined, which the test expects to
            // make no difference outside PDFs.
            var (statuses, result) = await Translate(Connect("key"), document, Text, Consent.Decline);

            Assert.Equal("[DE] Hello\n[DE] World\n", result);
            // Exactly three polls are expected, so the server must report Waiting and Translating
            // once each before Done.
            Assert.Equal(new[] { States.Waiting, States.Translating, States.Done }, statuses.Select(s => s.State));
            Assert.Equal(Text.Length, statuses.Last().BillableCharacters);
        }

        [Fact]
        public async Task QuotaCountsGrowByTranslatedDocument()
        {
            var translate = Connect("key");
            var before = await translate.GetQuotas();

            await Translate(translate, new Document { FileName = "a.html", TargetLanguage = CultureInfos.French }, Text, Consent.Accept);

            var after = await translate.GetQuotas();
            // Both counts are checked in one tuple, so the documents must grow by 1 and the
            // characters by Text.Length, which is 12.
            Assert.Equal((before.Documents.Count + 1, before.Characters.Count + Text.Length), (after.Documents.Count, after.Characters.Count));
        }

        [Fact]
        public async Task CancelledDocumentIsGone()
        {
            var translate = Connect("key");
            // No translation is started, so the document is cancelled while still only uploaded.
            var key = await translate.UploadAsync(ToStream(Text), new Document { FileName = "a.txt" }, Consent.Decline);

            await translate.CancelAsync(key);

            await Assert.ThrowsAsync<DocumentTranslationRpcException>(() => translate.GetStatusAsync(key));
        }

        [Fact]
        public async Task ErrorPaths()
        {
            // An empty auth key, so any call that does reach the server is expected to be denied.
            var unauthorized = Connect("");
            // Refused before any call, which would fail for want of authorization.
            var unsupported = await Assert.ThrowsAsync<DocumentTranslationException>(() =>
                unauthorized.UploadAsync(ToStream(Text), new Document { FileName = "a.odt" }, Consent.Accept));
            Assert.Equal(DocumentErrorKind.UnsupportedFileType, unsupported.Kind);

            var pdf = new Document { FileName = "a.pdf", TargetLanguage = CultureInfos.German };
            // Declining consent for a PDF doesn't fail the upload; it surfaces as the final Failed
            // status, so Translate skips the download.
            var (statuses, _) = await Translate(Connect("key"), pdf, "%PDF", Consent.Decline);
            Assert.Equal(DocumentErrorKind.ExplicitPdfConsentRequired, statuses.Last().ErrorKind);

            // A .txt name passes the client's file type check, so this upload does reach the
            // server and is refused there.
            var upload = await Assert.ThrowsAsync<DocumentTranslationRpcException>(() =>
                unauthorized.UploadAsync(ToStream(Text), new Document { FileName = "a.txt" }, Consent.Accept));
            var status = await Assert.ThrowsAsync<DocumentTranslationRpcException>(() => unauthorized.GetStatusAsync(unknownKey));
            Assert.Equal((RpcExceptionStatusCode.PermissionDenied, RpcExceptionStatusCode.PermissionDenied), (upload.StatusCode, status.StatusCode));
        }

        [Fact]
        public async Task StatusIsRetriedUntilServerAnswers()
        {
            // Binding port 0 and stopping at once yields a free port number that the late server
            // can be bound to before it starts.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            // Built but not started, so the client's first status calls find nothing listening;
            // await using disposes the server when the test ends.
            await using var late = BuildStandIn(url);
            // The ??= keeps later warnings from starting the same server again.
            Task started = null;
            // The server comes up only once the client has had to retry.
            var caller = new RetryCaller(url) { OnWarning = () => started ??= late.StartAsync() };

            var e = await Assert.ThrowsAsync<DocumentTranslationRpcException>(() => caller.Connect().GetStatusAsync(unknownKey));

            Assert.True(caller.Warnings > 0);
            // The wrapper maps NotFound to Unknown, as MapperTests shows, so the original code can
            // only be read from the inner RpcException.
            Assert.Equal(StatusCode.NotFound, ((RpcException)e.InnerException).StatusCode);
        }

        private static WebApplication BuildStandIn(string url)
        {
            // Raising the default log level to Warning keeps each server's request logging out of
            // the test output.
            return standin::StandIn.Program.Build(new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" });
        }

        private IDocumentTranslate Connect(string authKey)
        {
            // A new Caller is built on each call, so clients with different keys can talk to the
            // same server within one test.
            return new Caller(server.Urls.First(), authKey).Connect();
        }

        private static MemoryStream ToStream(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Returns every status seen, in order, and the downloaded text, or an empty string when
        /// the job didn't reach Done.
        /// </summary>
        private static async Task<(List<DocumentStatus>, string)> Translate(IDocumentTranslate translate, Document document, string text, Consent consent)
        {
            var key = await translate.UploadAsync(ToStream(text), document, consent);
            // StartTranslation takes the document, not the key, so the upload's id and key must be
            // copied onto it first.
            document.Id = key.Id;
            document.Key = key.Key;
            await translate.StartTranslation(document);
            var statuses = new List<DocumentStatus>();
            // On the first pass the list is empty, so ?.State is null, the pattern fails and
            // polling begins. The cap of 10 polls stops a job that never ends.
            while (statuses.Count < 10 && !(statuses.LastOrDefault()?.State is States.Done or States.Failed))
            {
                statuses.Add(await translate.GetStatusAsync(key));
            }

            var result = new MemoryStream();
            // Last() is safe because the loop runs at least once; a Failed job, or one still
            // running after 10 polls, is never downloaded.
            if (statuses.Last().State == States.Done)
            {
                await translate.DownloadFileAsync(key, result);
            }

            return (statuses, Encoding.UTF8.GetString(result.ToArray()));
        }
    }
}
