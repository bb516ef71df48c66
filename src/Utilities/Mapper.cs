namespace DeepL.Utilities
{
    /// <summary>
    /// Base class of the mappers.
    /// </summary>
    public abstract class Mapper<TIn, TOut> : IMapper<TIn, TOut>
    {
        public abstract TOut Map(TIn value);
    }
}
