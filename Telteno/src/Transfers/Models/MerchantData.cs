/*
 * Holds a transfer's merchant details, with JSON handled by the MerchantDataJsonConverter named on
 * the class. Each public property keeps its value in a matching Option property. Reading a public
 * property converts the stored Option back to the plain type. Writing one wraps the given value in
 * a new Option.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// The merchant of a transfer.
    /// </summary>
    [JsonConverter(typeof(MerchantDataJsonConverter))]
    public class MerchantData
    {
        public MerchantData() { }

        /// <summary>
        /// The Option is hidden from JSON and from editor completion, and only AcquirerId's setter
        /// can replace it; every member below repeats this pattern.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _AcquirerIdOption { get; private set; }

        [JsonPropertyName("acquirerId")]
        public string AcquirerId { get { return this._AcquirerIdOption; } set { this._AcquirerIdOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _MccOption { get; private set; }

        [JsonPropertyName("mcc")]
        public string Mcc { get { return this._MccOption; } set { this._MccOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _MerchantIdOption { get; private set; }

        [JsonPropertyName("merchantId")]
        public string MerchantId { get { return this._MerchantIdOption; } set { this._MerchantIdOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<NameLocation> _NameLocationOption { get; private set; }

        [JsonPropertyName("nameLocation")]
        public NameLocation NameLocation { get { return this._NameLocationOption; } set { this._NameLocationOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _PostalCodeOption { get; private set; }

        [JsonPropertyName("postalCode")]
        public string PostalCode { get { return this._PostalCodeOption; } set { this._PostalCodeOption = new(value); } }
    }
}
