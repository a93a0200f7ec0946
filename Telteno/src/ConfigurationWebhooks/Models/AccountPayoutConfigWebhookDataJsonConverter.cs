/*
 * Converts the account payout configuration webhook data model to and from JSON with
 * System.Text.Json. Read scans one object and keeps the fifteen recognised properties found
 * directly under it in local Option values of string, bool, int or long. Once the closing token is
 * reached, it copies only those that were found onto a new model. Write wraps WriteProperties in
 * an object. WriteProperties emits each property in a fixed order only if its backing option is
 * set and its value is not null, so properties never assigned and null values are both left out.
 */
using Telteno.Core;
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.ConfigurationWebhooks.Models
{
    /// <summary>
    /// A custom JSON converter for the <see cref="AccountPayoutConfigWebhookData"/> object
    /// </summary>
    public class AccountPayoutConfigWebhookDataJsonConverter : JsonConverter<AccountPayoutConfigWebhookData>
    {
        /// <summary>
        /// Deserializes json to <see cref="AccountPayoutConfigWebhookData" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override AccountPayoutConfigWebhookData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Records the depth of the starting token; top-level property names sit one level
            // deeper and the matching end token returns to this depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Anything but an object or array start, for example a number or null, raises
            // JsonException before any property is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Saved so the loop knows whether to stop on EndObject or on EndArray.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Defaults stand for properties not yet met; only a matching name replaces one, and
            // the IsSet checks after the loop use that to decide which setters to call.
            Option<string?> balanceAccountId = default;
            Option<string?> balanceAccountPayoutScheduleId = default;
            Option<string?> balancePlatform = default;
            Option<string?> currency = default;
            Option<string?> description = default;
            Option<bool?> enabled = default;
            Option<string?> frequency = default;
            Option<int?> frequencyValue = default;
            Option<long?> maxPayoutAmount = default;
            Option<long?> minPayoutAmount = default;
            Option<string?> reference = default;
            Option<string?> referenceForBeneficiary = default;
            Option<long?> retainedAmount = default;
            Option<string?> salesDayClosingTime = default;
            Option<string?> transferInstrumentId = default;

            // The two checks below end the loop on the token that closes the starting value,
            // leaving the reader there as System.Text.Json requires of a converter's Read.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // An array start is read through to its end; since elements of an array are not
                // property names at this depth, such input yields a model with no properties set.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // The depth test limits capture to the object's own names: with the start at depth
                // 0, a name at depth 1 is taken, while one inside a nested value at depth 2 is
                // skipped.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token that every case below reads from.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "balanceAccountId":
                            // GetString yields null for a JSON null, which still counts as set; a
                            // non-string token such as 12 makes GetString throw
                            // InvalidOperationException.
                            balanceAccountId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "balanceAccountPayoutScheduleId":
                            balanceAccountPayoutScheduleId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "balancePlatform":
                            balancePlatform = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "currency":
                            currency = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "description":
                            description = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "enabled":
                            // The null token is checked first so that "enabled": null gives a set
                            // option holding null rather than reaching GetBoolean, which throws
                            // for anything but true or false.
                            enabled = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? null : utf8JsonReader.GetBoolean());
                            break;
                        case "frequency":
                            frequency = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "frequencyValue":
                            // GetInt32 accepts only integers that fit in an int: 15 becomes 15,
                            // while 1.5 or a value beyond the Int32 range throws FormatException.
                            frequencyValue = new Option<int?>(utf8JsonReader.TokenType == JsonTokenType.Null ? null : utf8JsonReader.GetInt32());
                            break;
                        case "maxPayoutAmount":
                            // Amounts are read as 64-bit integers, so a value such as 5000000000
                            // that would overflow an int is kept; a fraction still throws
                            // FormatException.
                            maxPayoutAmount = new Option<long?>(utf8JsonReader.TokenType == JsonTokenType.Null ? null : utf8JsonReader.GetInt64());
                            break;
                        case "minPayoutAmount":
                            minPayoutAmount = new Option<long?>(utf8JsonReader.TokenType == JsonTokenType.Null ? null : utf8JsonReader.GetInt64());
                            break;
                        case "reference":
                            reference = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "referenceForBeneficiary":
                            referenceForBeneficiary = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "retainedAmount":
                            retainedAmount = new Option<long?>(utf8JsonReader.TokenType == JsonTokenType.Null ? null : utf8JsonReader.GetInt64());
                            break;
                        case "salesDayClosingTime":
                            salesDayClosingTime = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "transferInstrumentId":
                            transferInstrumentId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        // Unrecognised names are dropped; an object or array value under them is
                        // walked by the outer loop, and the depth test keeps its inner names from
                        // matching the cases above.
                        default:
                            break;
                    }
                }
            }

            // The model starts with every option unset; the setters below mark only the properties
            // that appeared in the JSON.
            AccountPayoutConfigWebhookData accountPayoutConfigWebhookData = new AccountPayoutConfigWebhookData();

            // The setter wraps the value in a new option, so even a captured null leaves the
            // property marked as set.
            if (balanceAccountId.IsSet)
                accountPayoutConfigWebhookData.BalanceAccountId = balanceAccountId.Value;

            if (balanceAccountPayoutScheduleId.IsSet)
                accountPayoutConfigWebhookData.BalanceAccountPayoutScheduleId = balanceAccountPayoutScheduleId.Value;

            if (balancePlatform.IsSet)
                accountPayoutConfigWebhookData.BalancePlatform = balancePlatform.Value;

            if (currency.IsSet)
                accountPayoutConfigWebhookData.Currency = currency.Value;

            if (description.IsSet)
                accountPayoutConfigWebhookData.Description = description.Value;

            // enabled.Value is a bool? and goes straight to the nullable property, keeping a JSON
            // null as null instead of false.
            if (enabled.IsSet)
                accountPayoutConfigWebhookData.Enabled = enabled.Value;

            if (frequency.IsSet)
                accountPayoutConfigWebhookData.Frequency = frequency.Value;

            if (frequencyValue.IsSet)
                accountPayoutConfigWebhookData.FrequencyValue = frequencyValue.Value;

            if (maxPayoutAmount.IsSet)
                accountPayoutConfigWebhookData.MaxPayoutAmount = maxPayoutAmount.Value;

            if (minPayoutAmount.IsSet)
                accountPayoutConfigWebhookData.MinPayoutAmount = minPayoutAmount.Value;

            if (reference.IsSet)
                accountPayoutConfigWebhookData.Reference = reference.Value;

            if (referenceForBeneficiary.IsSet)
                accountPayoutConfigWebhookData.ReferenceForBeneficiary = referenceForBeneficiary.Value;

            if (retainedAmount.IsSet)
                accountPayoutConfigWebhookData.RetainedAmount = retainedAmount.Value;

            if (salesDayClosingTime.IsSet)
                accountPayoutConfigWebhookData.SalesDayClosingTime = salesDayClosingTime.Value;

            if (transferInstrumentId.IsSet)
                accountPayoutConfigWebhookData.TransferInstrumentId = transferInstrumentId.Value;

            return accountPayoutConfigWebhookData;
        }

        /// <summary>
        /// Serializes a <see cref="AccountPayoutConfigWebhookData"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="accountPayoutConfigWebhookData"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, AccountPayoutConfigWebhookData accountPayoutConfigWebhookData, JsonSerializerOptions jsonSerializerOptions)
        {
            // Opening and closing the object here is what turns the bare name-value pairs of
            // WriteProperties into one JSON object.
            writer.WriteStartObject();

            // Every property goes between the two writer calls, in the order WriteProperties
            // checks them.
            WriteProperties(writer, accountPayoutConfigWebhookData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes a <see cref="AccountPayoutConfigWebhookData"/>'s properties
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="accountPayoutConfigWebhookData"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, AccountPayoutConfigWebhookData accountPayoutConfigWebhookData, JsonSerializerOptions jsonSerializerOptions)
        {
            // Strings are skipped when unset or null: a model read from {"currency": null} has
            // Currency set to null, and writing it back omits currency rather than emitting null.
            if (accountPayoutConfigWebhookData._BalanceAccountIdOption.IsSet && accountPayoutConfigWebhookData.BalanceAccountId != null)
                writer.WriteString("balanceAccountId", accountPayoutConfigWebhookData.BalanceAccountId);

            if (accountPayoutConfigWebhookData._BalanceAccountPayoutScheduleIdOption.IsSet && accountPayoutConfigWebhookData.BalanceAccountPayoutScheduleId != null)
                writer.WriteString("balanceAccountPayoutScheduleId", accountPayoutConfigWebhookData.BalanceAccountPayoutScheduleId);

            if (accountPayoutConfigWebhookData._BalancePlatformOption.IsSet && accountPayoutConfigWebhookData.BalancePlatform != null)
                writer.WriteString("balancePlatform", accountPayoutConfigWebhookData.BalancePlatform);

            if (accountPayoutConfigWebhookData._CurrencyOption.IsSet && accountPayoutConfigWebhookData.Currency != null)
                writer.WriteString("currency", accountPayoutConfigWebhookData.Currency);

            if (accountPayoutConfigWebhookData._DescriptionOption.IsSet && accountPayoutConfigWebhookData.Description != null)
                writer.WriteString("description", accountPayoutConfigWebhookData.Description);

            // Nullable value types need both checks: IsSet for presence, then a non-null Value
            // before unwrapping it with .Value for WriteBoolean.
            if (accountPayoutConfigWebhookData._EnabledOption.IsSet)
                if (accountPayoutConfigWebhookData._EnabledOption.Value != null)
                    writer.WriteBoolean("enabled", accountPayoutConfigWebhookData._EnabledOption.Value!.Value);

            if (accountPayoutConfigWebhookData._FrequencyOption.IsSet && accountPayoutConfigWebhookData.Frequency != null)
                writer.WriteString("frequency", accountPayoutConfigWebhookData.Frequency);

            // Written as an int through WriteNumber; an unset option or a null value leaves
            // frequencyValue out of the output.
            if (accountPayoutConfigWebhookData._FrequencyValueOption.IsSet)
                if (accountPayoutConfigWebhookData._FrequencyValueOption.Value != null)
                    writer.WriteNumber("frequencyValue", accountPayoutConfigWebhookData._FrequencyValueOption.Value.Value);

            // Amounts go out as long numbers, matching the GetInt64 reads, so a value such as
            // 5000000000 round-trips unchanged.
            if (accountPayoutConfigWebhookData._MaxPayoutAmountOption.IsSet)
                if (accountPayoutConfigWebhookData._MaxPayoutAmountOption.Value != null)
                    writer.WriteNumber("maxPayoutAmount", accountPayoutConfigWebhookData._MaxPayoutAmountOption.Value.Value);

            if (accountPayoutConfigWebhookData._MinPayoutAmountOption.IsSet)
                if (accountPayoutConfigWebhookData._MinPayoutAmountOption.Value != null)
                    writer.WriteNumber("minPayoutAmount", accountPayoutConfigWebhookData._MinPayoutAmountOption.Value.Value);

            if (accountPayoutConfigWebhookData._ReferenceOption.IsSet && accountPayoutConfigWebhookData.Reference != null)
                writer.WriteString("reference", accountPayoutConfigWebhookData.Reference);

            if (accountPayoutConfigWebhookData._ReferenceForBeneficiaryOption.IsSet && accountPayoutConfigWebhookData.ReferenceForBeneficiary != null)
                writer.WriteString("referenceForBeneficiary", accountPayoutConfigWebhookData.ReferenceForBeneficiary);

            // retainedAmount follows the same set-and-non-null rule as the other amounts, so null
            // never appears in the output.
            if (accountPayoutConfigWebhookData._RetainedAmountOption.IsSet)
                if (accountPayoutConfigWebhookData._RetainedAmountOption.Value != null)
                    writer.WriteNumber("retainedAmount", accountPayoutConfigWebhookData._RetainedAmountOption.Value.Value);

            if (accountPayoutConfigWebhookData._SalesDayClosingTimeOption.IsSet && accountPayoutConfigWebhookData.SalesDayClosingTime != null)
                writer.WriteString("salesDayClosingTime", accountPayoutConfigWebhookData.SalesDayClosingTime);

            // Properties are written in the order of these checks, whatever order they arrived in
            // when read.
            if (accountPayoutConfigWebhookData._TransferInstrumentIdOption.IsSet && accountPayoutConfigWebhookData.TransferInstrumentId != null)
                writer.WriteString("transferInstrumentId", accountPayoutConfigWebhookData.TransferInstrumentId);
        }
    }
}
