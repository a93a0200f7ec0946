/*
 * Holds an address for relayed-authorisation JSON, which its own converter reads and writes.
 * Country is a plain auto-property, while each of the twelve other fields keeps its value in a
 * hidden Option field that the public property reads and writes. Every setter wraps its value,
 * null included, in a new Option. So a field that went through a setter can be told apart from one
 * that never did, even when both read as null.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.RelayedAuthorizationWebhooks.Models
{
    /// <summary>
    /// An address, as sent in relayed authorisations.
    /// </summary>
    [JsonConverter(typeof(BulkAddressJsonConverter))]
    public class BulkAddress
    {
        /// <summary>
        /// Sets nothing, so each Option field stays in its default state until a setter replaces
        /// it.
        /// </summary>
        public BulkAddress() { }

        /// <summary>
        /// Country has no Option field, so an unset country and one set to null cannot be told
        /// apart.
        /// </summary>
        [JsonPropertyName("country")]
        public string? Country { get; set; }

        /// <summary>
        /// JsonIgnore keeps the backing Option out of the serialised output, and EditorBrowsable
        /// hides it from completion. Its setter is private, so only the City setter below replaces
        /// it.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _CityOption { get; private set; }

        /// <summary>
        /// The getter hands back the Option through its conversion to string?. The setter builds a
        /// new Option on every call, so setting City to null still replaces the default Option.
        /// </summary>
        [JsonPropertyName("city")]
        public string? City { get { return this._CityOption; } set { this._CityOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _CompanyOption { get; private set; }

        [JsonPropertyName("company")]
        public string? Company { get { return this._CompanyOption; } set { this._CompanyOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _EmailOption { get; private set; }

        [JsonPropertyName("email")]
        public string? Email { get { return this._EmailOption; } set { this._EmailOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _HouseNumberOrNameOption { get; private set; }

        [JsonPropertyName("houseNumberOrName")]
        public string? HouseNumberOrName { get { return this._HouseNumberOrNameOption; } set { this._HouseNumberOrNameOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _Line1Option { get; private set; }

        [JsonPropertyName("line1")]
        public string? Line1 { get { return this._Line1Option; } set { this._Line1Option = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _Line2Option { get; private set; }

        [JsonPropertyName("line2")]
        public string? Line2 { get { return this._Line2Option; } set { this._Line2Option = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _Line3Option { get; private set; }

        [JsonPropertyName("line3")]
        public string? Line3 { get { return this._Line3Option; } set { this._Line3Option = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _MobileOption { get; private set; }

        [JsonPropertyName("mobile")]
        public string? Mobile { get { return this._MobileOption; } set { this._MobileOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _NameOption { get; private set; }

        [JsonPropertyName("name")]
        public string? Name { get { return this._NameOption; } set { this._NameOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _PostalCodeOption { get; private set; }

        [JsonPropertyName("postalCode")]
        public string? PostalCode { get { return this._PostalCodeOption; } set { this._PostalCodeOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _StateOrProvinceOption { get; private set; }

        [JsonPropertyName("stateOrProvince")]
        public string? StateOrProvince { get { return this._StateOrProvinceOption; } set { this._StateOrProvinceOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _StreetOption { get; private set; }

        /// <summary>
        /// Street follows the City pattern exactly, like the other Option-backed fields above: an
        /// ignored, hidden Option with a private setter, and a public string view over it.
        /// </summary>
        [JsonPropertyName("street")]
        public string? Street { get { return this._StreetOption; } set { this._StreetOption = new(value); } }
    }
}
