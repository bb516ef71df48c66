namespace DeepL.Rpc.Channel
{
    /// <summary>
    /// Sets up the proxy before the first channel is made, handed in by the caller.
    /// </summary>
    public interface IGrpcProxyInitializer
    {
        void Initialize();
    }
}
