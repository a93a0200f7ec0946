/*
 * Holds a list of payout configurations and converts it to and from JSON with a custom converter
 * named in the class attribute. Read walks the tokens of one object, keeps only the
 * "balancePlatformPayoutSchedules" value and hands that array to JsonSerializer with the same
 * options; any other property is passed over. Write wraps WriteProperties in object braces, so
 * WriteProperties alone can add the property to an object that the caller has already opened.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.BalancePlatform.Models;

/// <summary>
/// BalancePlatformConfigurations.
/// </summary>
[JsonConverter(typeof(BalancePlatformConfigurationsJsonConverter))]
public class BalancePlatformConfigurations
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BalancePlatformConfigurations" /> class.
    /// </summary>
    public BalancePlatformConfigurations() { }

    /// <summary>
    /// Gets or Sets BalancePlatformPayoutSchedules
    /// </summary>
    [JsonPropertyName("balancePlatformPayoutSchedules")]
    public List<BalancePlatformConfiguration> BalancePlatformPayoutSchedules { get; set; }

    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
        // Appending the list writes the list's own ToString result rather than each schedule, and
        // a null list appends nothing.
        var sb = new System.Text.StringBuilder();
        sb.Append("class BalancePlatformConfigurations {\n");
        sb.Append("  BalancePlatformPayoutSchedules: ").Append(BalancePlatformPayoutSchedules).Append("\n");
        sb.Append("}\n");
        return sb.ToString();
    }
}


/// <summary>
/// A Json converter for type <see cref="BalancePlatformConfigurations" />
/// </summary>
public class BalancePlatformConfigurationsJsonConverter : JsonConverter<BalancePlatformConfigurations>
{
    /// <summary>
    /// Deserializes json to <see cref="BalancePlatformConfigurations" />
    /// </summary>
    /// <param name="utf8JsonReader"></param>
    /// <param name="typeToConvert"></param>
    /// <param name="jsonSerializerOptions"></param>
    /// <exception cref="JsonException"></exception>
    /// <returns></returns>
    public override BalancePlatformConfigurations Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // The starting depth lets the loop find the matching end token and ignore property names
        // inside nested values.
        int currentDepth = utf8JsonReader.CurrentDepth;

        // The reader must already sit on the opening token; an array start is also accepted, and
        // the loop then stops at its matching end bracket.
        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
        {
            throw new JsonException();
        }

        JsonTokenType startingTokenType = utf8JsonReader.TokenType;

        Option<List<BalancePlatformConfiguration>> balancePlatformPayoutSchedules = default;

        while (utf8JsonReader.Read())
        {
            // Stops only at the end token at the starting depth, e.g. start at depth 0, where the
            // schedule objects inside the array close at depth 2 or deeper.
            if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                break;

            // Only names exactly one level below the start count, so names met while reading past
            // nested values are not treated as top-level properties.
            if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
            {
                var utf8JsonReaderPropertyName = utf8JsonReader.GetString();
                // Moves onto the value so the switch reads it rather than the name.
                utf8JsonReader.Read();
                switch (utf8JsonReaderPropertyName)
                {
                    case "balancePlatformPayoutSchedules":
                        // The array is read to its closing bracket, so the next loop Read moves on
                        // to the following property; a JSON null still marks the option as set,
                        // with a null list.
                        balancePlatformPayoutSchedules = new Option<List<BalancePlatformConfiguration>>(JsonSerializer.Deserialize<List<BalancePlatformConfiguration>>(ref utf8JsonReader, jsonSerializerOptions));
                        break;
                    default:
                        // An unknown value is not skipped in one step; its inner tokens are read
                        // by the loop and filtered out by the depth check.
                        break;
                }
            }
        }

        BalancePlatformConfigurations balancePlatformConfigurations = new BalancePlatformConfigurations();

        // When the property is absent, the list stays null.
        if (balancePlatformPayoutSchedules.IsSet)
            balancePlatformConfigurations.BalancePlatformPayoutSchedules = balancePlatformPayoutSchedules.Value;

        return balancePlatformConfigurations;
    }

    /// <summary>
    /// Serializes a <see cref="BalancePlatformConfigurations" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="balancePlatformConfigurations"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, BalancePlatformConfigurations balancePlatformConfigurations, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();

        WriteProperties(writer, balancePlatformConfigurations, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="BalancePlatformConfigurations" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="balancePlatformConfigurations"></param>
    /// <param name="jsonSerializerOptions"></param>
    public void WriteProperties(Utf8JsonWriter writer, BalancePlatformConfigurations balancePlatformConfigurations, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WritePropertyName("balancePlatformPayoutSchedules");
        // The property is always written, as JSON null when the list is null.
        JsonSerializer.Serialize(writer, balancePlatformConfigurations.BalancePlatformPayoutSchedules, jsonSerializerOptions);
    }
}
