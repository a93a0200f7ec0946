/*
 * Carries the integrator, name and version of the calling platform as optional strings, each kept
 * in an Option backing property that every set replaces, null included; JSON is left to
 * ExternalPlatformJsonConverter.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// The platform the request comes from.
    /// </summary>
    [JsonConverter(typeof(ExternalPlatformJsonConverter))]
    public class ExternalPlatform
    {
        public ExternalPlatform() { }

        /// <summary>
        /// Hidden from editors and JSON; Integrator reads through it and writes a new Option on
        /// each assignment, the same as Name and Version do.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _IntegratorOption { get; private set; }

        [JsonPropertyName("integrator")]
        public string? Integrator { get { return this._IntegratorOption; } set { this._IntegratorOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _NameOption { get; private set; }

        [JsonPropertyName("name")]
        public string? Name { get { return this._NameOption; } set { this._NameOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _VersionOption { get; private set; }

        [JsonPropertyName("version")]
        public string? Version { get { return this._VersionOption; } set { this._VersionOption = new(value); } }
    }
}
