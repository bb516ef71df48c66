namespace DeepL.Rpc.Channel
{
    using Grpc.Core;

    /// <summary>
    /// The headers sent with each call, handed in by the caller.
    /// </summary>
    public interface IMetadataProvider
    {
        Metadata GetMetadata();
    }
}
