namespace Telteno.Core.Client
{
    /// <summary>
    /// Marks a service of the API; each holds the HttpClient it sends with.
    /// </summary>
    public interface ITeltenoApiService
    {
        System.Net.Http.HttpClient HttpClient { get; }
    }
}
