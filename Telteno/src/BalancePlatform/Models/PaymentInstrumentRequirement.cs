/*
 * Models a requirement on payment instruments: a description, one or several issuing country
 * codes, a cross-platform flag, an instrument type and a requirement type. Every property except
 * Type sits behind a hidden Option wrapper, so an assigned value, even null, can be told apart
 * from one never set. The two nested enums accept any string, compare it case-insensitively, and
 * serialize back to the exact string they hold.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.BalancePlatform.Models
{
    /// <summary>
    /// A requirement on the payment instruments of an account holder.
    /// </summary>
    [JsonConverter(typeof(PaymentInstrumentRequirementJsonConverter))]
    public class PaymentInstrumentRequirement
    {
        /// <summary>
        /// Sets nothing; every Option backing property stays at its default until its setter runs.
        /// </summary>
        public PaymentInstrumentRequirement() { }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _DescriptionOption { get; private set; }

        /// <summary>
        /// Assigning through this setter, even null, replaces the Option with a new wrapper around
        /// the value.
        /// </summary>
        [JsonPropertyName("description")]
        public string Description { get { return this._DescriptionOption; } set { this._DescriptionOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _IssuingCountryCodeOption { get; private set; }

        [JsonPropertyName("issuingCountryCode")]
        public string IssuingCountryCode { get { return this._IssuingCountryCodeOption; } set { this._IssuingCountryCodeOption = new(value); } }

        /// <summary>
        /// Holds the list of country codes alongside the single IssuingCountryCode; the two are
        /// separate properties and nothing here keeps them consistent.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>> _IssuingCountryCodesOption { get; private set; }

        [JsonPropertyName("issuingCountryCodes")]
        public List<string> IssuingCountryCodes { get { return this._IssuingCountryCodesOption; } set { this._IssuingCountryCodesOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _OnlyForCrossBalancePlatformOption { get; private set; }

        /// <summary>
        /// The nullable bool lets an explicit null be assigned, and the setter wraps it like any
        /// other value.
        /// </summary>
        [JsonPropertyName("onlyForCrossBalancePlatform")]
        public bool? OnlyForCrossBalancePlatform { get { return this._OnlyForCrossBalancePlatformOption; } set { this._OnlyForCrossBalancePlatformOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<PaymentInstrumentTypeEnum> _PaymentInstrumentTypeOption { get; private set; }

        /// <summary>
        /// Typed with the nested PaymentInstrumentTypeEnum, so any string can be assigned through
        /// its implicit conversion.
        /// </summary>
        [JsonPropertyName("paymentInstrumentType")]
        public PaymentInstrumentTypeEnum PaymentInstrumentType { get { return this._PaymentInstrumentTypeOption; } set { this._PaymentInstrumentTypeOption = new(value); } }

        /// <summary>
        /// Type is the only plain property here. Its TypeEnum is this class's own nested type,
        /// distinct from the TypeEnum of PaymentInstrumentInfo, so the two convert into each other
        /// only through string.
        /// </summary>
        [JsonPropertyName("type")]
        public TypeEnum Type { get; set; }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(PaymentInstrumentTypeEnumJsonConverter))]
        public class PaymentInstrumentTypeEnum : IEnum
        {
            /// <summary>
            /// Keeps the string as given; only comparisons ignore its case.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// Private, so instances come only from the implicit conversion or the JSON converter.
            /// </summary>
            private PaymentInstrumentTypeEnum(string value)
            {
                Value = value;
            }

            /// <summary>
            /// A null string yields a null reference instead of an instance with a null Value.
            /// </summary>
            public static implicit operator PaymentInstrumentTypeEnum?(string? value)
            {
                return value != null ? new PaymentInstrumentTypeEnum(value) : null;
            }

            public static implicit operator string?(PaymentInstrumentTypeEnum? option)
            {
                return option?.Value;
            }

            /// <summary>
            /// Ordinal, case-insensitive comparison over Value; two null operands compare equal.
            /// </summary>
            public static bool operator ==(PaymentInstrumentTypeEnum? left, PaymentInstrumentTypeEnum? right)
            {
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(PaymentInstrumentTypeEnum? left, PaymentInstrumentTypeEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is PaymentInstrumentTypeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Matches the comparer used by Equals, so case variants share a hash.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            /// <summary>
            /// Lists no known values and always returns null.
            /// </summary>
            public static PaymentInstrumentTypeEnum? FromStringOrDefault(string value)
            {
                return null;
            }

            public static string? ToJsonValue(PaymentInstrumentTypeEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class PaymentInstrumentTypeEnumJsonConverter : JsonConverter<PaymentInstrumentTypeEnum>
            {
                public override PaymentInstrumentTypeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // JSON null gives null; any string becomes a new instance because
                    // FromStringOrDefault returns null. A non-string token makes GetString throw.
                    return value != null ? FromStringOrDefault(value) ?? new PaymentInstrumentTypeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, PaymentInstrumentTypeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes the stored string unchanged.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(TypeEnumJsonConverter))]
        public class TypeEnum : IEnum
        {
            public string Value { get; set; }

            private TypeEnum(string value)
            {
                Value = value;
            }

            public static implicit operator TypeEnum?(string? value)
            {
                // Converts a null string to a null reference; any other string is wrapped as
                // given.
                return value != null ? new TypeEnum(value) : null;
            }

            public static implicit operator string?(TypeEnum? option)
            {
                return option?.Value;
            }

            public static bool operator ==(TypeEnum? left, TypeEnum? right)
            {
                // "Limit" == "LIMIT" is true here, since the comparison is ordinal and ignores
                // case.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(TypeEnum? left, TypeEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is TypeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static TypeEnum? FromStringOrDefault(string value)
            {
                // Always returns null, so reads fall back to wrapping the string.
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
                    // Reading a JSON null gives null; any string is kept as read.
                    return value != null ? FromStringOrDefault(value) ?? new TypeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, TypeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes Value unchanged, so the original casing survives serialization.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
