namespace DeepL.Rpc.DocumentTranslation.Tests
{
    using System;

    /// <summary>
    /// The example's caller, whose warnings of a retry are counted and handed on.
    /// </summary>
    internal sealed class RetryCaller : Example.Caller, DeepL.Utilities.Logging.ILogger
    {
        public RetryCaller(string url)
            : base(url, "key")
        {
        }

        public int Warnings { get; private set; }

        public Action OnWarning { get; set; }

        void DeepL.Utilities.Logging.ILogger.Warning(string message)
        {
            Warnings++;
            OnWarning();
        }
    }
}
