/*
 * Holds a created checkout session as a JSON-serialisable object. A few members are plain
 * properties, while a long run of optional ones each keep their value in a hidden Option field
 * that only the matching public property's setter replaces. The class-level attribute sends
 * serialisation of the whole object through the named converter type. The JsonPropertyName
 * attributes give the wire name for each member. Six nested open enum classes wrap string values
 * such as channel or mode; each compares case-insensitively, converts implicitly to and from
 * string, and has its own converter that accepts any JSON string and writes the stored text back
 * unchanged.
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
    /// A payment session created for the checkout.
    /// </summary>
    [JsonConverter(typeof(CreateCheckoutSessionResponseJsonConverter))]
    public class CreateCheckoutSessionResponse
    {
        /// <summary>
        /// Assigns nothing. Amount and ExpiresAt keep their type defaults, and every Option field
        /// keeps its own default until a setter or deserialisation fills it.
        /// </summary>
        public CreateCheckoutSessionResponse() { }

        /// <summary>
        /// Declared without ? but never initialised here, so a freshly built instance holds the
        /// type's default until a value is assigned or read in.
        /// </summary>
        [JsonPropertyName("amount")]
        public Amount Amount { get; set; }

        /// <summary>
        /// This is a value type, so when it has not been set it holds default(DateTimeOffset), not
        /// null. This property alone cannot tell an absent expiry from that default.
        /// </summary>
        [JsonPropertyName("expiresAt")]
        public DateTimeOffset ExpiresAt { get; set; }

        /// <summary>
        /// Plain nullable properties like this one have no Option wrapper, so null is their only
        /// sign of an absent value.
        /// </summary>
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonPropertyName("merchantAccount")]
        public string? MerchantAccount { get; set; }

        [JsonPropertyName("reference")]
        public string? Reference { get; set; }

        [JsonPropertyName("returnUrl")]
        public string? ReturnUrl { get; set; }

        /// <summary>
        /// Every Option-backed member below follows the same pattern. JsonIgnore keeps the wrapper
        /// out of the JSON, EditorBrowsable(Never) hides it from code completion, and the private
        /// setter leaves the public property as the only way to change it.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AccountInfo?> _AccountInfoOption { get; private set; }

        /// <summary>
        /// The getter relies on an implicit conversion from Option&lt;AccountInfo?&gt; to
        /// AccountInfo?. The setter builds a new Option on every assignment, null included, so the
        /// wrapper is replaced rather than changed in place.
        /// </summary>
        [JsonPropertyName("accountInfo")]
        public AccountInfo? AccountInfo { get { return this._AccountInfoOption; } set { this._AccountInfoOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Amount?> _AdditionalAmountOption { get; private set; }

        [JsonPropertyName("additionalAmount")]
        public Amount? AdditionalAmount { get { return this._AdditionalAmountOption; } set { this._AdditionalAmountOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, string>?> _AdditionalDataOption { get; private set; }

        [JsonPropertyName("additionalData")]
        public Dictionary<string, string>? AdditionalData { get { return this._AdditionalDataOption; } set { this._AdditionalDataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>?> _AllowedPaymentMethodsOption { get; private set; }

        [JsonPropertyName("allowedPaymentMethods")]
        public List<string>? AllowedPaymentMethods { get { return this._AllowedPaymentMethodsOption; } set { this._AllowedPaymentMethodsOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ApplicationInfo?> _ApplicationInfoOption { get; private set; }

        [JsonPropertyName("applicationInfo")]
        public ApplicationInfo? ApplicationInfo { get { return this._ApplicationInfoOption; } set { this._ApplicationInfoOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AuthenticationData?> _AuthenticationDataOption { get; private set; }

        [JsonPropertyName("authenticationData")]
        public AuthenticationData? AuthenticationData { get { return this._AuthenticationDataOption; } set { this._AuthenticationDataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BillingAddress?> _BillingAddressOption { get; private set; }

        [JsonPropertyName("billingAddress")]
        public BillingAddress? BillingAddress { get { return this._BillingAddressOption; } set { this._BillingAddressOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>?> _BlockedPaymentMethodsOption { get; private set; }

        [JsonPropertyName("blockedPaymentMethods")]
        public List<string>? BlockedPaymentMethods { get { return this._BlockedPaymentMethodsOption; } set { this._BlockedPaymentMethodsOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> _CaptureDelayHoursOption { get; private set; }

        /// <summary>
        /// The setter wraps null as readily as a number. For example, CaptureDelayHours = 2 stores
        /// new Option&lt;int?&gt;(2), and CaptureDelayHours = null stores new
        /// Option&lt;int?&gt;(null).
        /// </summary>
        [JsonPropertyName("captureDelayHours")]
        public int? CaptureDelayHours { get { return this._CaptureDelayHoursOption; } set { this._CaptureDelayHoursOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ChannelEnum?> _ChannelOption { get; private set; }

        /// <summary>
        /// A string can be assigned here through ChannelEnum's implicit conversion. For example,
        /// Channel = "value" stores a ChannelEnum whose Value is "value", and assigning a null
        /// string stores an Option wrapping null.
        /// </summary>
        [JsonPropertyName("channel")]
        public ChannelEnum? Channel { get { return this._ChannelOption; } set { this._ChannelOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Company?> _CompanyOption { get; private set; }

        [JsonPropertyName("company")]
        public Company? Company { get { return this._CompanyOption; } set { this._CompanyOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _CountryCodeOption { get; private set; }

        [JsonPropertyName("countryCode")]
        public string? CountryCode { get { return this._CountryCodeOption; } set { this._CountryCodeOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DateTimeOffset?> _DateOfBirthOption { get; private set; }

        [JsonPropertyName("dateOfBirth")]
        public DateTimeOffset? DateOfBirth { get { return this._DateOfBirthOption; } set { this._DateOfBirthOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DateTimeOffset?> _DeliverAtOption { get; private set; }

        [JsonPropertyName("deliverAt")]
        public DateTimeOffset? DeliverAt { get { return this._DeliverAtOption; } set { this._DeliverAtOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DeliveryAddress?> _DeliveryAddressOption { get; private set; }

        [JsonPropertyName("deliveryAddress")]
        public DeliveryAddress? DeliveryAddress { get { return this._DeliveryAddressOption; } set { this._DeliveryAddressOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _EnableOneClickOption { get; private set; }

        [JsonPropertyName("enableOneClick")]
        public bool? EnableOneClick { get { return this._EnableOneClickOption; } set { this._EnableOneClickOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _EnablePayOutOption { get; private set; }

        [JsonPropertyName("enablePayOut")]
        public bool? EnablePayOut { get { return this._EnablePayOutOption; } set { this._EnablePayOutOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _EnableRecurringOption { get; private set; }

        [JsonPropertyName("enableRecurring")]
        public bool? EnableRecurring { get { return this._EnableRecurringOption; } set { this._EnableRecurringOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<FundOrigin?> _FundOriginOption { get; private set; }

        [JsonPropertyName("fundOrigin")]
        public FundOrigin? FundOrigin { get { return this._FundOriginOption; } set { this._FundOriginOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<FundRecipient?> _FundRecipientOption { get; private set; }

        [JsonPropertyName("fundRecipient")]
        public FundRecipient? FundRecipient { get { return this._FundRecipientOption; } set { this._FundRecipientOption = new(value); } }

        /// <summary>
        /// Unlike the other collections in this class, this Option is over a non-nullable
        /// Dictionary. Its setter still wraps whatever value it receives.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, CheckoutSessionInstallmentOption>> _InstallmentOptionsOption { get; private set; }

        /// <summary>
        /// Keys map to CheckoutSessionInstallmentOption values. The getter converts the stored
        /// Option back to the dictionary through the same implicit conversion the other properties
        /// use.
        /// </summary>
        [JsonPropertyName("installmentOptions")]
        public Dictionary<string, CheckoutSessionInstallmentOption> InstallmentOptions { get { return this._InstallmentOptionsOption; } set { this._InstallmentOptionsOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<LineItem>?> _LineItemsOption { get; private set; }

        [JsonPropertyName("lineItems")]
        public List<LineItem>? LineItems { get { return this._LineItemsOption; } set { this._LineItemsOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Mandate?> _MandateOption { get; private set; }

        [JsonPropertyName("mandate")]
        public Mandate? Mandate { get { return this._MandateOption; } set { this._MandateOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _MccOption { get; private set; }

        [JsonPropertyName("mcc")]
        public string? Mcc { get { return this._MccOption; } set { this._MccOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _MerchantOrderReferenceOption { get; private set; }

        [JsonPropertyName("merchantOrderReference")]
        public string? MerchantOrderReference { get { return this._MerchantOrderReferenceOption; } set { this._MerchantOrderReferenceOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, string>?> _MetadataOption { get; private set; }

        [JsonPropertyName("metadata")]
        public Dictionary<string, string>? Metadata { get { return this._MetadataOption; } set { this._MetadataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ModeEnum?> _ModeOption { get; private set; }

        /// <summary>
        /// Accepts either a ModeEnum or a plain string through the implicit conversion. Equality
        /// checks on the result ignore case.
        /// </summary>
        [JsonPropertyName("mode")]
        public ModeEnum? Mode { get { return this._ModeOption; } set { this._ModeOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ThreeDSecureData?> _MpiDataOption { get; private set; }

        [JsonPropertyName("mpiData")]
        public ThreeDSecureData? MpiData { get { return this._MpiDataOption; } set { this._MpiDataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<PlatformChargebackLogic?> _PlatformChargebackLogicOption { get; private set; }

        [JsonPropertyName("platformChargebackLogic")]
        public PlatformChargebackLogic? PlatformChargebackLogic { get { return this._PlatformChargebackLogicOption; } set { this._PlatformChargebackLogicOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _RecurringExpiryOption { get; private set; }

        [JsonPropertyName("recurringExpiry")]
        public string? RecurringExpiry { get { return this._RecurringExpiryOption; } set { this._RecurringExpiryOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _RecurringFrequencyOption { get; private set; }

        [JsonPropertyName("recurringFrequency")]
        public string? RecurringFrequency { get { return this._RecurringFrequencyOption; } set { this._RecurringFrequencyOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RecurringProcessingModelEnum?> _RecurringProcessingModelOption { get; private set; }

        /// <summary>
        /// Assigning a string such as "value" creates a RecurringProcessingModelEnum through its
        /// implicit conversion before the setter wraps it in a new Option.
        /// </summary>
        [JsonPropertyName("recurringProcessingModel")]
        public RecurringProcessingModelEnum? RecurringProcessingModel { get { return this._RecurringProcessingModelOption; } set { this._RecurringProcessingModelOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _RedirectFromIssuerMethodOption { get; private set; }

        [JsonPropertyName("redirectFromIssuerMethod")]
        public string? RedirectFromIssuerMethod { get { return this._RedirectFromIssuerMethodOption; } set { this._RedirectFromIssuerMethodOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _RedirectToIssuerMethodOption { get; private set; }

        [JsonPropertyName("redirectToIssuerMethod")]
        public string? RedirectToIssuerMethod { get { return this._RedirectToIssuerMethodOption; } set { this._RedirectToIssuerMethodOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RiskData?> _RiskDataOption { get; private set; }

        [JsonPropertyName("riskData")]
        public RiskData? RiskData { get { return this._RiskDataOption; } set { this._RiskDataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _SessionDataOption { get; private set; }

        [JsonPropertyName("sessionData")]
        public string? SessionData { get { return this._SessionDataOption; } set { this._SessionDataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ShopperEmailOption { get; private set; }

        [JsonPropertyName("shopperEmail")]
        public string? ShopperEmail { get { return this._ShopperEmailOption; } set { this._ShopperEmailOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ShopperIPOption { get; private set; }

        [JsonPropertyName("shopperIP")]
        public string? ShopperIP { get { return this._ShopperIPOption; } set { this._ShopperIPOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ShopperInteractionEnum?> _ShopperInteractionOption { get; private set; }

        [JsonPropertyName("shopperInteraction")]
        public ShopperInteractionEnum? ShopperInteraction { get { return this._ShopperInteractionOption; } set { this._ShopperInteractionOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ShopperLocaleOption { get; private set; }

        [JsonPropertyName("shopperLocale")]
        public string? ShopperLocale { get { return this._ShopperLocaleOption; } set { this._ShopperLocaleOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ShopperName?> _ShopperNameOption { get; private set; }

        [JsonPropertyName("shopperName")]
        public ShopperName? ShopperName { get { return this._ShopperNameOption; } set { this._ShopperNameOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ShopperReferenceOption { get; private set; }

        [JsonPropertyName("shopperReference")]
        public string? ShopperReference { get { return this._ShopperReferenceOption; } set { this._ShopperReferenceOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ShopperStatementOption { get; private set; }

        [JsonPropertyName("shopperStatement")]
        public string? ShopperStatement { get { return this._ShopperStatementOption; } set { this._ShopperStatementOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _ShowInstallmentAmountOption { get; private set; }

        [JsonPropertyName("showInstallmentAmount")]
        public bool? ShowInstallmentAmount { get { return this._ShowInstallmentAmountOption; } set { this._ShowInstallmentAmountOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _ShowRemovePaymentMethodButtonOption { get; private set; }

        [JsonPropertyName("showRemovePaymentMethodButton")]
        public bool? ShowRemovePaymentMethodButton { get { return this._ShowRemovePaymentMethodButtonOption; } set { this._ShowRemovePaymentMethodButtonOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _SocialSecurityNumberOption { get; private set; }

        [JsonPropertyName("socialSecurityNumber")]
        public string? SocialSecurityNumber { get { return this._SocialSecurityNumberOption; } set { this._SocialSecurityNumberOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _SplitCardFundingSourcesOption { get; private set; }

        [JsonPropertyName("splitCardFundingSources")]
        public bool? SplitCardFundingSources { get { return this._SplitCardFundingSourcesOption; } set { this._SplitCardFundingSourcesOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<Split>?> _SplitsOption { get; private set; }

        [JsonPropertyName("splits")]
        public List<Split>? Splits { get { return this._SplitsOption; } set { this._SplitsOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _StoreOption { get; private set; }

        [JsonPropertyName("store")]
        public string? Store { get { return this._StoreOption; } set { this._StoreOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<StoreFiltrationModeEnum?> _StoreFiltrationModeOption { get; private set; }

        [JsonPropertyName("storeFiltrationMode")]
        public StoreFiltrationModeEnum? StoreFiltrationMode { get { return this._StoreFiltrationModeOption; } set { this._StoreFiltrationModeOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _StorePaymentMethodOption { get; private set; }

        [JsonPropertyName("storePaymentMethod")]
        public bool? StorePaymentMethod { get { return this._StorePaymentMethodOption; } set { this._StorePaymentMethodOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<StorePaymentMethodModeEnum?> _StorePaymentMethodModeOption { get; private set; }

        [JsonPropertyName("storePaymentMethodMode")]
        public StorePaymentMethodModeEnum? StorePaymentMethodMode { get { return this._StorePaymentMethodModeOption; } set { this._StorePaymentMethodModeOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _TelephoneNumberOption { get; private set; }

        [JsonPropertyName("telephoneNumber")]
        public string? TelephoneNumber { get { return this._TelephoneNumberOption; } set { this._TelephoneNumberOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _ThemeIdOption { get; private set; }

        [JsonPropertyName("themeId")]
        public string? ThemeId { get { return this._ThemeIdOption; } set { this._ThemeIdOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ThirdPartyTokenRedundancyInfo?> _ThirdPartyTokenRedundancyInfoOption { get; private set; }

        [JsonPropertyName("thirdPartyTokenRedundancyInfo")]
        public ThirdPartyTokenRedundancyInfo? ThirdPartyTokenRedundancyInfo { get { return this._ThirdPartyTokenRedundancyInfoOption; } set { this._ThirdPartyTokenRedundancyInfoOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CheckoutSessionThreeDS2RequestData?> _ThreeDS2RequestDataOption { get; private set; }

        [JsonPropertyName("threeDS2RequestData")]
        public CheckoutSessionThreeDS2RequestData? ThreeDS2RequestData { get { return this._ThreeDS2RequestDataOption; } set { this._ThreeDS2RequestDataOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _ThreeDSAuthenticationOnlyOption { get; private set; }

        [JsonPropertyName("threeDSAuthenticationOnly")]
        public bool? ThreeDSAuthenticationOnly { get { return this._ThreeDSAuthenticationOnlyOption; } set { this._ThreeDSAuthenticationOnlyOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> _TrustedShopperOption { get; private set; }

        [JsonPropertyName("trustedShopper")]
        public bool? TrustedShopper { get { return this._TrustedShopperOption; } set { this._TrustedShopperOption = new(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> _UrlOption { get; private set; }

        /// <summary>
        /// Last Option-backed property. Like the others, it changes only through this setter, and
        /// each assignment replaces the whole wrapper.
        /// </summary>
        [JsonPropertyName("url")]
        public string? Url { get { return this._UrlOption; } set { this._UrlOption = new(value); } }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(ChannelEnumJsonConverter))]
        public class ChannelEnum : IEnum
        {
            /// <summary>
            /// Value has a public setter, so the wrapped text can change after construction.
            /// Equality and the hash are computed from it on each call, so they follow its current
            /// text.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so outside code gets instances only through the implicit
            /// string conversion or the converter's Read.
            /// </summary>
            private ChannelEnum(string value)
            {
                Value = value;
            }

            public static implicit operator ChannelEnum?(string? value)
            {
                // A null string maps to a null ChannelEnum rather than to an instance with a null
                // Value. As a result, every instance built here starts with non-null text.
                return value != null ? new ChannelEnum(value) : null;
            }

            public static implicit operator string?(ChannelEnum? option)
            {
                // The null-conditional operator makes a null ChannelEnum convert to a null string
                // instead of throwing.
                return option?.Value;
            }

            public static bool operator ==(ChannelEnum? left, ChannelEnum? right)
            {
                // The comparison is ordinal and case-insensitive, so "Value" and "VALUE" are
                // equal. null == null is true, and null compared with any instance is false.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(ChannelEnum? left, ChannelEnum? right)
            {
                // Negates the same comparison, so != always gives the opposite of == for the same
                // pair.
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // Matches only another ChannelEnum. A plain string with the same text returns
                // false, because the type pattern fails before any text is compared.
                return obj is ChannelEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Uses the same comparer as Equals, so instances that compare equal, such as "ab"
                // and "AB", give the same hash.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                // Returns the stored text with its original casing, not a normalised form.
                return Value;
            }

            public static ChannelEnum? FromStringOrDefault(string value)
            {
                // Always returns null because no strings are mapped to shared instances. Read
                // therefore always builds a fresh instance.
                return null;
            }

            public static string? ToJsonValue(ChannelEnum? value)
            {
                // Passes null through as null, so callers need not check before converting.
                if (value == null)
                    return null;

                return value.Value;
            }

            public class ChannelEnumJsonConverter : JsonConverter<ChannelEnum>
            {
                public override ChannelEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    // GetString accepts only string and null tokens, so a number or object at this
                    // position throws.
                    string? value = reader.GetString();
                    // For JSON "Value", FromStringOrDefault gives null, so the ?? creates new
                    // ChannelEnum("Value"). For JSON null, the result is null and neither call
                    // runs.
                    return value != null ? FromStringOrDefault(value) ?? new ChannelEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, ChannelEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes the stored text unchanged, so a value read as "vAlUe" is written back
                    // as "vAlUe".
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(ModeEnumJsonConverter))]
        public class ModeEnum : IEnum
        {
            /// <summary>
            /// Value has a public setter, and comparisons and hashing read whatever text it holds
            /// at the time of the call.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so instances come only from the implicit conversion from
            /// string or from the converter.
            /// </summary>
            private ModeEnum(string value)
            {
                Value = value;
            }

            public static implicit operator ModeEnum?(string? value)
            {
                // Null in gives null out. Any other string, including an empty one, becomes a new
                // ModeEnum holding that exact text.
                return value != null ? new ModeEnum(value) : null;
            }

            public static implicit operator string?(ModeEnum? option)
            {
                // Returns null for a null ModeEnum and otherwise returns the stored text.
                return option?.Value;
            }

            public static bool operator ==(ModeEnum? left, ModeEnum? right)
            {
                // Ignores case using ordinal rules, so "x" == "X" is true. Two null operands are
                // equal, and one null operand makes the result false.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(ModeEnum? left, ModeEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // Requires another ModeEnum; an object of any other type, such as a string with
                // the same text, is never equal.
                return obj is ModeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Shares the case-insensitive comparer with Equals, so equal values always produce
                // equal hashes.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static ModeEnum? FromStringOrDefault(string value)
            {
                // Always returns null, which makes the ?? in Read create a new instance for every
                // string.
                return null;
            }

            public static string? ToJsonValue(ModeEnum? value)
            {
                // A null ModeEnum yields null instead of a member access on null.
                if (value == null)
                    return null;

                return value.Value;
            }

            public class ModeEnumJsonConverter : JsonConverter<ModeEnum>
            {
                public override ModeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // Traced: JSON "Y" is read as "Y", FromStringOrDefault("Y") returns null, and
                    // the result is new ModeEnum("Y"). A JSON null short-circuits to null.
                    return value != null ? FromStringOrDefault(value) ?? new ModeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, ModeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes the text exactly as held, with no case change.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(RecurringProcessingModelEnumJsonConverter))]
        public class RecurringProcessingModelEnum : IEnum
        {
            /// <summary>
            /// Value has a public setter, so the held text can be replaced, and equality uses the
            /// current text each time.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so instances are made only by the implicit conversion or
            /// by Read.
            /// </summary>
            private RecurringProcessingModelEnum(string value)
            {
                Value = value;
            }

            public static implicit operator RecurringProcessingModelEnum?(string? value)
            {
                // Converts a non-null string to a new instance. A null string stays null.
                return value != null ? new RecurringProcessingModelEnum(value) : null;
            }

            public static implicit operator string?(RecurringProcessingModelEnum? option)
            {
                // A null instance converts to a null string. Otherwise the stored text comes back
                // as it was held.
                return option?.Value;
            }

            public static bool operator ==(RecurringProcessingModelEnum? left, RecurringProcessingModelEnum? right)
            {
                // Case-insensitive ordinal equality. For example, "abc" == "ABC" is true, and
                // comparing with null is true only when both sides are null.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(RecurringProcessingModelEnum? left, RecurringProcessingModelEnum? right)
            {
                // Gives the negation of the == comparison for the same two operands.
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // Returns false for any object that is not a RecurringProcessingModelEnum,
                // whatever its text.
                return obj is RecurringProcessingModelEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Hashes with the same comparer that Equals uses, keeping equal instances in the
                // same hash bucket.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static RecurringProcessingModelEnum? FromStringOrDefault(string value)
            {
                // Returns null for every input, so no string is ever turned into a shared
                // instance.
                return null;
            }

            public static string? ToJsonValue(RecurringProcessingModelEnum? value)
            {
                // Null in gives null out, which spares the caller a null check.
                if (value == null)
                    return null;

                return value.Value;
            }

            public class RecurringProcessingModelEnumJsonConverter : JsonConverter<RecurringProcessingModelEnum>
            {
                public override RecurringProcessingModelEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // JSON null returns null. Any JSON string, for example "z", produces new
                    // RecurringProcessingModelEnum("z") through the ?? fallback.
                    return value != null ? FromStringOrDefault(value) ?? new RecurringProcessingModelEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, RecurringProcessingModelEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes the stored text back as a JSON string without altering it.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(ShopperInteractionEnumJsonConverter))]
        public class ShopperInteractionEnum : IEnum
        {
            /// <summary>
            /// Value has a public setter, and equality and hashing use whatever text it holds when
            /// they run.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so new instances come only from the string conversion or
            /// from the converter.
            /// </summary>
            private ShopperInteractionEnum(string value)
            {
                Value = value;
            }

            public static implicit operator ShopperInteractionEnum?(string? value)
            {
                // Null gives null. Any other string, whatever its case, is wrapped unchanged.
                return value != null ? new ShopperInteractionEnum(value) : null;
            }

            public static implicit operator string?(ShopperInteractionEnum? option)
            {
                // Unwraps to the stored string, or to null for a null instance.
                return option?.Value;
            }

            public static bool operator ==(ShopperInteractionEnum? left, ShopperInteractionEnum? right)
            {
                // Compares ordinally with case ignored, so "Ab" == "aB" is true. null == null is
                // true, and null == instance is false.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(ShopperInteractionEnum? left, ShopperInteractionEnum? right)
            {
                // Uses the same comparison negated, so it is true exactly when == is false.
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // A non-ShopperInteractionEnum argument, including a string, always gives false.
                return obj is ShopperInteractionEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Uses the same case-insensitive comparer as Equals, so equal instances hash
                // alike.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static ShopperInteractionEnum? FromStringOrDefault(string value)
            {
                // Yields null for every input, so Read always falls back to a new instance.
                return null;
            }

            public static string? ToJsonValue(ShopperInteractionEnum? value)
            {
                // Returns null for a null instance, and otherwise returns the stored text.
                if (value == null)
                    return null;

                return value.Value;
            }

            public class ShopperInteractionEnumJsonConverter : JsonConverter<ShopperInteractionEnum>
            {
                public override ShopperInteractionEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // Reading JSON "Q" returns new ShopperInteractionEnum("Q"), and JSON null
                    // returns null. Tokens other than strings make GetString throw.
                    return value != null ? FromStringOrDefault(value) ?? new ShopperInteractionEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, ShopperInteractionEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes the text unchanged, preserving the case it was read with.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(StoreFiltrationModeEnumJsonConverter))]
        public class StoreFiltrationModeEnum : IEnum
        {
            /// <summary>
            /// Value has a public setter, so the text that equality and hashing read can be changed
            /// after an instance is made.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, which limits construction to the implicit conversion and
            /// Read.
            /// </summary>
            private StoreFiltrationModeEnum(string value)
            {
                Value = value;
            }

            public static implicit operator StoreFiltrationModeEnum?(string? value)
            {
                // A null string becomes a null StoreFiltrationModeEnum. Every other string is kept
                // as given.
                return value != null ? new StoreFiltrationModeEnum(value) : null;
            }

            public static implicit operator string?(StoreFiltrationModeEnum? option)
            {
                // Uses null-conditional access, so a null instance converts to null without
                // throwing.
                return option?.Value;
            }

            public static bool operator ==(StoreFiltrationModeEnum? left, StoreFiltrationModeEnum? right)
            {
                // The comparison ignores case using ordinal rules. For example, "m" == "M" is
                // true, two nulls are equal, and one null makes the result false.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(StoreFiltrationModeEnum? left, StoreFiltrationModeEnum? right)
            {
                // The exact negation of ==, so the two never agree for the same pair.
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // Compares only against another StoreFiltrationModeEnum, so a string argument is
                // never equal.
                return obj is StoreFiltrationModeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Hashes case-insensitively so that it stays consistent with Equals.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static StoreFiltrationModeEnum? FromStringOrDefault(string value)
            {
                // Returns null for all inputs, so the converter wraps each string it reads in a
                // new instance.
                return null;
            }

            public static string? ToJsonValue(StoreFiltrationModeEnum? value)
            {
                // A null StoreFiltrationModeEnum maps to a null string.
                if (value == null)
                    return null;

                return value.Value;
            }

            public class StoreFiltrationModeEnumJsonConverter : JsonConverter<StoreFiltrationModeEnum>
            {
                public override StoreFiltrationModeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // JSON "k" is read as new StoreFiltrationModeEnum("k") because
                    // FromStringOrDefault gives null. JSON null returns null directly.
                    return value != null ? FromStringOrDefault(value) ?? new StoreFiltrationModeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, StoreFiltrationModeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Emits the stored text as a JSON string, with its casing kept.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }

        /// <summary>
        /// Extensible string enum: no values are known, so every string is kept as read.
        /// </summary>
        [JsonConverter(typeof(StorePaymentMethodModeEnumJsonConverter))]
        public class StorePaymentMethodModeEnum : IEnum
        {
            /// <summary>
            /// Value has a public setter, so the stored text can be replaced, and comparisons
            /// follow the new text.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// The constructor is private, so instances arise only from the implicit conversion and
            /// the converter.
            /// </summary>
            private StorePaymentMethodModeEnum(string value)
            {
                Value = value;
            }

            public static implicit operator StorePaymentMethodModeEnum?(string? value)
            {
                // A null string stays null. Other strings, including an empty one, become new
                // instances holding that text.
                return value != null ? new StorePaymentMethodModeEnum(value) : null;
            }

            public static implicit operator string?(StorePaymentMethodModeEnum? option)
            {
                // Returns the held text, or null when the instance itself is null.
                return option?.Value;
            }

            public static bool operator ==(StorePaymentMethodModeEnum? left, StorePaymentMethodModeEnum? right)
            {
                // Case-insensitive ordinal equality. For example, "Pq" == "pQ" is true, both-null
                // is true, and one null gives false.
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(StorePaymentMethodModeEnum? left, StorePaymentMethodModeEnum? right)
            {
                // Negates == for the same operands, so the two always disagree.
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                // Only another StorePaymentMethodModeEnum can be equal. An argument of any other
                // type gives false.
                return obj is StorePaymentMethodModeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                // Shares the comparer that Equals uses, so instances that are equal hash to the
                // same value.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            public static StorePaymentMethodModeEnum? FromStringOrDefault(string value)
            {
                // Always null, so every string read from JSON becomes a fresh instance.
                return null;
            }

            public static string? ToJsonValue(StorePaymentMethodModeEnum? value)
            {
                // Null passes through unchanged, so the caller gets null back rather than an
                // exception.
                if (value == null)
                    return null;

                return value.Value;
            }

            public class StorePaymentMethodModeEnumJsonConverter : JsonConverter<StorePaymentMethodModeEnum>
            {
                public override StorePaymentMethodModeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    // Traced: JSON "r" gives FromStringOrDefault("r") = null, so Read returns new
                    // StorePaymentMethodModeEnum("r"). JSON null returns null, and any non-string
                    // token makes GetString throw.
                    return value != null ? FromStringOrDefault(value) ?? new StorePaymentMethodModeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, StorePaymentMethodModeEnum value, JsonSerializerOptions jsonOptions)
                {
                    // Writes the stored text exactly as held, so reading and then writing a value
                    // keeps its original spelling and case.
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
