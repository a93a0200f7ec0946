/*
 * Converts DonationRequest to and from JSON, covering two account strings, an Amount, a
 * PlatformChargebackLogic and two reference strings. Read scans the direct properties of one
 * object into Option locals, passing the Amount and PlatformChargebackLogic values to
 * JsonSerializer with the caller's options, then builds the model and assigns only what was found.
 * Write wraps WriteProperties in an object; WriteProperties uses three rules per property: a plain
 * null check, an unconditional write, or a check of the model's option fields.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// A JsonConverter for type `DonationRequest`
    /// </summary>
    public class DonationRequestJsonConverter : JsonConverter<DonationRequest>
    {
        /// <summary>
        /// Deserializes json to <see cref="DonationRequest"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        public override DonationRequest Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Anything other than an object or array start, such as null or a number, raises
            // JsonException before any token is consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> donationAccount = default;
            Option<string> merchantAccount = default;
            Option<Amount> modificationAmount = default;
            Option<string?> originalReference = default;
            Option<PlatformChargebackLogic?> platformChargebackLogic = default;
            Option<string?> reference = default;

            while (utf8JsonReader.Read())
            {
                // Stops at the closing brace whose depth equals the starting depth; braces of
                // nested values are deeper and do not end the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names exactly one level below the start are handled, so a name such as
                // reference appearing inside a nested object is not taken as this request's
                // reference.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "donationAccount":
                            // GetString returns null for a JSON null token and throws
                            // InvalidOperationException for a number or boolean.
                            donationAccount = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "merchantAccount":
                            merchantAccount = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "modificationAmount":
                            // The nested Amount is read with the same serializer options, and the
                            // reader ends on the closing token of that value.
                            modificationAmount = new Option<Amount>(JsonSerializer.Deserialize<Amount>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "originalReference":
                            originalReference = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "platformChargebackLogic":
                            platformChargebackLogic = new Option<PlatformChargebackLogic?>(JsonSerializer.Deserialize<PlatformChargebackLogic>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "reference":
                            reference = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        default:
                            break;
                    }
                }
            }

            // Assignment is deferred until all tokens are read, so the order of properties in the
            // JSON does not matter and a property seen twice keeps its last value.
            DonationRequest donationRequest = new DonationRequest();

            if (donationAccount.IsSet)
                donationRequest.DonationAccount = donationAccount.Value;

            if (merchantAccount.IsSet)
                donationRequest.MerchantAccount = merchantAccount.Value;

            if (modificationAmount.IsSet)
                donationRequest.ModificationAmount = modificationAmount.Value;

            if (originalReference.IsSet)
                donationRequest.OriginalReference = originalReference.Value;

            if (platformChargebackLogic.IsSet)
                donationRequest.PlatformChargebackLogic = platformChargebackLogic.Value;

            if (reference.IsSet)
                donationRequest.Reference = reference.Value;

            return donationRequest;
        }

        /// <summary>
        /// Serializes a <see cref="DonationRequest"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="donationRequest"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, DonationRequest donationRequest, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            // WriteProperties writes bare name/value pairs, so the object start and end around it
            // must stay in this order.
            WriteProperties(writer, donationRequest, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="DonationRequest"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="donationRequest"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, DonationRequest donationRequest, JsonSerializerOptions jsonSerializerOptions)
        {
            // Unlike the fields below, these two are checked for null only, not for whether their
            // option was set.
            if (donationRequest.DonationAccount != null)
                writer.WriteString("donationAccount", donationRequest.DonationAccount);

            if (donationRequest.MerchantAccount != null)
                writer.WriteString("merchantAccount", donationRequest.MerchantAccount);

            // modificationAmount is always written; a null Amount is serialized as JSON null.
            writer.WritePropertyName("modificationAmount");
            JsonSerializer.Serialize(writer, donationRequest.ModificationAmount, jsonSerializerOptions);
            if (donationRequest._OriginalReferenceOption.IsSet && donationRequest.OriginalReference != null)
                writer.WriteString("originalReference", donationRequest.OriginalReference);

            // Written whenever the option is set, so a set null appears as
            // platformChargebackLogic: null.
            if (donationRequest._PlatformChargebackLogicOption.IsSet)
            {
                writer.WritePropertyName("platformChargebackLogic");
                JsonSerializer.Serialize(writer, donationRequest.PlatformChargebackLogic, jsonSerializerOptions);
            }
            // A reference that was set to null is omitted rather than written as null.
            if (donationRequest._ReferenceOption.IsSet && donationRequest.Reference != null)
                writer.WriteString("reference", donationRequest.Reference);
        }
    }
}
