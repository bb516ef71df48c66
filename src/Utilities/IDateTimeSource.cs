namespace DeepL.Utilities
{
    using System;

    /// <summary>
    /// The clock, handed in by the caller.
    /// </summary>
    public interface IDateTimeSource
    {
        DateTime UtcNow { get; }
    }
}
