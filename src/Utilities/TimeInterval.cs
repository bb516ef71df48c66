namespace DeepL.Utilities
{
    using System;

    /// <summary>
    /// A span of time from Start to End.
    /// </summary>
    public sealed class TimeInterval
    {
        public TimeInterval(DateTimeOffset start, DateTimeOffset end)
        {
            Start = start;
            End = end;
        }

        public DateTimeOffset Start { get; }

        public DateTimeOffset End { get; }
    }
}
