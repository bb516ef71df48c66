namespace DeepL.Utilities
{
    /// <summary>
    /// Maps a value of one type to another.
    /// </summary>
    public interface IMapper<TIn, TOut>
    {
        TOut Map(TIn value);
    }
}
