/*
 * Models two 3-D Secure 2 device settings: an interface kind and a list of UI types. Each is
 * stored in an Option backing property, which every set replaces with a new one, even when the
 * value is null. Both value types are open string enums. Any string converts into them, they
 * compare case-insensitively, and they round-trip through JSON unchanged, because the lookup of
 * known values finds none and the reader falls back to wrapping the raw text. The outer class
 * names DeviceRenderOptionsJsonConverter for its own JSON handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// How the shopper's device renders 3-D Secure 2 screens.
    /// </summary>
    [JsonConverter(typeof(DeviceRenderOptionsJsonConverter))]
    public class DeviceRenderOptions
    {
        public DeviceRenderOptions() { }

        /// <summary>
        /// Backing store for SdkInterface, hidden from editors and from JSON, which uses the public
        /// property instead; it holds its default until the first set.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<SdkInterfaceEnum?> _SdkInterfaceOption { get; private set; }

        /// <summary>
        /// Each set, null included, replaces the Option with one built from the value; the get
        /// converts the stored Option back to the enum type.
        /// </summary>
        [JsonPropertyName("sdkInterface")]
        public SdkInterfaceEnum? SdkInterface { get { return this._SdkInterfaceOption; } set { this._SdkInterfaceOption = new(value); } }

        /// <summary>
        /// Backing store for SdkUiType, replaced on each set of the list exactly as
        /// _SdkInterfaceOption is.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<SdkUiTypeEnum>> _SdkUiTypeOption { get; private set; }

        [JsonPropertyName("sdkUiType")]
        public List<SdkUiTypeEnum> SdkUiType { get { return this._SdkUiTypeOption; } set { this._SdkUiTypeOption = new(value); } }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(SdkInterfaceEnumJsonConverter))]
        public class SdkInterfaceEnum : IEnum
        {
            /// <summary>
            /// Keeps the text exactly as given; it is public and settable, so equality and hashing
            /// always follow its current content.
            /// </summary>
            public string Value { get; set; }

            private SdkInterfaceEnum(string value)
            {
                Value = value;
            }

            /// <summary>
            /// Any non-null string becomes an instance with no check, so "app" and "APP" both
            /// convert; null stays null.
            /// </summary>
            public static implicit operator SdkInterfaceEnum?(string? value)
            {
                return value != null ? new SdkInterfaceEnum(value) : null;
            }

            public static implicit operator string?(SdkInterfaceEnum? option)
            {
                return option?.Value;
            }

            /// <summary>
            /// Compares Value ordinally ignoring case, so "Native" == "native" is true, and two
            /// null operands are equal because string.Equals(null, null) is true.
            /// </summary>
            public static bool operator ==(SdkInterfaceEnum? left, SdkInterfaceEnum? right)
            {
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(SdkInterfaceEnum? left, SdkInterfaceEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is SdkInterfaceEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Uses the same case-insensitive comparer as Equals, so instances that compare
                // equal share a hash code.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            /// <summary>
            /// Always returns null because no known values exist, so callers fall back to wrapping
            /// the raw string.
            /// </summary>
            public static SdkInterfaceEnum? FromStringOrDefault(string value)
            {
                return null;
            }

            public static string? ToJsonValue(SdkInterfaceEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class SdkInterfaceEnumJsonConverter : JsonConverter<SdkInterfaceEnum>
            {
                public override SdkInterfaceEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // JSON null gives null. Any other string goes to the lookup, gets null back,
                    // and is wrapped as read, so "Browser" is written back as "Browser". A
                    // non-string token makes GetString throw InvalidOperationException.
                    return value != null ? FromStringOrDefault(value) ?? new SdkInterfaceEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, SdkInterfaceEnum value, JsonSerializerOptions jsonOptions)
                {
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(SdkUiTypeEnumJsonConverter))]
        public class SdkUiTypeEnum : IEnum
        {
            /// <summary>
            /// Same rules as SdkInterfaceEnum.Value: the text is kept as given, and equality and
            /// hashing are case-insensitive over its current content.
            /// </summary>
            public string Value { get; set; }

            private SdkUiTypeEnum(string value)
            {
                Value = value;
            }

            public static implicit operator SdkUiTypeEnum?(string? value)
            {
                return value != null ? new SdkUiTypeEnum(value) : null;
            }

            public static implicit operator string?(SdkUiTypeEnum? option)
            {
                return option?.Value;
            }

            public static bool operator ==(SdkUiTypeEnum? left, SdkUiTypeEnum? right)
            {
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(SdkUiTypeEnum? left, SdkUiTypeEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is SdkUiTypeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            /// <summary>
            /// Always null, so SdkUiTypeEnumJsonConverter.Read keeps every string it reads; for
            /// example "xyz" becomes an instance with that exact Value.
            /// </summary>
            public static SdkUiTypeEnum? FromStringOrDefault(string value)
            {
                return null;
            }

            public static string? ToJsonValue(SdkUiTypeEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class SdkUiTypeEnumJsonConverter : JsonConverter<SdkUiTypeEnum>
            {
                public override SdkUiTypeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    return value != null ? FromStringOrDefault(value) ?? new SdkUiTypeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, SdkUiTypeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // ToJsonValue returns Value unchanged, so writing emits the stored text with
                    // its original casing.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
