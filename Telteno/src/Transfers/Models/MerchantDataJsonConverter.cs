/*
 * Converts MerchantData to and from a JSON object with string properties acquirerId, mcc,
 * merchantId and postalCode, and a nested nameLocation object that is handed to the serializer
 * with the same options. Read walks the tokens of one object and keeps each recognised direct
 * child in a local Option. It then assigns only those onto a new instance. Write wraps
 * WriteProperties in braces, and WriteProperties emits a property only when its option on the
 * instance is set, leaving out strings that are null.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.Transfers.Models;
/// <summary>
/// A Json Converter for type MerchantData
/// </summary>
public class MerchantDataJsonConverter : JsonConverter<MerchantData>
{
    /// <summary>
    /// Deserializes json to <see cref="MerchantData" />
    /// </summary>
    /// <param name="utf8JsonReader"></param>
    /// <param name="typeToConvert"></param>
    /// <param name="jsonSerializerOptions"></param>
    /// <returns></returns>
    public override MerchantData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // The starting depth finds the matching closing token and picks out direct child names,
        // which sit one level deeper. For example, with the reader on a top-level '{' at depth 0,
        // its property names are at depth 1 and the closing '}' is back at depth 0.
        int currentDepth = utf8JsonReader.CurrentDepth;

        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            throw new JsonException();

        JsonTokenType startingTokenType = utf8JsonReader.TokenType;

        Option<string?> acquirerId = default;
        Option<string?> mcc = default;
        Option<string?> merchantId = default;
        Option<NameLocation?> nameLocation = default;
        Option<string?> postalCode = default;

        // The loop stops at the closing token of the starting depth. Names inside nested values,
        // such as those under unknown properties, are passed over because their depth does not
        // match.
        while (utf8JsonReader.Read())
        {
            if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
            {
                string? propertyName = utf8JsonReader.GetString();
                // Moves from the name to its value token. GetString then throws if the value is
                // neither a string nor null, and a JSON null gives a set option that holds null.
                utf8JsonReader.Read();

                switch (propertyName)
                {
                    case "acquirerId":
                        acquirerId = new Option<string?>(utf8JsonReader.GetString());
                        break;
                    case "mcc":
                        mcc = new Option<string?>(utf8JsonReader.GetString());
                        break;
                    case "merchantId":
                        merchantId = new Option<string?>(utf8JsonReader.GetString());
                        break;
                    case "nameLocation":
                        // The serializer consumes the whole nested value and leaves the reader on
                        // its last token, so the loop's next Read continues after it.
                        nameLocation = new Option<NameLocation?>(JsonSerializer.Deserialize<NameLocation>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    case "postalCode":
                        postalCode = new Option<string?>(utf8JsonReader.GetString());
                        break;
                    // Unknown names are ignored, and the loop simply reads on through their
                    // values.
                    default:
                        break;
                }
            }
        }

        MerchantData merchantData = new MerchantData();
        
        // Only properties that appeared in the JSON are assigned, so absent ones keep whatever the
        // constructor gave them.
        if (acquirerId.IsSet)
            merchantData.AcquirerId = acquirerId.Value!;

        if (mcc.IsSet)
            merchantData.Mcc = mcc.Value!;

        if (merchantId.IsSet)
            merchantData.MerchantId = merchantId.Value!;

        if (nameLocation.IsSet)
            merchantData.NameLocation = nameLocation.Value!;

        if (postalCode.IsSet)
            merchantData.PostalCode = postalCode.Value!;


        return merchantData;
    }

    /// <summary>
    /// Serializes a <see cref="MerchantData" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="merchantData"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, MerchantData merchantData, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();

        // WriteProperties writes no braces, so being public it can also fill an object that a
        // caller has already started.
        WriteProperties(writer, merchantData, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="MerchantData" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="merchantData"></param>
    /// <param name="jsonSerializerOptions"></param>
    public void WriteProperties(Utf8JsonWriter writer, MerchantData merchantData, JsonSerializerOptions jsonSerializerOptions)
    {

        if (merchantData._AcquirerIdOption.IsSet && merchantData.AcquirerId != null)
            writer.WriteString("acquirerId", merchantData.AcquirerId);

        if (merchantData._MccOption.IsSet && merchantData.Mcc != null)
            writer.WriteString("mcc", merchantData.Mcc);

        if (merchantData._MerchantIdOption.IsSet && merchantData.MerchantId != null)
            writer.WriteString("merchantId", merchantData.MerchantId);

        // Unlike the string properties, there is no null check here: once the option is set, the
        // value is passed to the serializer, and a null one is written as a JSON null.
        if (merchantData._NameLocationOption.IsSet)
        {
            writer.WritePropertyName("nameLocation");
            JsonSerializer.Serialize(writer, merchantData.NameLocation, jsonSerializerOptions);
        }
        if (merchantData._PostalCodeOption.IsSet && merchantData.PostalCode != null)
            writer.WriteString("postalCode", merchantData.PostalCode);
    }
}
