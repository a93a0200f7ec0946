/*
 * Converts PaymentInstrumentRequirement to and from JSON with System.Text.Json. It uses the same
 * design as the other converter. Read gathers known keys into local Options while tracking depth,
 * then assigns only the set ones to a new instance. WriteProperties emits each member according to
 * its option state and nullness, and Write adds the enclosing braces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.BalancePlatform.Models;

    /// <summary>
    /// A JsonConverter for reading and writing <see cref="PaymentInstrumentRequirement"/>.
    /// </summary>
    public class PaymentInstrumentRequirementJsonConverter : JsonConverter<PaymentInstrumentRequirement>
    {
    /// <summary>
    /// Deserializes json to <see cref="PaymentInstrumentRequirement"/>
    /// </summary>
    public override PaymentInstrumentRequirement Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // Captured so that the loop stops at the end token matching this start and reads only
        // direct child property names, found at one level deeper.
        int currentDepth = utf8JsonReader.CurrentDepth;

        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
        {
            throw new JsonException();
        }

        JsonTokenType startingTokenType = utf8JsonReader.TokenType;

        Option<string> description = default;
        Option<string> issuingCountryCode = default;
        // Held as an Option of a nullable list, so a JSON null here gives a set option whose list
        // is null, not an unset one.
        Option<List<string>?> issuingCountryCodes = default;
        Option<bool?> onlyForCrossBalancePlatform = default;
        Option<PaymentInstrumentRequirement.PaymentInstrumentTypeEnum?> paymentInstrumentType = default;
        Option<PaymentInstrumentRequirement.TypeEnum?> type = default;

        while (utf8JsonReader.Read())
        {
            if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
            {
                string? localVarPropertyName = utf8JsonReader.GetString();
                // Positions the reader on the value token for the switch below.
                utf8JsonReader.Read();

                switch (localVarPropertyName)
                {
                    case "description":
                        description = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "issuingCountryCode":
                        issuingCountryCode = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "issuingCountryCodes":
                        // JsonSerializer reads the whole array and leaves the reader on its
                        // closing token, so the outer loop resumes at the next key.
                        issuingCountryCodes = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    case "onlyForCrossBalancePlatform":
                        // The Null token is checked explicitly because GetBoolean throws on any
                        // token other than true or false. With the check, a JSON null becomes a
                        // set option holding null.
                        onlyForCrossBalancePlatform = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                        break;
                    case "paymentInstrumentType":
                        string? paymentInstrumentTypeRawValue = utf8JsonReader.GetString();
                        // A raw string that FromStringOrDefault does not map falls back to the
                        // explicit conversion of PaymentInstrumentTypeEnum; type uses the same
                        // pattern.
                        paymentInstrumentType = new Option<PaymentInstrumentRequirement.PaymentInstrumentTypeEnum?>(PaymentInstrumentRequirement.PaymentInstrumentTypeEnum.FromStringOrDefault(paymentInstrumentTypeRawValue) ?? (PaymentInstrumentRequirement.PaymentInstrumentTypeEnum?)paymentInstrumentTypeRawValue);
                        break;
                    case "type":
                        string? typeRawValue = utf8JsonReader.GetString();
                        type = new Option<PaymentInstrumentRequirement.TypeEnum?>(PaymentInstrumentRequirement.TypeEnum.FromStringOrDefault(typeRawValue) ?? (PaymentInstrumentRequirement.TypeEnum?)typeRawValue);
                        break;
                    default:
                        break;
                }
            }
        }

        // Members whose keys never appeared are not assigned and keep their constructor defaults.
        PaymentInstrumentRequirement paymentInstrumentRequirement = new PaymentInstrumentRequirement();

        if (description.IsSet)
            paymentInstrumentRequirement.Description = description.Value!;
        if (issuingCountryCode.IsSet)
            paymentInstrumentRequirement.IssuingCountryCode = issuingCountryCode.Value!;
        if (issuingCountryCodes.IsSet)
            paymentInstrumentRequirement.IssuingCountryCodes = issuingCountryCodes.Value!;
        if (onlyForCrossBalancePlatform.IsSet)
            paymentInstrumentRequirement.OnlyForCrossBalancePlatform = onlyForCrossBalancePlatform.Value!;
        if (paymentInstrumentType.IsSet)
            paymentInstrumentRequirement.PaymentInstrumentType = paymentInstrumentType.Value!;
        if (type.IsSet)
            paymentInstrumentRequirement.Type = type.Value!;
        return paymentInstrumentRequirement;
    }

    /// <summary>
    /// Serializes a <see cref="PaymentInstrumentRequirement"/>
    /// </summary>
    public override void Write(Utf8JsonWriter writer, PaymentInstrumentRequirement paymentInstrumentRequirement, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();
        WriteProperties(writer, paymentInstrumentRequirement, jsonSerializerOptions);
        writer.WriteEndObject();
    }

        /// <summary>
        /// Serializes the properties of type <see cref="PaymentInstrumentRequirement"/>
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, PaymentInstrumentRequirement paymentInstrumentRequirement, JsonSerializerOptions jsonSerializerOptions)
        {
            // Requires both a set option and a non-null value. A member assigned null is therefore
            // omitted, not written as JSON null.
            if (paymentInstrumentRequirement._DescriptionOption.IsSet)
                if (paymentInstrumentRequirement.Description != null)
                    writer.WriteString("description", paymentInstrumentRequirement.Description);

            if (paymentInstrumentRequirement._IssuingCountryCodeOption.IsSet)
                if (paymentInstrumentRequirement.IssuingCountryCode != null)
                    writer.WriteString("issuingCountryCode", paymentInstrumentRequirement.IssuingCountryCode);
            // Gated only on the option being set, so a set but null list is written as JSON null
            // by the serializer.
            if (paymentInstrumentRequirement._IssuingCountryCodesOption.IsSet)
            {
                writer.WritePropertyName("issuingCountryCodes");
                JsonSerializer.Serialize(writer, paymentInstrumentRequirement.IssuingCountryCodes, jsonSerializerOptions);
            }
            // The flag is read from the option's nullable bool, and the inner check guards the
            // .Value unwrap. A set null writes nothing.
            if (paymentInstrumentRequirement._OnlyForCrossBalancePlatformOption.IsSet)
                if (paymentInstrumentRequirement._OnlyForCrossBalancePlatformOption.Value != null)
                    writer.WriteBoolean("onlyForCrossBalancePlatform", paymentInstrumentRequirement._OnlyForCrossBalancePlatformOption.Value!.Value);

            if (paymentInstrumentRequirement._PaymentInstrumentTypeOption.IsSet)
                if (paymentInstrumentRequirement.PaymentInstrumentType != null)
                {
                    // The enum is unwrapped from the option's nullable before ToJsonValue converts
                    // it to the string written out.
                    string? paymentInstrumentTypeRawValue = PaymentInstrumentRequirement.PaymentInstrumentTypeEnum.ToJsonValue(paymentInstrumentRequirement._PaymentInstrumentTypeOption.Value.Value);
                    writer.WriteString("paymentInstrumentType", paymentInstrumentTypeRawValue);
                }


            // type ignores option state and is written whenever it is non-null, mirroring the
            // unconditional null checks at the top of the other converter.
            if (paymentInstrumentRequirement.Type != null)
            {
                string? typeRawValue = PaymentInstrumentRequirement.TypeEnum.ToJsonValue(paymentInstrumentRequirement.Type);
                writer.WriteString("type", typeRawValue);
            }
        }
    }
