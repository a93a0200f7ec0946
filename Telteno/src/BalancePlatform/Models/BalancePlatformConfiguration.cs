using System;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.BalancePlatform.Models;

/// <summary>
/// BalancePlatformConfiguration.
/// </summary>
[JsonConverter(typeof(BalancePlatformConfigurationJsonConverter))]
public class BalancePlatformConfiguration
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BalancePlatformConfiguration" /> class.
    /// </summary>
    public BalancePlatformConfiguration() { }

    /// <summary>
    /// Gets or Sets BalancePlatformId
    /// </summary>
    [JsonPropertyName("balancePlatformId")]
    public string BalancePlatformId { get; set; }

    /// <summary>
    /// The date when the automatic payout configuration is created in YYYY-MM-DDThh:mm:ss.sssZ format.
    /// </summary>
    /// <value>The date when the automatic payout configuration is created in YYYY-MM-DDThh:mm:ss.sssZ format.</value>
    [JsonPropertyName("createdAt")]
    public DateTimeOffset CreatedAt { get; set; }

    /// <summary>
    /// String created by the payout scheduler to consolidate all the balance account balance information.
    /// </summary>
    /// <value>String created by the payout scheduler to consolidate all the balance account balance information.</value>
    [JsonPropertyName("payoutScheduleDescription")]
    public string PayoutScheduleDescription { get; set; }

    /// <summary>
    /// Number of days that you want to delay the execution of the transfer instructions created per payment instrument.
    /// </summary>
    /// <value>Number of days that you want to delay the execution of the transfer instructions created per payment instrument.</value>
    [JsonPropertyName("userSettlementDelay")]
    public int UserSettlementDelay { get; set; }

    /// <summary>
    /// Gets or Sets UserSettlementTime
    /// </summary>
    [JsonPropertyName("userSettlementTime")]
    public LocalTime UserSettlementTime { get; set; }

    /// <summary>
    /// Time zone for the user settlement. The time zone is represented in the tz database format. For example, PST8PDT.
    /// </summary>
    /// <value>Time zone for the user settlement. The time zone is represented in the tz database format. For example, PST8PDT.</value>
    [JsonPropertyName("userSettlementTimeZone")]
    public string UserSettlementTimeZone { get; set; }

    /// <summary>
    /// Used to track if an optional field is set. If set, AutomaticApplication will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<bool?> _AutomaticApplicationOption { get; private set; }

    /// <summary>
    /// Automatic application of all balance account balances at the scheduled datetime.
    /// </summary>
    /// <value>Automatic application of all balance account balances at the scheduled datetime.</value>
    [JsonPropertyName("automaticApplication")]
    public bool? AutomaticApplication
    {
        // The getter relies on Option converting implicitly to its value, so an unset option reads
        // as null, the same as one explicitly set to null.
        get{ return this._AutomaticApplicationOption; }
        // Assigning through the setter, even assigning null, marks the option as set, which is
        // what WriteProperties checks before emitting the field.
        set{ this._AutomaticApplicationOption = new Option<bool?>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, CountryCode will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _CountryCodeOption { get; private set; }

    /// <summary>
    /// Used to indicate the country code of the payout schedule instructions to be executed.
    /// </summary>
    /// <value>Used to indicate the country code of the payout schedule instructions to be executed.</value>
    [JsonPropertyName("countryCode")]
    public string CountryCode
    {
        // Setting CountryCode to null still marks it as set, but the writer also requires a
        // non-null value, so a null is left out of the JSON rather than written as null.
        get{ return this._CountryCodeOption; }
        set{ this._CountryCodeOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, Currency will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _CurrencyOption { get; private set; }

    /// <summary>
    /// Balance account configuration, to be used as priority 5. Currency of the balances to be consolidated. If this is not present, balances are consolidated for each currency. When the _Balance account_ level is configured to **Implicit** and no currency is found, the transfer instruction will fail with `70_000_0034`.
    /// </summary>
    /// <value>Balance account configuration, to be used as priority 5. Currency of the balances to be consolidated. If this is not present, balances are consolidated for each currency. When the _Balance account_ level is configured to **Implicit** and no currency is found, the transfer instruction will fail with `70_000_0034`.</value>
    [JsonPropertyName("currency")]
    public string Currency
    {
        get{ return this._CurrencyOption; }
        set{ this._CurrencyOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, DefaultDescription will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _DefaultDescriptionOption { get; private set; }

    /// <summary>
    /// Balance account configuration, to be used as priority 4.  *  Required with manual identification of balances to be consolidated. When the _Balance account_ level is configured to **Explicit** and no transaction description is found, the transfer instruction will fail with `70_000_0037`.
    /// </summary>
    /// <value>Balance account configuration, to be used as priority 4.  *  Required with manual identification of balances to be consolidated. When the _Balance account_ level is configured to **Explicit** and no transaction description is found, the transfer instruction will fail with `70_000_0037`.</value>
    [JsonPropertyName("defaultDescription")]
    public string DefaultDescription
    {
        get{ return this._DefaultDescriptionOption; }
        set{ this._DefaultDescriptionOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, DefaultFrequency will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _DefaultFrequencyOption { get; private set; }

    /// <summary>
    /// Frequency of the payout for consolidating and sending all the balance information within a balance account.
    /// </summary>
    /// <value>Frequency of the payout for consolidating and sending all the balance information within a balance account.</value>
    [JsonPropertyName("defaultFrequency")]
    public string DefaultFrequency
    {
        get{ return this._DefaultFrequencyOption; }
        set{ this._DefaultFrequencyOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, DefaultFrequencyValue will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<int?> _DefaultFrequencyValueOption { get; private set; }

    /// <summary>
    /// Gets or Sets DefaultFrequencyValue
    /// </summary>
    [JsonPropertyName("defaultFrequencyValue")]
    public int? DefaultFrequencyValue
    {
        // An unset value and an explicit null both read back as null here; only
        // _DefaultFrequencyValueOption.IsSet tells them apart.
        get{ return this._DefaultFrequencyValueOption; }
        set{ this._DefaultFrequencyValueOption = new Option<int?>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, DefaultReference will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _DefaultReferenceOption { get; private set; }

    /// <summary>
    /// Balance account configuration, to be used as priority 2. Required with manual identification of balances to be consolidated. When the _Balance account_ level is configured to **Explicit** and no transfer reference is found, the transfer instruction will fail with `70_000_0036`.
    /// </summary>
    /// <value>Balance account configuration, to be used as priority 2. Required with manual identification of balances to be consolidated. When the _Balance account_ level is configured to **Explicit** and no transfer reference is found, the transfer instruction will fail with `70_000_0036`.</value>
    [JsonPropertyName("defaultReference")]
    public string DefaultReference
    {
        get{ return this._DefaultReferenceOption; }
        set{ this._DefaultReferenceOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, DefaultReferenceForBeneficiary will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _DefaultReferenceForBeneficiaryOption { get; private set; }

    /// <summary>
    /// Balance account configuration, to be used as priority 3.  * Required with manual identification of balances to be consolidated. When the _Balance account_ level is configured to **Explicit** and no transfer reference is found, the transfer instruction will fail with `70_000_0035`.
    /// </summary>
    /// <value>Balance account configuration, to be used as priority 3.  * Required with manual identification of balances to be consolidated. When the _Balance account_ level is configured to **Explicit** and no transfer reference is found, the transfer instruction will fail with `70_000_0035`.</value>
    [JsonPropertyName("defaultReferenceForBeneficiary")]
    public string DefaultReferenceForBeneficiary
    {
        get{ return this._DefaultReferenceForBeneficiaryOption; }
        set{ this._DefaultReferenceForBeneficiaryOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, Enabled will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<bool?> _EnabledOption { get; private set; }

    /// <summary>
    /// Determines whether the balance account can be used as a source of funds in transfer instructions.
    /// </summary>
    /// <value>Determines whether the balance account can be used as a source of funds in transfer instructions.</value>
    [JsonPropertyName("enabled")]
    public bool? Enabled
    {
        get{ return this._EnabledOption; }
        set{ this._EnabledOption = new Option<bool?>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, Id will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> _IdOption { get; private set; }

    /// <summary>
    /// Unique identifier of the automatic payout configuration.
    /// </summary>
    /// <value>Unique identifier of the automatic payout configuration.</value>
    [JsonPropertyName("id")]
    public string Id
    {
        get{ return this._IdOption; }
        set{ this._IdOption = new Option<string>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, MaxPayoutAmount will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<long?> _MaxPayoutAmountOption { get; private set; }

    /// <summary>
    /// Minor unit.
    /// </summary>
    /// <value>Minor unit.</value>
    [JsonPropertyName("maxPayoutAmount")]
    public long? MaxPayoutAmount
    {
        // Amounts are long minor units, so 12.34 in a two-decimal currency is held as 1234.
        get{ return this._MaxPayoutAmountOption; }
        set{ this._MaxPayoutAmountOption = new Option<long?>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, MinPayoutAmount will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<long?> _MinPayoutAmountOption { get; private set; }

    /// <summary>
    /// Minor unit.
    /// </summary>
    /// <value>Minor unit.</value>
    [JsonPropertyName("minPayoutAmount")]
    public long? MinPayoutAmount
    {
        get{ return this._MinPayoutAmountOption; }
        set{ this._MinPayoutAmountOption = new Option<long?>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, RetainedAmount will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<long?> _RetainedAmountOption { get; private set; }

    /// <summary>
    /// Gets or Sets RetainedAmount
    /// </summary>
    [JsonPropertyName("retainedAmount")]
    public long? RetainedAmount
    {
        get{ return this._RetainedAmountOption; }
        set{ this._RetainedAmountOption = new Option<long?>(value); }
    }

    /// <summary>
    /// Used to track if an optional field is set. If set, UpdatedAt will be serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<DateTimeOffset?> _UpdatedAtOption { get; private set; }

    /// <summary>
    /// The date when the automatic payout configuration is updated in YYYY-MM-DDThh:mm:ss.sssZ format.
    /// </summary>
    /// <value>The date when the automatic payout configuration is updated in YYYY-MM-DDThh:mm:ss.sssZ format.</value>
    [JsonPropertyName("updatedAt")]
    public DateTimeOffset? UpdatedAt
    {
        // Unlike CreatedAt, this is nullable and optional, so it is written only when set to a
        // non-null value.
        get{ return this._UpdatedAtOption; }
        set{ this._UpdatedAtOption = new Option<DateTimeOffset?>(value); }
    }

    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
        // The output is meant for reading, not parsing; nulls append as empty text and CreatedAt
        // uses the current culture's default format.
        var sb = new System.Text.StringBuilder();
        sb.Append("class BalancePlatformConfiguration {\n");
        sb.Append("  BalancePlatformId: ").Append(BalancePlatformId).Append("\n");
        sb.Append("  CreatedAt: ").Append(CreatedAt).Append("\n");
        sb.Append("  PayoutScheduleDescription: ").Append(PayoutScheduleDescription).Append("\n");
        sb.Append("  UserSettlementDelay: ").Append(UserSettlementDelay).Append("\n");
        sb.Append("  UserSettlementTime: ").Append(UserSettlementTime).Append("\n");
        sb.Append("  UserSettlementTimeZone: ").Append(UserSettlementTimeZone).Append("\n");
        sb.Append("  AutomaticApplication: ").Append(AutomaticApplication).Append("\n");
        sb.Append("  CountryCode: ").Append(CountryCode).Append("\n");
        sb.Append("  Currency: ").Append(Currency).Append("\n");
        sb.Append("  DefaultDescription: ").Append(DefaultDescription).Append("\n");
        sb.Append("  DefaultFrequency: ").Append(DefaultFrequency).Append("\n");
        sb.Append("  DefaultFrequencyValue: ").Append(DefaultFrequencyValue).Append("\n");
        sb.Append("  DefaultReference: ").Append(DefaultReference).Append("\n");
        sb.Append("  DefaultReferenceForBeneficiary: ").Append(DefaultReferenceForBeneficiary).Append("\n");
        sb.Append("  Enabled: ").Append(Enabled).Append("\n");
        sb.Append("  Id: ").Append(Id).Append("\n");
        sb.Append("  MaxPayoutAmount: ").Append(MaxPayoutAmount).Append("\n");
        sb.Append("  MinPayoutAmount: ").Append(MinPayoutAmount).Append("\n");
        sb.Append("  RetainedAmount: ").Append(RetainedAmount).Append("\n");
        sb.Append("  UpdatedAt: ").Append(UpdatedAt).Append("\n");
        sb.Append("}\n");
        return sb.ToString();
    }
}


/// <summary>
/// A Json converter for type <see cref="BalancePlatformConfiguration" />
/// </summary>
public class BalancePlatformConfigurationJsonConverter : JsonConverter<BalancePlatformConfiguration>
{
    /// <summary>
    /// Gets or Sets CreatedAtFormat 
    /// </summary>
    public static string CreatedAtFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

    /// <summary>
    /// Gets or Sets UpdatedAtFormat 
    /// </summary>
    public static string UpdatedAtFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

    /// <summary>
    /// Deserializes json to <see cref="BalancePlatformConfiguration" />
    /// </summary>
    /// <param name="utf8JsonReader"></param>
    /// <param name="typeToConvert"></param>
    /// <param name="jsonSerializerOptions"></param>
    /// <exception cref="JsonException"></exception>
    /// <returns></returns>
    public override BalancePlatformConfiguration Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // The depth at the opening token is recorded so the loop can tell its own closing token
        // and its own properties apart from those of nested values.
        int currentDepth = utf8JsonReader.CurrentDepth;

        // Any other starting token, including a JSON null, is rejected instead of yielding an
        // empty configuration.
        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
        {
            throw new JsonException();
        }

        // An array start is accepted, but property names are only matched when they appear one
        // level below it, and reading stops at the matching end token.
        JsonTokenType startingTokenType = utf8JsonReader.TokenType;

        Option<string> balancePlatformId = default;
        // CreatedAt is non-nullable on the model but is held as nullable here so that "not
        // present" can be told apart from a real value.
        Option<DateTimeOffset?> createdAt = default;
        Option<string> payoutScheduleDescription = default;
        Option<int?> userSettlementDelay = default;
        Option<LocalTime> userSettlementTime = default;
        Option<string> userSettlementTimeZone = default;
        Option<bool?> automaticApplication = default;
        Option<string> countryCode = default;
        Option<string> currency = default;
        Option<string> defaultDescription = default;
        Option<string> defaultFrequency = default;
        Option<int?> defaultFrequencyValue = default;
        Option<string> defaultReference = default;
        Option<string> defaultReferenceForBeneficiary = default;
        Option<bool?> enabled = default;
        Option<string> id = default;
        Option<long?> maxPayoutAmount = default;
        Option<long?> minPayoutAmount = default;
        Option<long?> retainedAmount = default;
        Option<DateTimeOffset?> updatedAt = default;

        // Property values at deeper levels are passed over token by token, so nested objects under
        // unknown names are skipped without a separate skip call.
        while (utf8JsonReader.Read())
        {
            if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            // The depth check keeps properties of nested objects from matching top-level names
            // such as "id".
            if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
            {
                var utf8JsonReaderPropertyName = utf8JsonReader.GetString();
                // This advances from the property name to its value, so every case below reads the
                // value token.
                utf8JsonReader.Read();
                switch (utf8JsonReaderPropertyName)
                {
                    case "balancePlatformId":
                        // A JSON null gives a set option holding null, which later assigns null to
                        // the property.
                        balancePlatformId = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "createdAt":
                        // A JSON null here makes Deserialize<DateTimeOffset> throw, since the
                        // target type is not nullable.
                        createdAt = new Option<DateTimeOffset?>(JsonSerializer.Deserialize<DateTimeOffset>(ref utf8JsonReader, jsonSerializerOptions));
                        break;
                    case "payoutScheduleDescription":
                        payoutScheduleDescription = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "userSettlementDelay":
                        // A JSON null is accepted here, but because UserSettlementDelay is a plain
                        // int, assigning .Value.Value afterwards throws for that case.
                        userSettlementDelay = new Option<int?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (int?)null : utf8JsonReader.GetInt32());
                        break;
                    case "userSettlementTime":
                        // LocalTime is read through the serializer options, so its JSON form
                        // depends on whatever converter those options supply.
                        userSettlementTime = new Option<LocalTime>(JsonSerializer.Deserialize<LocalTime>(ref utf8JsonReader, jsonSerializerOptions));
                        break;
                    case "userSettlementTimeZone":
                        userSettlementTimeZone = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "automaticApplication":
                        // Only true or false tokens are accepted; GetBoolean throws for strings
                        // such as "true".
                        automaticApplication = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                        break;
                    case "countryCode":
                        countryCode = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "currency":
                        currency = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "defaultDescription":
                        defaultDescription = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "defaultFrequency":
                        defaultFrequency = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "defaultFrequencyValue":
                        defaultFrequencyValue = new Option<int?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (int?)null : utf8JsonReader.GetInt32());
                        break;
                    case "defaultReference":
                        defaultReference = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "defaultReferenceForBeneficiary":
                        defaultReferenceForBeneficiary = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "enabled":
                        enabled = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                        break;
                    case "id":
                        id = new Option<string>(utf8JsonReader.GetString());
                        break;
                    case "maxPayoutAmount":
                        // GetInt64 throws for numbers with a fraction or outside the long range,
                        // as well as for quoted numbers.
                        maxPayoutAmount = new Option<long?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (long?)null : utf8JsonReader.GetInt64());
                        break;
                    case "minPayoutAmount":
                        minPayoutAmount = new Option<long?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (long?)null : utf8JsonReader.GetInt64());
                        break;
                    case "retainedAmount":
                        retainedAmount = new Option<long?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (long?)null : utf8JsonReader.GetInt64());
                        break;
                    case "updatedAt":
                        // This parses with the serializer's default DateTimeOffset handling, not
                        // UpdatedAtFormat, so reading and writing formats are not required to
                        // match.
                        updatedAt = new Option<DateTimeOffset?>(JsonSerializer.Deserialize<DateTimeOffset>(ref utf8JsonReader, jsonSerializerOptions));
                        break;
                    // Unknown properties are ignored, so payloads with new fields still read.
                    default:
                        break;
                }
            }
        }

        // Fields absent from the JSON are left untouched, so non-optional ones keep their type
        // defaults, such as DateTimeOffset.MinValue and 0.
        BalancePlatformConfiguration balancePlatformConfiguration = new BalancePlatformConfiguration();

        if (balancePlatformId.IsSet)
            balancePlatformConfiguration.BalancePlatformId = balancePlatformId.Value;

        if (createdAt.IsSet)
            balancePlatformConfiguration.CreatedAt = createdAt.Value.Value;

        if (payoutScheduleDescription.IsSet)
            balancePlatformConfiguration.PayoutScheduleDescription = payoutScheduleDescription.Value;

        // This throws InvalidOperationException when the JSON held an explicit null for
        // userSettlementDelay.
        if (userSettlementDelay.IsSet)
            balancePlatformConfiguration.UserSettlementDelay = userSettlementDelay.Value.Value;

        if (userSettlementTime.IsSet)
            balancePlatformConfiguration.UserSettlementTime = userSettlementTime.Value;

        if (userSettlementTimeZone.IsSet)
            balancePlatformConfiguration.UserSettlementTimeZone = userSettlementTimeZone.Value;

        // Going through the property setter keeps the option set even for a null, which the writer
        // then leaves out.
        if (automaticApplication.IsSet)
            balancePlatformConfiguration.AutomaticApplication = automaticApplication.Value;

        if (countryCode.IsSet)
            balancePlatformConfiguration.CountryCode = countryCode.Value;

        if (currency.IsSet)
            balancePlatformConfiguration.Currency = currency.Value;

        if (defaultDescription.IsSet)
            balancePlatformConfiguration.DefaultDescription = defaultDescription.Value;

        if (defaultFrequency.IsSet)
            balancePlatformConfiguration.DefaultFrequency = defaultFrequency.Value;

        if (defaultFrequencyValue.IsSet)
            balancePlatformConfiguration.DefaultFrequencyValue = defaultFrequencyValue.Value;

        if (defaultReference.IsSet)
            balancePlatformConfiguration.DefaultReference = defaultReference.Value;

        if (defaultReferenceForBeneficiary.IsSet)
            balancePlatformConfiguration.DefaultReferenceForBeneficiary = defaultReferenceForBeneficiary.Value;

        if (enabled.IsSet)
            balancePlatformConfiguration.Enabled = enabled.Value;

        if (id.IsSet)
            balancePlatformConfiguration.Id = id.Value;

        if (maxPayoutAmount.IsSet)
            balancePlatformConfiguration.MaxPayoutAmount = maxPayoutAmount.Value;

        if (minPayoutAmount.IsSet)
            balancePlatformConfiguration.MinPayoutAmount = minPayoutAmount.Value;

        if (retainedAmount.IsSet)
            balancePlatformConfiguration.RetainedAmount = retainedAmount.Value;

        if (updatedAt.IsSet)
            balancePlatformConfiguration.UpdatedAt = updatedAt.Value;

        return balancePlatformConfiguration;
    }

    /// <summary>
    /// Serializes a <see cref="BalancePlatformConfiguration" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="balancePlatformConfiguration"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, BalancePlatformConfiguration balancePlatformConfiguration, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();

        // The writing of properties is kept separate from the object braces, so WriteProperties
        // can add these fields to an object that another writer has already opened.
        WriteProperties(writer, balancePlatformConfiguration, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="BalancePlatformConfiguration" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="balancePlatformConfiguration"></param>
    /// <param name="jsonSerializerOptions"></param>
    public void WriteProperties(Utf8JsonWriter writer, BalancePlatformConfiguration balancePlatformConfiguration, JsonSerializerOptions jsonSerializerOptions)
    {
        // Required fields are not tracked with Option; they are left out only when they are null.
        if (balancePlatformConfiguration.BalancePlatformId != null)
            writer.WriteString("balancePlatformId", balancePlatformConfiguration.BalancePlatformId);

        // CreatedAt is always written, even when it was never set, in which case
        // DateTimeOffset.MinValue goes out; the format keeps seven fractional digits and the
        // offset, for example 2024-01-05T10:00:00.0000000+00:00.
        writer.WriteString("createdAt", balancePlatformConfiguration.CreatedAt.ToString(CreatedAtFormat));

        if (balancePlatformConfiguration.PayoutScheduleDescription != null)
            writer.WriteString("payoutScheduleDescription", balancePlatformConfiguration.PayoutScheduleDescription);

        // This is always written, with 0 when the value was never assigned.
        writer.WriteNumber("userSettlementDelay", balancePlatformConfiguration.UserSettlementDelay);

        // The name and the value are written separately, so the serializer's LocalTime converter
        // produces the value itself.
        writer.WritePropertyName("userSettlementTime");
        JsonSerializer.Serialize(writer, balancePlatformConfiguration.UserSettlementTime, jsonSerializerOptions);
        if (balancePlatformConfiguration.UserSettlementTimeZone != null)
            writer.WriteString("userSettlementTimeZone", balancePlatformConfiguration.UserSettlementTimeZone);

        // Both checks are needed; a field set explicitly to null is left out instead of written as
        // a JSON null.
        if (balancePlatformConfiguration._AutomaticApplicationOption.IsSet)
            if (balancePlatformConfiguration._AutomaticApplicationOption.Value != null)
                writer.WriteBoolean("automaticApplication", balancePlatformConfiguration._AutomaticApplicationOption.Value!.Value);

        // Both conditions apply because the setter marks the option as set even when it is given
        // null.
        if (balancePlatformConfiguration._CountryCodeOption.IsSet && balancePlatformConfiguration.CountryCode != null)
            writer.WriteString("countryCode", balancePlatformConfiguration.CountryCode);

        if (balancePlatformConfiguration._CurrencyOption.IsSet && balancePlatformConfiguration.Currency != null)
            writer.WriteString("currency", balancePlatformConfiguration.Currency);

        if (balancePlatformConfiguration._DefaultDescriptionOption.IsSet && balancePlatformConfiguration.DefaultDescription != null)
            writer.WriteString("defaultDescription", balancePlatformConfiguration.DefaultDescription);

        if (balancePlatformConfiguration._DefaultFrequencyOption.IsSet && balancePlatformConfiguration.DefaultFrequency != null)
            writer.WriteString("defaultFrequency", balancePlatformConfiguration.DefaultFrequency);

        if (balancePlatformConfiguration._DefaultFrequencyValueOption.IsSet)
            if (balancePlatformConfiguration._DefaultFrequencyValueOption.Value != null)
                writer.WriteNumber("defaultFrequencyValue", balancePlatformConfiguration._DefaultFrequencyValueOption.Value!.Value);

        if (balancePlatformConfiguration._DefaultReferenceOption.IsSet && balancePlatformConfiguration.DefaultReference != null)
            writer.WriteString("defaultReference", balancePlatformConfiguration.DefaultReference);

        if (balancePlatformConfiguration._DefaultReferenceForBeneficiaryOption.IsSet && balancePlatformConfiguration.DefaultReferenceForBeneficiary != null)
            writer.WriteString("defaultReferenceForBeneficiary", balancePlatformConfiguration.DefaultReferenceForBeneficiary);

        if (balancePlatformConfiguration._EnabledOption.IsSet)
            if (balancePlatformConfiguration._EnabledOption.Value != null)
                writer.WriteBoolean("enabled", balancePlatformConfiguration._EnabledOption.Value!.Value);

        if (balancePlatformConfiguration._IdOption.IsSet && balancePlatformConfiguration.Id != null)
            writer.WriteString("id", balancePlatformConfiguration.Id);

        if (balancePlatformConfiguration._MaxPayoutAmountOption.IsSet)
            if (balancePlatformConfiguration._MaxPayoutAmountOption.Value != null)
                writer.WriteNumber("maxPayoutAmount", balancePlatformConfiguration._MaxPayoutAmountOption.Value!.Value);

        if (balancePlatformConfiguration._MinPayoutAmountOption.IsSet)
            if (balancePlatformConfiguration._MinPayoutAmountOption.Value != null)
                writer.WriteNumber("minPayoutAmount", balancePlatformConfiguration._MinPayoutAmountOption.Value!.Value);

        if (balancePlatformConfiguration._RetainedAmountOption.IsSet)
            if (balancePlatformConfiguration._RetainedAmountOption.Value != null)
                writer.WriteNumber("retainedAmount", balancePlatformConfiguration._RetainedAmountOption.Value!.Value);

        if (balancePlatformConfiguration._UpdatedAtOption.IsSet)
            if (balancePlatformConfiguration._UpdatedAtOption.Value != null)
                writer.WriteString("updatedAt", balancePlatformConfiguration._UpdatedAtOption.Value.Value.ToString(UpdatedAtFormat));
    }
}
