/*
 * Converts the auto-application webhook data model to and from JSON with System.Text.Json. Read
 * walks the tokens of one object and captures the five known string properties that sit directly
 * under it into local Option values. Only afterwards does it copy the captured ones onto a new
 * model, so properties absent from the JSON stay unset. Write opens an object and hands the
 * content to WriteProperties, which emits a property only when its backing option is set and its
 * value is not null.
 */
using Telteno.Core;
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.ConfigurationWebhooks.Models
{
    /// <summary>
    /// A custom JSON converter for the <see cref="AccountPayoutAutoApplicationWebhookData"/> object
    /// </summary>
    public class AccountPayoutAutoApplicationWebhookDataJsonConverter : JsonConverter<AccountPayoutAutoApplicationWebhookData>
    {
        /// <summary>
        /// Deserializes json to <see cref="AccountPayoutAutoApplicationWebhookData" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override AccountPayoutAutoApplicationWebhookData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token anchors every later check: with the reader on a root
            // StartObject at depth 0, the object's own property names are at depth 1 and its
            // closing EndObject is back at depth 0.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a bare string or null, cannot hold the properties
            // and is rejected with a JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each local stays at its default until its property name is met; the IsSet checks
            // after the loop rely on this to tell a property present in the JSON from one that was
            // never sent.
            Option<string?> balanceAccountId = default;
            Option<string?> balancePlatform = default;
            Option<string?> balancePlatformPayoutScheduleId = default;
            Option<string?> reason = default;
            Option<string?> transferInstrumentId = default;

            while (utf8JsonReader.Read())
            {
                // Stopping on the closing token at the starting depth leaves the reader on that
                // token, which is where System.Text.Json expects a converter's Read to finish; a
                // nested object's EndObject is deeper and does not stop the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // If the input began with an array, this consumes it to its end; the name check
                // below never matches inside an array, so the result is a model with nothing set.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names one level below the start are taken, so names inside a nested object
                // or array value are passed over as the loop walks through them.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Advances from the name to its value token, which each case below reads.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "balanceAccountId":
                            // GetString returns null for a JSON null, so an explicit null still
                            // marks the property as set with a null value; a number or boolean
                            // here makes GetString throw InvalidOperationException.
                            balanceAccountId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "balancePlatform":
                            balancePlatform = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "balancePlatformPayoutScheduleId":
                            balancePlatformPayoutScheduleId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "reason":
                            reason = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "transferInstrumentId":
                            transferInstrumentId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        // Unknown names are ignored; if their value is an object or array, the
                        // loop steps through its tokens and the depth check keeps its inner names
                        // out.
                        default:
                            break;
                    }
                }
            }

            AccountPayoutAutoApplicationWebhookData accountPayoutAutoApplicationWebhookData = new AccountPayoutAutoApplicationWebhookData();

            // Assigning through the property setter also sets its backing option, so only
            // properties seen in the JSON count as set on the result.
            if (balanceAccountId.IsSet)
                accountPayoutAutoApplicationWebhookData.BalanceAccountId = balanceAccountId.Value;

            if (balancePlatform.IsSet)
                accountPayoutAutoApplicationWebhookData.BalancePlatform = balancePlatform.Value;

            if (balancePlatformPayoutScheduleId.IsSet)
                accountPayoutAutoApplicationWebhookData.BalancePlatformPayoutScheduleId = balancePlatformPayoutScheduleId.Value;

            if (reason.IsSet)
                accountPayoutAutoApplicationWebhookData.Reason = reason.Value;

            if (transferInstrumentId.IsSet)
                accountPayoutAutoApplicationWebhookData.TransferInstrumentId = transferInstrumentId.Value;

            return accountPayoutAutoApplicationWebhookData;
        }

        /// <summary>
        /// Serializes a <see cref="AccountPayoutAutoApplicationWebhookData"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="accountPayoutAutoApplicationWebhookData"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, AccountPayoutAutoApplicationWebhookData accountPayoutAutoApplicationWebhookData, JsonSerializerOptions jsonSerializerOptions)
        {
            // WriteProperties writes bare name-value pairs, so the object braces around them come
            // from here.
            writer.WriteStartObject();

            WriteProperties(writer, accountPayoutAutoApplicationWebhookData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes a <see cref="AccountPayoutAutoApplicationWebhookData"/>'s properties
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="accountPayoutAutoApplicationWebhookData"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, AccountPayoutAutoApplicationWebhookData accountPayoutAutoApplicationWebhookData, JsonSerializerOptions jsonSerializerOptions)
        {
            // A property is written only when set and non-null: reading {"reason": null} sets
            // Reason to null, and writing it back leaves reason out instead of writing null.
            if (accountPayoutAutoApplicationWebhookData._BalanceAccountIdOption.IsSet && accountPayoutAutoApplicationWebhookData.BalanceAccountId != null)
                writer.WriteString("balanceAccountId", accountPayoutAutoApplicationWebhookData.BalanceAccountId);

            if (accountPayoutAutoApplicationWebhookData._BalancePlatformOption.IsSet && accountPayoutAutoApplicationWebhookData.BalancePlatform != null)
                writer.WriteString("balancePlatform", accountPayoutAutoApplicationWebhookData.BalancePlatform);

            if (accountPayoutAutoApplicationWebhookData._BalancePlatformPayoutScheduleIdOption.IsSet && accountPayoutAutoApplicationWebhookData.BalancePlatformPayoutScheduleId != null)
                writer.WriteString("balancePlatformPayoutScheduleId", accountPayoutAutoApplicationWebhookData.BalancePlatformPayoutScheduleId);

            if (accountPayoutAutoApplicationWebhookData._ReasonOption.IsSet && accountPayoutAutoApplicationWebhookData.Reason != null)
                writer.WriteString("reason", accountPayoutAutoApplicationWebhookData.Reason);

            if (accountPayoutAutoApplicationWebhookData._TransferInstrumentIdOption.IsSet && accountPayoutAutoApplicationWebhookData.TransferInstrumentId != null)
                writer.WriteString("transferInstrumentId", accountPayoutAutoApplicationWebhookData.TransferInstrumentId);
        }
    }
}
