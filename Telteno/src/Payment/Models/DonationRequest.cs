/*
 * Describes a donation tied to a payment, with JSON handled by DonationRequestJsonConverter as its
 * attribute names. The two accounts and the amount are plain properties. The original reference,
 * chargeback logic and reference each go through an Option backing property, which every set
 * rebuilds, even when the value is null.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// A donation made from a payment.
    /// </summary>
    [JsonConverter(typeof(DonationRequestJsonConverter))]
    public class DonationRequest
    {
        public DonationRequest() { }

        [JsonPropertyName("donationAccount")]
        public string DonationAccount { get; set; }

        [JsonPropertyName("merchantAccount")]
        public string MerchantAccount { get; set; }

        [JsonPropertyName("modificationAmount")]
        public Amount ModificationAmount { get; set; }

        /// <summary>
        /// Hidden from editors and JSON. It holds its default until OriginalReference is first set,
        /// and after that each set, even to null, replaces it.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _OriginalReferenceOption { get; private set; }

        [JsonPropertyName("originalReference")]
        public string? OriginalReference { get { return this._OriginalReferenceOption; } set { this._OriginalReferenceOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<PlatformChargebackLogic?> _PlatformChargebackLogicOption { get; private set; }

        [JsonPropertyName("platformChargebackLogic")]
        public PlatformChargebackLogic? PlatformChargebackLogic { get { return this._PlatformChargebackLogicOption; } set { this._PlatformChargebackLogicOption = new(value); } }

        /// <summary>
        /// Follows the same pattern as _OriginalReferenceOption, here backing Reference.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ReferenceOption { get; private set; }

        [JsonPropertyName("reference")]
        public string? Reference { get { return this._ReferenceOption; } set { this._ReferenceOption = new(value); } }
    }
}
