namespace Telteno.Core
{
    /// <summary>
    /// A string-valued enum of the API.
    /// </summary>
    public interface IEnum
    {
        string Value { get; }
    }
}
