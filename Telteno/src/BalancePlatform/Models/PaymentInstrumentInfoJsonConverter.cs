/*
 * Converts PaymentInstrumentInfo to and from JSON with System.Text.Json. Read walks the tokens of
 * one object and stores each known property in a local Option, so a key that was absent stays
 * distinct from a key that was present. It then copies only the set values onto a new instance.
 * Write wraps WriteProperties in braces. WriteProperties emits the members, skipping null values,
 * and for option-backed members it also skips those whose option was never set. Unknown property
 * names are ignored on read.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.BalancePlatform.Models;

    /// <summary>
    /// A JsonConverter for reading and writing <see cref="PaymentInstrumentInfo"/>.
    /// </summary>
    public class PaymentInstrumentInfoJsonConverter : JsonConverter<PaymentInstrumentInfo>
    {
    /// <summary>
    /// Deserializes json to <see cref="PaymentInstrumentInfo"/>
    /// </summary>
    public override PaymentInstrumentInfo Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // The starting depth lets the loop find the matching end token and react only to property
        // names one level below it. For example, with the object opened at depth 0, its own keys
        // sit at depth 1, while keys inside a nested unknown object sit at depth 2 and are passed
        // over.
        int currentDepth = utf8JsonReader.CurrentDepth;

        // Only an object or array start is accepted as the first token; any other token throws
        // JsonException before anything is read.
        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
        {
            throw new JsonException();
        }

        JsonTokenType startingTokenType = utf8JsonReader.TokenType;

        // A default Option is unset; each one becomes set only when its key appears, even if the
        // JSON value is null.
        Option<string> balanceAccountId = default;
        Option<string> issuingCountryCode = default;
        Option<PaymentInstrumentInfo.TypeEnum?> type = default;
        Option<BankAccountModel> bankAccount = default;
        Option<CardInfo> card = default;
        Option<string> description = default;
        Option<string> paymentInstrumentGroupId = default;
        Option<string> reference = default;
        Option<PaymentInstrumentInfo.StatusEnum?> status = default;
        Option<string> statusComment = default;
        Option<PaymentInstrumentInfo.StatusReasonEnum?> statusReason = default;

        while (utf8JsonReader.Read())
        {
            if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
            {
                string? localVarPropertyName = utf8JsonReader.GetString();
                // Moves from the property name onto its value token, which each case below reads.
                utf8JsonReader.Read();

                switch (localVarPropertyName)
                {
                    case "balanceAccountId":
                        // GetString returns null for a JSON null token, so the ! only silences the
                        // nullability warning. A null value still yields a set option holding
                        // null. A non-string token makes GetString throw
                        // InvalidOperationException.
                        balanceAccountId = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "issuingCountryCode":
                        issuingCountryCode = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "type":
                        string? typeRawValue = utf8JsonReader.GetString();
                        // Tries FromStringOrDefault first; if it yields null, the code falls back
                        // to the enum type's explicit conversion from the raw string. The same
                        // pattern is used for status and statusReason.
                        type = new Option<PaymentInstrumentInfo.TypeEnum?>(PaymentInstrumentInfo.TypeEnum.FromStringOrDefault(typeRawValue) ?? (PaymentInstrumentInfo.TypeEnum?)typeRawValue);
                        break;
                    case "bankAccount":
                        // Deserialize consumes the whole nested value and leaves the reader on its
                        // last token, so the loop's next Read lands on the following property
                        // rather than inside bankAccount.
                        bankAccount = new Option<BankAccountModel>(JsonSerializer.Deserialize<BankAccountModel>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    case "card":
                        card = new Option<CardInfo>(JsonSerializer.Deserialize<CardInfo>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    case "description":
                        description = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "paymentInstrumentGroupId":
                        paymentInstrumentGroupId = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "reference":
                        reference = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "status":
                        string? statusRawValue = utf8JsonReader.GetString();
                        status = new Option<PaymentInstrumentInfo.StatusEnum?>(PaymentInstrumentInfo.StatusEnum.FromStringOrDefault(statusRawValue) ?? (PaymentInstrumentInfo.StatusEnum?)statusRawValue);
                        break;
                    case "statusComment":
                        statusComment = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "statusReason":
                        string? statusReasonRawValue = utf8JsonReader.GetString();
                        statusReason = new Option<PaymentInstrumentInfo.StatusReasonEnum?>(PaymentInstrumentInfo.StatusReasonEnum.FromStringOrDefault(statusReasonRawValue) ?? (PaymentInstrumentInfo.StatusReasonEnum?)statusReasonRawValue);
                        break;
                    // For an unknown key whose value is an object or array, the loop still steps
                    // through its inner tokens. Those tokens are ignored because their depth never
                    // matches the checks above.
                    default:
                        break;
                }
            }
        }

        // Only set options are assigned, so properties missing from the JSON keep whatever the
        // parameterless constructor gives them.
        PaymentInstrumentInfo paymentInstrumentInfo = new PaymentInstrumentInfo();

        if (balanceAccountId.IsSet)
            paymentInstrumentInfo.BalanceAccountId = balanceAccountId.Value;
        if (issuingCountryCode.IsSet)
            paymentInstrumentInfo.IssuingCountryCode = issuingCountryCode.Value;
        if (type.IsSet)
            paymentInstrumentInfo.Type = type.Value!;
        if (bankAccount.IsSet)
            paymentInstrumentInfo.BankAccount = bankAccount.Value!;
        if (card.IsSet)
            paymentInstrumentInfo.Card = card.Value!;
        if (description.IsSet)
            paymentInstrumentInfo.Description = description.Value!;
        if (paymentInstrumentGroupId.IsSet)
            paymentInstrumentInfo.PaymentInstrumentGroupId = paymentInstrumentGroupId.Value!;
        if (reference.IsSet)
            paymentInstrumentInfo.Reference = reference.Value!;
        if (status.IsSet)
            paymentInstrumentInfo.Status = status.Value!;
        if (statusComment.IsSet)
            paymentInstrumentInfo.StatusComment = statusComment.Value!;
        if (statusReason.IsSet)
            paymentInstrumentInfo.StatusReason = statusReason.Value!;
        return paymentInstrumentInfo;
    }

    /// <summary>
    /// Serializes a <see cref="PaymentInstrumentInfo"/>
    /// </summary>
    public override void Write(Utf8JsonWriter writer, PaymentInstrumentInfo paymentInstrumentInfo, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();
        // WriteProperties emits members only, which lets a caller that has already opened an
        // object reuse it.
        WriteProperties(writer, paymentInstrumentInfo, jsonSerializerOptions);
        writer.WriteEndObject();
    }

        /// <summary>
        /// Serializes the properties of type <see cref="PaymentInstrumentInfo"/>
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, PaymentInstrumentInfo paymentInstrumentInfo, JsonSerializerOptions jsonSerializerOptions)
        {
            // The first three members are written whenever they are non-null, without any option
            // check.
            if (paymentInstrumentInfo.BalanceAccountId != null)
                writer.WriteString("balanceAccountId", paymentInstrumentInfo.BalanceAccountId);

            if (paymentInstrumentInfo.IssuingCountryCode != null)
                writer.WriteString("issuingCountryCode", paymentInstrumentInfo.IssuingCountryCode);

            if (paymentInstrumentInfo.Type != null)
            {
                // ToJsonValue turns the enum into the string that is written as the JSON value.
                string? typeRawValue = PaymentInstrumentInfo.TypeEnum.ToJsonValue(paymentInstrumentInfo.Type);
                writer.WriteString("type", typeRawValue);
            }


            // bankAccount and card are gated only on the option being set. A set option holding
            // null is therefore serialized by JsonSerializer as JSON null rather than omitted.
            if (paymentInstrumentInfo._BankAccountOption.IsSet)
            {
                writer.WritePropertyName("bankAccount");
                JsonSerializer.Serialize(writer, paymentInstrumentInfo.BankAccount, jsonSerializerOptions);
            }
            if (paymentInstrumentInfo._CardOption.IsSet)
            {
                writer.WritePropertyName("card");
                JsonSerializer.Serialize(writer, paymentInstrumentInfo.Card, jsonSerializerOptions);
            }
            // Both conditions must hold, so a member that was explicitly set to null is left out
            // of the output entirely. The following string and enum members use the same rule.
            if (paymentInstrumentInfo._DescriptionOption.IsSet)
                if (paymentInstrumentInfo.Description != null)
                    writer.WriteString("description", paymentInstrumentInfo.Description);

            if (paymentInstrumentInfo._PaymentInstrumentGroupIdOption.IsSet)
                if (paymentInstrumentInfo.PaymentInstrumentGroupId != null)
                    writer.WriteString("paymentInstrumentGroupId", paymentInstrumentInfo.PaymentInstrumentGroupId);

            if (paymentInstrumentInfo._ReferenceOption.IsSet)
                if (paymentInstrumentInfo.Reference != null)
                    writer.WriteString("reference", paymentInstrumentInfo.Reference);

            if (paymentInstrumentInfo._StatusOption.IsSet)
                if (paymentInstrumentInfo.Status != null)
                {
                    // The enum handed to ToJsonValue is taken from the nullable value held inside
                    // the option.
                    string? statusRawValue = PaymentInstrumentInfo.StatusEnum.ToJsonValue(paymentInstrumentInfo._StatusOption.Value.Value);
                    writer.WriteString("status", statusRawValue);
                }

            if (paymentInstrumentInfo._StatusCommentOption.IsSet)
                if (paymentInstrumentInfo.StatusComment != null)
                    writer.WriteString("statusComment", paymentInstrumentInfo.StatusComment);

            if (paymentInstrumentInfo._StatusReasonOption.IsSet)
                if (paymentInstrumentInfo.StatusReason != null)
                {
                    string? statusReasonRawValue = PaymentInstrumentInfo.StatusReasonEnum.ToJsonValue(paymentInstrumentInfo._StatusReasonOption.Value.Value);
                    writer.WriteString("statusReason", statusReasonRawValue);
                }
        }
    }
