/*
 * Command-line run of one translation from start to end: it connects through Caller, prints the
 * quotas, uploads the file with PDF consent accepted, and starts the translation. It then polls
 * the status until Done or Failed, downloads the result beside the source file and prints the
 * quotas again. The exit code is 0 on success, 1 on a Failed status or a caught error, and 2 when
 * fewer than four arguments are given.
 */
namespace Example
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading.Tasks;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.DocumentTranslation.Formality;
    using Grpc.Core;
    using States = DeepL.Models.DocumentTranslation.DocumentStatus.States;

    /// <summary>
    /// Translates a file: example server-url auth-key file target-language [formality]
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("Usage: example <server-url> <auth-key> <file> <target-language> [<formality>]");
                return 2;
            }

            var translate = new Caller(args[0], args[1]).Connect();
            try
            {
                PrintQuotas(await translate.GetQuotas());
                // An unknown culture name or formality name throws ArgumentException
                // (CultureNotFoundException derives from it), which the catch filter below turns
                // into exit code 1; formality is matched ignoring case, so "morecasual" gives
                // MoreCasual.
                var document = new Document
                {
                    FileName = args[2],
                    TargetLanguage = CultureInfo.GetCultureInfo(args[3]),
                    Formality = args.Length > 4 ? Enum.Parse<DocTransFormality>(args[4], true) : DocTransFormality.Default,
                };
                DocumentKey key;
                using (var source = File.OpenRead(args[2]))
                {
                    key = await translate.UploadAsync(source, document, DocumentTranslateExplicitPdfConsent.Accept);
                }

                // StartTranslation takes the Document, not the DocumentKey, so the upload's Id and
                // Key are copied onto it first.
                document.Id = key.Id;
                document.Key = key.Key;
                await translate.StartTranslation(document);
                DocumentStatus status;
                do
                {
                    await Task.Delay(500);
                    status = await translate.GetStatusAsync(key);
                    Console.WriteLine($"Status: {status.State} {status.RemainingTime}{status.ErrorMessage}");
                }
                while (status.State != States.Done && status.State != States.Failed);

                if (status.State == States.Failed)
                {
                    return 1;
                }

                // For example, report.docx with target de gives report.de.docx: the language code
                // goes before the original extension.
                var target = Path.ChangeExtension(args[2], args[3] + Path.GetExtension(args[2]));
                using (var destination = File.Create(target))
                {
                    await translate.DownloadFileAsync(key, destination);
                }

                Console.WriteLine($"Translated {status.BillableCharacters} characters into {target}");
                PrintQuotas(await translate.GetQuotas());
                return 0;
            }
            catch (Exception e) when (e is DocumentTranslationException || e is DocumentTranslationRpcException || e is RpcException
                                      || e is ArgumentException || e is IOException)
            {
                // Only the exception types listed in the filter end here; any other one escapes
                // Main.
                Console.Error.WriteLine($"Error: {e.Message}");
                return 1;
            }
        }

        private static void PrintQuotas(Quotas quotas)
        {
            Console.WriteLine($"Quotas from {quotas.BillingPeriod.Start:yyyy-MM-dd} to {quotas.BillingPeriod.End:yyyy-MM-dd}: "
                              + $"documents {quotas.Documents.Count}/{quotas.Documents.Limit}, "
                              + $"characters {quotas.Characters.Count}/{quotas.Characters.Limit}");
        }
    }
}
