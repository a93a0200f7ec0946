/*
 * Converts MerchantPurchaseData to and from a JSON object with an airline object, a lodging array
 * and a type string. Read scans the direct properties of one object and keeps each recognised one
 * in a local Option, then assigns only those onto a new instance. Airline and lodging are parsed
 * by the serializer with the caller's options, and type goes through TypeEnum. Write wraps
 * WriteProperties in braces; it emits airline and lodging when their options are set, and type
 * whenever it is not null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.Transfers.Models;
/// <summary>
/// A Json Converter for type MerchantPurchaseData
/// </summary>
public class MerchantPurchaseDataJsonConverter : JsonConverter<MerchantPurchaseData>
{
    /// <summary>
    /// Deserializes json to <see cref="MerchantPurchaseData" />
    /// </summary>
    /// <param name="utf8JsonReader"></param>
    /// <param name="typeToConvert"></param>
    /// <param name="jsonSerializerOptions"></param>
    /// <returns></returns>
    public override MerchantPurchaseData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // The depth rule works as in any nesting: a '{' at depth 2 has its names at depth 3 and
        // ends at the '}' back at depth 2, so names inside values of unknown properties never
        // reach the switch.
        int currentDepth = utf8JsonReader.CurrentDepth;

        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            throw new JsonException();

        JsonTokenType startingTokenType = utf8JsonReader.TokenType;

        Option<Airline?> airline = default;
        Option<List<Lodging>?> lodging = default;
        Option<MerchantPurchaseData.TypeEnum?> type = default;

        while (utf8JsonReader.Read())
        {
            if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
            {
                string? propertyName = utf8JsonReader.GetString();
                utf8JsonReader.Read();

                switch (propertyName)
                {
                    case "airline":
                        airline = new Option<Airline?>(JsonSerializer.Deserialize<Airline>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    case "lodging":
                        // The serializer reads the whole JSON array into a list and leaves the
                        // reader on its closing bracket, so the loop's next Read continues after
                        // it.
                        lodging = new Option<List<Lodging>?>(JsonSerializer.Deserialize<List<Lodging>>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    case "type":
                        string? typeRawValue = utf8JsonReader.GetString();
                        // FromStringOrDefault maps a string that TypeEnum recognises. Any other
                        // string falls back to TypeEnum's explicit conversion from string instead
                        // of failing here.
                        type = new Option<MerchantPurchaseData.TypeEnum?>(MerchantPurchaseData.TypeEnum.FromStringOrDefault(typeRawValue!) ?? (MerchantPurchaseData.TypeEnum)typeRawValue!);
                        break;
                    default:
                        break;
                }
            }
        }

        MerchantPurchaseData merchantPurchaseData = new MerchantPurchaseData();
        
        if (airline.IsSet)
            merchantPurchaseData.Airline = airline.Value!;

        if (lodging.IsSet)
            merchantPurchaseData.Lodging = lodging.Value!;

        // Only properties seen in the JSON are assigned to the new instance.
        if (type.IsSet)
            merchantPurchaseData.Type = type.Value!;


        return merchantPurchaseData;
    }

    /// <summary>
    /// Serializes a <see cref="MerchantPurchaseData" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="merchantPurchaseData"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, MerchantPurchaseData merchantPurchaseData, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();

        WriteProperties(writer, merchantPurchaseData, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="MerchantPurchaseData" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="merchantPurchaseData"></param>
    /// <param name="jsonSerializerOptions"></param>
    public void WriteProperties(Utf8JsonWriter writer, MerchantPurchaseData merchantPurchaseData, JsonSerializerOptions jsonSerializerOptions)
    {

        if (merchantPurchaseData._AirlineOption.IsSet)
        {
            writer.WritePropertyName("airline");
            JsonSerializer.Serialize(writer, merchantPurchaseData.Airline, jsonSerializerOptions);
        }
        // A set option is written even when its value is null, and the serializer then writes a
        // JSON null.
        if (merchantPurchaseData._LodgingOption.IsSet)
        {
            writer.WritePropertyName("lodging");
            JsonSerializer.Serialize(writer, merchantPurchaseData.Lodging, jsonSerializerOptions);
        }
        // Type is checked by value rather than by its option, so a type that is set but null is
        // left out. ToJsonValue turns the enum back into its JSON string.
        if (merchantPurchaseData.Type != null)
        {
            string? typeRawValue = MerchantPurchaseData.TypeEnum.ToJsonValue(merchantPurchaseData.Type);
            writer.WriteString("type", typeRawValue);
        }
    }
}
