/*
 * Holds a request to be forwarded with stored payment details as a JSON-serialisable object: a
 * body, an HTTP method held in an open string-enum class, and optional credentials, headers and
 * URL suffix. Each optional value sits in a hidden Option field, and only its public property's
 * setter replaces that field. The nested converter turns any JSON string into an HttpMethodEnum
 * and writes the text back unchanged. The enum compares values without regard to case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// The request to forward to a third party with stored payment details.
    /// </summary>
    [JsonConverter(typeof(CheckoutOutgoingForwardRequestJsonConverter))]
    public class CheckoutOutgoingForwardRequest
    {
        public CheckoutOutgoingForwardRequest() { }

        [JsonPropertyName("body")]
        public string? Body { get; set; }

        [JsonPropertyName("httpMethod")]
        public HttpMethodEnum HttpMethod { get; set; }

        /// <summary>
        /// Its setter is private, so only the Credentials setter replaces this field. JsonIgnore
        /// keeps it out of the JSON, and EditorBrowsable hides it from code completion.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _CredentialsOption { get; private set; }

        /// <summary>
        /// The getter depends on an implicit conversion from Option&lt;string&gt; to string. The
        /// setter wraps every value, null included, in a new Option.
        /// </summary>
        [JsonPropertyName("credentials")]
        public string Credentials { get { return this._CredentialsOption; } set { this._CredentialsOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, string>> _HeadersOption { get; private set; }

        [JsonPropertyName("headers")]
        public Dictionary<string, string> Headers { get { return this._HeadersOption; } set { this._HeadersOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> _UrlSuffixOption { get; private set; }

        [JsonPropertyName("urlSuffix")]
        public string UrlSuffix { get { return this._UrlSuffixOption; } set { this._UrlSuffixOption = new(value); } }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(HttpMethodEnumJsonConverter))]
        public class HttpMethodEnum : IEnum
        {
            public string Value { get; set; }

            private HttpMethodEnum(string value)
            {
                Value = value;
            }

            public static implicit operator HttpMethodEnum?(string? value)
            {
                return value != null ? new HttpMethodEnum(value) : null;
            }

            public static implicit operator string?(HttpMethodEnum? option)
            {
                return option?.Value;
            }

            public static bool operator ==(HttpMethodEnum? left, HttpMethodEnum? right)
            {
                // The comparison is ordinal and case-insensitive, so "post" == "POST" is true. Two
                // nulls are equal, and null compared with an instance is not.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(HttpMethodEnum? left, HttpMethodEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is HttpMethodEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Shares the comparer used by Equals, so values that compare equal, such as "Get"
                // and "GET", hash alike.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static HttpMethodEnum? FromStringOrDefault(string value)
            {
                return null;
            }

            public static string? ToJsonValue(HttpMethodEnum? value)
            {
                if (value == null)
                    return null;

                return value.Value;
            }

            public class HttpMethodEnumJsonConverter : JsonConverter<HttpMethodEnum>
            {
                public override HttpMethodEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // JSON null yields null. Any string, for example "PATCH", becomes a new
                    // instance with that exact text, because FromStringOrDefault always returns
                    // null.
                    return value != null ? FromStringOrDefault(value) ?? new HttpMethodEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, HttpMethodEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes Value with its original casing.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
