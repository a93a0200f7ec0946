/*
 * Converts ExternalPlatform, three optional strings named integrator, name and version, to and
 * from JSON. Read collects each recognised direct property of the object into an Option local and
 * then assigns the found ones to a new instance; Write wraps WriteProperties in an object.
 * Serialization writes a string only when its option field is set and the value is not null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using System.ComponentModel.DataAnnotations;
using Telteno.Core;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// A JsonConverter for type `ExternalPlatform`
    /// </summary>
    public class ExternalPlatformJsonConverter : JsonConverter<ExternalPlatform>
    {
        /// <summary>
        /// Deserializes json to <see cref="ExternalPlatform"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        public override ExternalPlatform Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Recorded before reading so that the matching end token and the direct child
            // properties can be recognised by depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Kept to decide which closing token, EndObject or EndArray, ends the loop.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string?> integrator = default;
            Option<string?> name = default;
            Option<string?> version = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // An array start is accepted as well; the loop then ends at the EndArray at the
                // same depth, and since array elements hold no property names one level down,
                // every field stays unset.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Advances onto the value; for a string the next loop Read steps past it, for
                    // an unknown object or array the loop walks through its tokens without
                    // matching deeper names.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "integrator":
                            // A JSON null is stored as a set Option holding null, which differs
                            // from the property being absent.
                            integrator = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "name":
                            name = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "version":
                            version = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        default:
                            break;
                    }
                }
            }

            ExternalPlatform externalPlatform = new ExternalPlatform();

            // Each property is copied only when it appeared, e.g. JSON with just name assigns Name
            // and leaves Integrator and Version untouched.
            if (integrator.IsSet)
                externalPlatform.Integrator = integrator.Value;

            if (name.IsSet)
                externalPlatform.Name = name.Value;

            if (version.IsSet)
                externalPlatform.Version = version.Value;

            return externalPlatform;
        }

        /// <summary>
        /// Serializes a <see cref="ExternalPlatform"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="externalPlatform"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, ExternalPlatform externalPlatform, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            // WriteProperties emits only name/value pairs and relies on this object having been
            // opened.
            WriteProperties(writer, externalPlatform, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="ExternalPlatform"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="externalPlatform"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, ExternalPlatform externalPlatform, JsonSerializerOptions jsonSerializerOptions)
        {
            // Both conditions are needed: an unset option or a null value each leave the key out.
            if (externalPlatform._IntegratorOption.IsSet && externalPlatform.Integrator != null)
                writer.WriteString("integrator", externalPlatform.Integrator);

            if (externalPlatform._NameOption.IsSet && externalPlatform.Name != null)
                writer.WriteString("name", externalPlatform.Name);

            if (externalPlatform._VersionOption.IsSet && externalPlatform.Version != null)
                writer.WriteString("version", externalPlatform.Version);
        }
    }
}
