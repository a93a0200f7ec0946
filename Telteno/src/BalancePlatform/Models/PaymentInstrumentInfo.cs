/*
 * Models the body for creating a payment instrument, together with three string-backed enum types
 * for its type, status and status reason. Three properties are plain auto-properties. Every other
 * property keeps its value inside an Option wrapper that is hidden from JSON and from editors, so
 * an assigned value can be told apart from one that was never set. The nested enums accept any
 * string, compare it case-insensitively, and carry their own JSON converters that read and write
 * that string unchanged.
 */
using System;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.BalancePlatform.Models
{
    /// <summary>
    /// A payment instrument to create: its balance account, type, card or bank account and status.
    /// </summary>
    [JsonConverter(typeof(PaymentInstrumentInfoJsonConverter))]
    public class PaymentInstrumentInfo
    {
        /// <summary>
        /// Sets nothing; each Option backing property keeps its default until the matching public
        /// setter runs.
        /// </summary>
        public PaymentInstrumentInfo() { }

        /// <summary>
        /// BalanceAccountId, IssuingCountryCode and Type are stored directly with no Option, so
        /// nothing records whether they were assigned.
        /// </summary>
        [JsonPropertyName("balanceAccountId")]
        public string BalanceAccountId { get; set; }

        [JsonPropertyName("issuingCountryCode")]
        public string IssuingCountryCode { get; set; }

        [JsonPropertyName("type")]
        public TypeEnum Type { get; set; }

        /// <summary>
        /// The backing store for BankAccount: JsonIgnore keeps it out of the payload and
        /// EditorBrowsable hides it from completion. The private setter means only the public
        /// property can replace it.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BankAccountModel> _BankAccountOption { get; private set; }

        /// <summary>
        /// The setter wraps every assigned value, null included, in a new Option, so assigning null
        /// still replaces the wrapper. The getter relies on Option converting implicitly back to
        /// the value.
        /// </summary>
        [JsonPropertyName("bankAccount")]
        public BankAccountModel BankAccount { get { return this._BankAccountOption; } set { this._BankAccountOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CardInfo> _CardOption { get; private set; }

        /// <summary>
        /// Follows the same wrapper pattern as BankAccount, so a card and a bank account can each
        /// be set or left untouched independently.
        /// </summary>
        [JsonPropertyName("card")]
        public CardInfo Card { get { return this._CardOption; } set { this._CardOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _DescriptionOption { get; private set; }

        [JsonPropertyName("description")]
        public string Description { get { return this._DescriptionOption; } set { this._DescriptionOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _PaymentInstrumentGroupIdOption { get; private set; }

        [JsonPropertyName("paymentInstrumentGroupId")]
        public string PaymentInstrumentGroupId { get { return this._PaymentInstrumentGroupIdOption; } set { this._PaymentInstrumentGroupIdOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _ReferenceOption { get; private set; }

        [JsonPropertyName("reference")]
        public string Reference { get { return this._ReferenceOption; } set { this._ReferenceOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<StatusEnum> _StatusOption { get; private set; }

        /// <summary>
        /// Status is typed with the extensible StatusEnum below, so any string assigned through its
        /// implicit conversion is accepted.
        /// </summary>
        [JsonPropertyName("status")]
        public StatusEnum Status { get { return this._StatusOption; } set { this._StatusOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _StatusCommentOption { get; private set; }

        [JsonPropertyName("statusComment")]
        public string StatusComment { get { return this._StatusCommentOption; } set { this._StatusCommentOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<StatusReasonEnum> _StatusReasonOption { get; private set; }

        /// <summary>
        /// StatusReason uses its own StatusReasonEnum type, so a StatusEnum value cannot be
        /// assigned here except by converting through string.
        /// </summary>
        [JsonPropertyName("statusReason")]
        public StatusReasonEnum StatusReason { get { return this._StatusReasonOption; } set { this._StatusReasonOption = new(value); } }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(StatusEnumJsonConverter))]
        public class StatusEnum : IEnum
        {
            /// <summary>
            /// Holds the string exactly as given. Its casing is kept for output but ignored by
            /// every comparison below.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so instances come only from the implicit string
            /// conversion or from the JSON converter.
            /// </summary>
            private StatusEnum(string value)
            {
                Value = value;
            }

            /// <summary>
            /// A null string converts to a null reference rather than to an instance with a null
            /// Value.
            /// </summary>
            public static implicit operator StatusEnum?(string? value)
            {
                return value != null ? new StatusEnum(value) : null;
            }

            public static implicit operator string?(StatusEnum? option)
            {
                return option?.Value;
            }

            /// <summary>
            /// Compares Value ordinally and ignores case, so "Active" == "ACTIVE" is true. Two
            /// nulls compare equal because string.Equals(null, null) is true.
            /// </summary>
            public static bool operator ==(StatusEnum? left, StatusEnum? right)
            {
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(StatusEnum? left, StatusEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is StatusEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Uses the same OrdinalIgnoreCase comparer as Equals, so values differing only in case
            /// hash alike, which dictionary and set keys need.
            /// </summary>
            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            /// <summary>
            /// No known values are listed, so this always returns null and the converter falls back
            /// to a new instance built from the string.
            /// </summary>
            public static StatusEnum? FromStringOrDefault(string value)
            {
                return null;
            }

            public static string? ToJsonValue(StatusEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class StatusEnumJsonConverter : JsonConverter<StatusEnum>
            {
                public override StatusEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // GetString yields null for a JSON null token, which gives a null enum. Any
                    // string falls through the null from FromStringOrDefault to a new instance, so
                    // "closed" round-trips unchanged. A token that is neither string nor null
                    // makes GetString throw InvalidOperationException.
                    return value != null ? FromStringOrDefault(value) ?? new StatusEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, StatusEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes Value verbatim, keeping the casing that was read or assigned.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(StatusReasonEnumJsonConverter))]
        public class StatusReasonEnum : IEnum
        {
            public string Value { get; set; }

            private StatusReasonEnum(string value)
            {
                Value = value;
            }

            /// <summary>
            /// Follows the same conversion rule as StatusEnum: a null string gives a null
            /// reference, and any other string becomes a new instance.
            /// </summary>
            public static implicit operator StatusReasonEnum?(string? value)
            {
                return value != null ? new StatusReasonEnum(value) : null;
            }

            public static implicit operator string?(StatusReasonEnum? option)
            {
                return option?.Value;
            }

            /// <summary>
            /// Uses ordinal comparison that ignores case, so two reasons differing only in letter
            /// case are equal.
            /// </summary>
            public static bool operator ==(StatusReasonEnum? left, StatusReasonEnum? right)
            {
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(StatusReasonEnum? left, StatusReasonEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is StatusReasonEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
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
            /// Always null, so every string read from JSON becomes a new instance.
            /// </summary>
            public static StatusReasonEnum? FromStringOrDefault(string value)
            {
                return null;
            }

            public static string? ToJsonValue(StatusReasonEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class StatusReasonEnumJsonConverter : JsonConverter<StatusReasonEnum>
            {
                public override StatusReasonEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // A JSON null gives null, and any other string is wrapped as read.
                    return value != null ? FromStringOrDefault(value) ?? new StatusReasonEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, StatusReasonEnum value, JsonSerializerOptions jsonOptions)
                {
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

            /// <summary>
            /// A null string gives a null reference, so assigning (string)null to Type leaves the
            /// property null.
            /// </summary>
            public static implicit operator TypeEnum?(string? value)
            {
                return value != null ? new TypeEnum(value) : null;
            }

            public static implicit operator string?(TypeEnum? option)
            {
                return option?.Value;
            }

            /// <summary>
            /// Ignores case: "Card" and "card" compare equal, and their hash codes agree through
            /// the comparer used in GetHashCode.
            /// </summary>
            public static bool operator ==(TypeEnum? left, TypeEnum? right)
            {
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

            /// <summary>
            /// Returns null for every input, so the converter never maps a string to a shared
            /// instance.
            /// </summary>
            public static TypeEnum? FromStringOrDefault(string value)
            {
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
                    // Each read string produces a fresh TypeEnum; equality between two reads rests
                    // on the overridden operators, not on reference identity.
                    return value != null ? FromStringOrDefault(value) ?? new TypeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, TypeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Emits the stored string, so a read-then-write cycle reproduces the original
                    // text.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
