namespace DeepL.Utilities.Logging
{
    /// <summary>
    /// The caller's log, handed in by the caller.
    /// </summary>
    public interface ILogger
    {
        void Warning(string message);
    }
}
