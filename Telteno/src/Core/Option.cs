namespace Telteno.Core
{
    /// <summary>
    /// A value that may or may not have been set, so a field that was absent stays absent when written back.
    /// </summary>
    public readonly struct Option<TType>
    {
        public Option(TType value)
        {
            Value = value;
            IsSet = true;
        }

        public bool IsSet { get; }

        public TType Value { get; }

        public static implicit operator TType(Option<TType> option) => option.Value;
    }
}
