namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// How much of a limit is used.
    /// </summary>
    public class Quota
    {
        public static readonly Quota Empty = new Quota(0, 0);

        public Quota(long limit, long count)
        {
            Limit = limit;
            Count = count;
        }

        public long Limit { get; }

        public long Count { get; }
    }
}
