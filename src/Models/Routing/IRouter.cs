namespace DeepL.Models.Routing
{
    /// <summary>
    /// Where the services are, handed in by the caller.
    /// </summary>
    public interface IRouter
    {
        Routes Routes { get; }
    }
}
