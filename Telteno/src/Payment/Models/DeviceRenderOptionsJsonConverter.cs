/*
 * Converts DeviceRenderOptions to and from JSON, handling the sdkInterface string and the
 * sdkUiType list. Read walks the tokens of one object, collects each known property into an Option
 * local, and only afterwards builds the model with just the properties that appeared. Write opens
 * an object and delegates to WriteProperties, which checks the model's option fields so that
 * properties never set are left out.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// A JsonConverter for type `DeviceRenderOptions`
    /// </summary>
    public class DeviceRenderOptionsJsonConverter : JsonConverter<DeviceRenderOptions>
    {
        /// <summary>
        /// Deserializes json to <see cref="DeviceRenderOptions"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        public override DeviceRenderOptions Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token, used to find the matching closing token and to pick out
            // only direct child properties.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must sit on the value's first token; a scalar such as a bare string or
            // number is rejected with JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<DeviceRenderOptions.SdkInterfaceEnum?> sdkInterface = default;
            Option<List<DeviceRenderOptions.SdkUiTypeEnum>> sdkUiType = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // A property name one level below the start, e.g. depth 1 under a root object at
                // depth 0, belongs to this object; names inside nested values lie deeper and are
                // skipped.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "sdkInterface":
                            string? sdkInterfaceRawValue = utf8JsonReader.GetString();
                            // When FromStringOrDefault yields null for the text, the raw string is
                            // converted to the enum by an explicit cast instead.
                            sdkInterface = new Option<DeviceRenderOptions.SdkInterfaceEnum?>(DeviceRenderOptions.SdkInterfaceEnum.FromStringOrDefault(sdkInterfaceRawValue) ?? (DeviceRenderOptions.SdkInterfaceEnum)sdkInterfaceRawValue);
                            break;
                        case "sdkUiType":
                            // Deserialize consumes the whole array and leaves the reader on its
                            // closing bracket, so the outer loop resumes after it.
                            sdkUiType = new Option<List<DeviceRenderOptions.SdkUiTypeEnum>>(JsonSerializer.Deserialize<List<DeviceRenderOptions.SdkUiTypeEnum>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        default:
                            break;
                    }
                }
            }

            DeviceRenderOptions deviceRenderOptions = new DeviceRenderOptions();

            // Only properties present in the JSON are assigned, so absent ones keep whatever the
            // new instance starts with.
            if (sdkInterface.IsSet)
                deviceRenderOptions.SdkInterface = sdkInterface.Value;

            if (sdkUiType.IsSet)
                deviceRenderOptions.SdkUiType = sdkUiType.Value;

            return deviceRenderOptions;
        }

        /// <summary>
        /// Serializes a <see cref="DeviceRenderOptions"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="deviceRenderOptions"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, DeviceRenderOptions deviceRenderOptions, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, deviceRenderOptions, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="DeviceRenderOptions"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="deviceRenderOptions"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, DeviceRenderOptions deviceRenderOptions, JsonSerializerOptions jsonSerializerOptions)
        {
            // Written only when the option was set and holds a value; an explicit null is dropped
            // rather than written as null.
            if (deviceRenderOptions._SdkInterfaceOption.IsSet && deviceRenderOptions.SdkInterface != null)
            {
                // The outer Value unwraps the Option, the inner one the nullable enum, which the
                // check above has shown is not null.
                string? sdkInterfaceRawValue = DeviceRenderOptions.SdkInterfaceEnum.ToJsonValue(deviceRenderOptions._SdkInterfaceOption.Value.Value);
                writer.WriteString("sdkInterface", sdkInterfaceRawValue);
            }
            // A set option is enough here: a null list is passed to the serializer and comes out
            // as JSON null.
            if (deviceRenderOptions._SdkUiTypeOption.IsSet)
            {
                writer.WritePropertyName("sdkUiType");
                JsonSerializer.Serialize(writer, deviceRenderOptions.SdkUiType, jsonSerializerOptions);
            }
        }
    }
}
