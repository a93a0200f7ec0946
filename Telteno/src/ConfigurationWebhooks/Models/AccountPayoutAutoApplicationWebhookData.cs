/*
 * Carries the data of a payout-schedule webhook event as five string fields, each kept in a hidden
 * Option property behind a public string property. Setting a public property, null included,
 * stores a new Option built from that value. Reading it converts the stored Option back to a
 * string through an implicit conversion. JSON reading and writing go through the converter named
 * on the class.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.ConfigurationWebhooks.Models
{
    /// <summary>
    /// Details of a payout schedule applied automatically to a balance account.
    /// </summary>
    [JsonConverter(typeof(AccountPayoutAutoApplicationWebhookDataJsonConverter))]
    public class AccountPayoutAutoApplicationWebhookData
    {
        /// <summary>
        /// Leaves every Option property at its default value until a public setter runs.
        /// </summary>
        public AccountPayoutAutoApplicationWebhookData() { }

        /// <summary>
        /// Hidden from JSON and from editors, and privately settable, so only the matching public
        /// property below can replace it.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _BalanceAccountIdOption { get; private set; }

        [JsonPropertyName("balanceAccountId")]
        public string? BalanceAccountId { get { return this._BalanceAccountIdOption; } set { this._BalanceAccountIdOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _BalancePlatformOption { get; private set; }

        [JsonPropertyName("balancePlatform")]
        public string? BalancePlatform { get { return this._BalancePlatformOption; } set { this._BalancePlatformOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _BalancePlatformPayoutScheduleIdOption { get; private set; }

        [JsonPropertyName("balancePlatformPayoutScheduleId")]
        public string? BalancePlatformPayoutScheduleId { get { return this._BalancePlatformPayoutScheduleIdOption; } set { this._BalancePlatformPayoutScheduleIdOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ReasonOption { get; private set; }

        [JsonPropertyName("reason")]
        public string? Reason { get { return this._ReasonOption; } set { this._ReasonOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _TransferInstrumentIdOption { get; private set; }

        [JsonPropertyName("transferInstrumentId")]
        public string? TransferInstrumentId { get { return this._TransferInstrumentIdOption; } set { this._TransferInstrumentIdOption = new(value); } }
    }
}
