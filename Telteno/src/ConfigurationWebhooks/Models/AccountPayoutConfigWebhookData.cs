using System;
using Telteno.Core;
using System.Text;
using System.Text.Json.Serialization;
using System.ComponentModel;

namespace Telteno.ConfigurationWebhooks.Models
{
    /// <summary>
    /// Additional details about the account payout.
    /// </summary>
    [JsonConverter(typeof(AccountPayoutConfigWebhookDataJsonConverter))]
    public class AccountPayoutConfigWebhookData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountPayoutConfigWebhookData" /> class.
        /// </summary>
        public AccountPayoutConfigWebhookData() { }
        /// <summary>
        /// The unique identifier of the balance account associated with your user.
        /// </summary>
        /// <value>The unique identifier of the balance account associated with your user.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _BalanceAccountIdOption { get; private set; }
        /// <summary>
        /// The unique identifier of the balance account associated with your user.
        /// </summary>
        /// <value>The unique identifier of the balance account associated with your user.</value>
        [JsonPropertyName("balanceAccountId")]
        public string? BalanceAccountId { get { return this._BalanceAccountIdOption; } set { this._BalanceAccountIdOption = new(value); } }

        /// <summary>
        /// The unique identifier of the balance account payout schedule to be used for payouts.
        /// </summary>
        /// <value>The unique identifier of the balance account payout schedule to be used for payouts.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _BalanceAccountPayoutScheduleIdOption { get; private set; }
        /// <summary>
        /// The unique identifier of the balance account payout schedule to be used for payouts.
        /// </summary>
        /// <value>The unique identifier of the balance account payout schedule to be used for payouts.</value>
        [JsonPropertyName("balanceAccountPayoutScheduleId")]
        public string? BalanceAccountPayoutScheduleId { get { return this._BalanceAccountPayoutScheduleIdOption; } set { this._BalanceAccountPayoutScheduleIdOption = new(value); } }

        /// <summary>
        /// The unique identifier of the balance platform.
        /// </summary>
        /// <value>The unique identifier of the balance platform.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _BalancePlatformOption { get; private set; }
        /// <summary>
        /// The unique identifier of the balance platform.
        /// </summary>
        /// <value>The unique identifier of the balance platform.</value>
        [JsonPropertyName("balancePlatform")]
        public string? BalancePlatform { get { return this._BalancePlatformOption; } set { this._BalancePlatformOption = new(value); } }

        /// <summary>
        /// The currency of the scheduled payout. Either the currency of the balance account&#x60;balanceAccountId&#x60;), or the currency of the specified transfer instrument (&#x60;transferInstrumentId&#x60;).
        /// </summary>
        /// <value>The currency of the scheduled payout. Either the currency of the balance account&#x60;balanceAccountId&#x60;), or the currency of the specified transfer instrument (&#x60;transferInstrumentId&#x60;).</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _CurrencyOption { get; private set; }
        /// <summary>
        /// The currency of the scheduled payout. Either the currency of the balance account&#x60;balanceAccountId&#x60;), or the currency of the specified transfer instrument (&#x60;transferInstrumentId&#x60;).
        /// </summary>
        /// <value>The currency of the scheduled payout. Either the currency of the balance account&#x60;balanceAccountId&#x60;), or the currency of the specified transfer instrument (&#x60;transferInstrumentId&#x60;).</value>
        [JsonPropertyName("currency")]
        public string? Currency { get { return this._CurrencyOption; } set { this._CurrencyOption = new(value); } }

        /// <summary>
        /// Your description for the scheduled payout, maximum 300 characters.
        /// </summary>
        /// <value>Your description for the scheduled payout, maximum 300 characters.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _DescriptionOption { get; private set; }
        /// <summary>
        /// Your description for the scheduled payout, maximum 300 characters.
        /// </summary>
        /// <value>Your description for the scheduled payout, maximum 300 characters.</value>
        [JsonPropertyName("description")]
        public string? Description { get { return this._DescriptionOption; } set { this._DescriptionOption = new(value); } }

        /// <summary>
        /// Indicates if the payout scheduled is enabled.
        /// </summary>
        /// <value>Indicates if the payout scheduled is enabled.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _EnabledOption { get; private set; }
        /// <summary>
        /// Indicates if the payout scheduled is enabled.
        /// </summary>
        /// <value>Indicates if the payout scheduled is enabled.</value>
        [JsonPropertyName("enabled")]
        public bool? Enabled { get { return this._EnabledOption; } set { this._EnabledOption = new(value); } }

        /// <summary>
        /// The frequency with which the scheduled payout is executed.
        /// </summary>
        /// <value>The frequency with which the scheduled payout is executed.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _FrequencyOption { get; private set; }
        /// <summary>
        /// The frequency with which the scheduled payout is executed.
        /// </summary>
        /// <value>The frequency with which the scheduled payout is executed.</value>
        [JsonPropertyName("frequency")]
        public string? Frequency { get { return this._FrequencyOption; } set { this._FrequencyOption = new(value); } }

        /// <summary>
        /// The number of days between processing scheduled payouts. Mandatory if the &#x60;frequency&#x60; is &#x60;custom&#x60;. For example, a value of **15** means the scheduled payout is executed every 15 days.
        /// </summary>
        /// <value>The number of days between processing scheduled payouts. Mandatory if the &#x60;frequency&#x60; is &#x60;custom&#x60;. For example, a value of **15** means the scheduled payout is executed every 15 days.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> _FrequencyValueOption { get; private set; }
        /// <summary>
        /// The number of days between processing scheduled payouts. Mandatory if the &#x60;frequency&#x60; is &#x60;custom&#x60;. For example, a value of **15** means the scheduled payout is executed every 15 days.
        /// </summary>
        /// <value>The number of days between processing scheduled payouts. Mandatory if the &#x60;frequency&#x60; is &#x60;custom&#x60;. For example, a value of **15** means the scheduled payout is executed every 15 days.</value>
        [JsonPropertyName("frequencyValue")]
        public int? FrequencyValue { get { return this._FrequencyValueOption; } set { this._FrequencyValueOption = new(value); } }

        /// <summary>
        /// The total amount of the scheduled payout. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.
        /// </summary>
        /// <value>The total amount of the scheduled payout. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<long?> _MaxPayoutAmountOption { get; private set; }
        /// <summary>
        /// The total amount of the scheduled payout. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.
        /// </summary>
        /// <value>The total amount of the scheduled payout. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.</value>
        [JsonPropertyName("maxPayoutAmount")]
        public long? MaxPayoutAmount { get { return this._MaxPayoutAmountOption; } set { this._MaxPayoutAmountOption = new(value); } }

        /// <summary>
        /// The minimum amount of the balance account before sweeping. The surplus is transferred according to the configured &#x60;sweeps&#x60;.
        /// </summary>
        /// <value>The minimum amount of the balance account before sweeping. The surplus is transferred according to the configured &#x60;sweeps&#x60;.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<long?> _MinPayoutAmountOption { get; private set; }
        /// <summary>
        /// The minimum amount of the balance account before sweeping. The surplus is transferred according to the configured &#x60;sweeps&#x60;.
        /// </summary>
        /// <value>The minimum amount of the balance account before sweeping. The surplus is transferred according to the configured &#x60;sweeps&#x60;.</value>
        [JsonPropertyName("minPayoutAmount")]
        public long? MinPayoutAmount { get { return this._MinPayoutAmountOption; } set { this._MinPayoutAmountOption = new(value); } }

        /// <summary>
        /// Your reference for the scheduled payout, maximum 150 characters.
        /// </summary>
        /// <value>Your reference for the scheduled payout, maximum 150 characters.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ReferenceOption { get; private set; }
        /// <summary>
        /// Your reference for the scheduled payout, maximum 150 characters.
        /// </summary>
        /// <value>Your reference for the scheduled payout, maximum 150 characters.</value>
        [JsonPropertyName("reference")]
        public string? Reference { get { return this._ReferenceOption; } set { this._ReferenceOption = new(value); } }

        /// <summary>
        /// A reference that is sent to the beneficiary, maximum 140 characters.
        /// </summary>
        /// <value>A reference that is sent to the beneficiary, maximum 140 characters.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ReferenceForBeneficiaryOption { get; private set; }
        /// <summary>
        /// A reference that is sent to the beneficiary, maximum 140 characters.
        /// </summary>
        /// <value>A reference that is sent to the beneficiary, maximum 140 characters.</value>
        [JsonPropertyName("referenceForBeneficiary")]
        public string? ReferenceForBeneficiary { get { return this._ReferenceForBeneficiaryOption; } set { this._ReferenceForBeneficiaryOption = new(value); } }

        /// <summary>
        /// The amount to leave in the balance account after the sweep. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.
        /// </summary>
        /// <value>The amount to leave in the balance account after the sweep. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<long?> _RetainedAmountOption { get; private set; }
        /// <summary>
        /// The amount to leave in the balance account after the sweep. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.
        /// </summary>
        /// <value>The amount to leave in the balance account after the sweep. Use either &#x60;onlyRetainedAmount&#x60;or &#x60;retainedAmount&#x60;, but not both.</value>
        [JsonPropertyName("retainedAmount")]
        public long? RetainedAmount { get { return this._RetainedAmountOption; } set { this._RetainedAmountOption = new(value); } }

        /// <summary>
        /// The local time of day at which the sales day ends, in the `hh:mm` format.
        /// </summary>
        /// <value>The local time of day at which the sales day ends, in the `hh:mm` format.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _SalesDayClosingTimeOption { get; private set; }
        /// <summary>
        /// The local time of day at which the sales day ends, in the `hh:mm` format.
        /// </summary>
        /// <value>The local time of day at which the sales day ends, in the `hh:mm` format.</value>
        [JsonPropertyName("salesDayClosingTime")]
        public string? SalesDayClosingTime { get { return this._SalesDayClosingTimeOption; } set { this._SalesDayClosingTimeOption = new(value); } }

        /// <summary>
        /// The unique identifier of the transfer instrument that receives the payouts. Mandatory if sweeps have not been configured.
        /// </summary>
        /// <value>The unique identifier of the transfer instrument that receives the payouts. Mandatory if sweeps have not been configured.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _TransferInstrumentIdOption { get; private set; }
        /// <summary>
        /// The unique identifier of the transfer instrument that receives the payouts. Mandatory if sweeps have not been configured.
        /// </summary>
        /// <value>The unique identifier of the transfer instrument that receives the payouts. Mandatory if sweeps have not been configured.</value>
        [JsonPropertyName("transferInstrumentId")]
        public string? TransferInstrumentId { get { return this._TransferInstrumentIdOption; } set { this._TransferInstrumentIdOption = new(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each property is written on its own line, in declaration order, with a two-space
            // indent. StringBuilder.Append writes nothing for a null value, so an unset or null
            // field shows as its label followed by nothing, for example "  Currency: ". A bool?
            // such as Enabled appears as True or False. The wire names used in JSON are not used
            // here; these are the C# property names.
            StringBuilder sb = new StringBuilder();
            // The header and the closing brace frame the output. This text is meant for reading
            // only and is not JSON, so nothing should parse it back.
            sb.Append("class AccountPayoutConfigWebhookData {\n");
            sb.Append("  BalanceAccountId: ").Append(BalanceAccountId).Append("\n");
            sb.Append("  BalanceAccountPayoutScheduleId: ").Append(BalanceAccountPayoutScheduleId).Append("\n");
            sb.Append("  BalancePlatform: ").Append(BalancePlatform).Append("\n");
            sb.Append("  Currency: ").Append(Currency).Append("\n");
            sb.Append("  Description: ").Append(Description).Append("\n");
            sb.Append("  Enabled: ").Append(Enabled).Append("\n");
            sb.Append("  Frequency: ").Append(Frequency).Append("\n");
            sb.Append("  FrequencyValue: ").Append(FrequencyValue).Append("\n");
            // Amounts are appended as plain integers with no currency formatting. For example, a
            // MaxPayoutAmount of 1500 prints as "  MaxPayoutAmount: 1500".
            sb.Append("  MaxPayoutAmount: ").Append(MaxPayoutAmount).Append("\n");
            sb.Append("  MinPayoutAmount: ").Append(MinPayoutAmount).Append("\n");
            sb.Append("  Reference: ").Append(Reference).Append("\n");
            sb.Append("  ReferenceForBeneficiary: ").Append(ReferenceForBeneficiary).Append("\n");
            sb.Append("  RetainedAmount: ").Append(RetainedAmount).Append("\n");
            sb.Append("  SalesDayClosingTime: ").Append(SalesDayClosingTime).Append("\n");
            sb.Append("  TransferInstrumentId: ").Append(TransferInstrumentId).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
