/*
 * Models a transfer's purchase data: an airline record, a list of lodging records and a type held
 * as an extensible string value. Airline and Lodging follow the Option-wrapper pattern, while Type
 * is a plain property. TypeEnum accepts any string and compares values ignoring case. It converts
 * implicitly to and from string. Its nested converter reads a JSON string into a TypeEnum and
 * writes the Value back out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// Purchase data of a transfer: airline or lodging.
    /// </summary>
    [JsonConverter(typeof(MerchantPurchaseDataJsonConverter))]
    public class MerchantPurchaseData
    {
        public MerchantPurchaseData() { }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Airline> _AirlineOption { get; private set; }

        /// <summary>
        /// Reading goes through Option's implicit conversion to Airline; setting always stores a
        /// fresh Option, even for null.
        /// </summary>
        [JsonPropertyName("airline")]
        public Airline Airline { get { return this._AirlineOption; } set { this._AirlineOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<Lodging>> _LodgingOption { get; private set; }

        [JsonPropertyName("lodging")]
        public List<Lodging> Lodging { get { return this._LodgingOption; } set { this._LodgingOption = new(value); } }

        /// <summary>
        /// Type is stored directly, without an Option wrapper, and stays null until something
        /// assigns it.
        /// </summary>
        [JsonPropertyName("type")]
        public TypeEnum Type { get; set; }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(TypeEnumJsonConverter))]
        public class TypeEnum : IEnum
        {
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so instances come only from the implicit conversion from
            /// string or from the converter's Read.
            /// </summary>
            private TypeEnum(string value)
            {
                Value = value;
            }

            public static implicit operator TypeEnum?(string? value)
            {
                // Null maps to null, so converting a missing string never produces a TypeEnum
                // whose Value is null.
                return value != null ? new TypeEnum(value) : null;
            }

            public static implicit operator string?(TypeEnum? option)
            {
                return option?.Value;
            }

            public static bool operator ==(TypeEnum? left, TypeEnum? right)
            {
                // The comparison ignores case, so "Airline" and "AIRLINE" are equal, and two null
                // operands also compare equal.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(TypeEnum? left, TypeEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // Equals matches the operators: only another TypeEnum with a case-insensitively
                // equal Value counts as equal.
                return obj is TypeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // The hash uses the same case-insensitive comparer as Equals, so values that
                // compare equal also hash equal in dictionaries and sets.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static TypeEnum? FromStringOrDefault(string value)
            {
                // Returns null for every input, so no string is ever mapped to a predefined
                // instance.
                return null;
            }

            public static string? ToJsonValue(TypeEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class TypeEnumJsonConverter : JsonConverter<TypeEnum>
            {
                public override TypeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // FromStringOrDefault always yields null, so every string read is wrapped
                    // exactly as it appeared in the JSON.
                    return value != null ? FromStringOrDefault(value) ?? new TypeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, TypeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes Value unchanged, keeping whatever casing was read or assigned.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
