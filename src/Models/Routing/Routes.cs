namespace DeepL.Models.Routing
{
    /// <summary>
    /// The addresses of the services.
    /// </summary>
    public class Routes
    {
        public string DocTransUrl { get; set; }
    }
}
