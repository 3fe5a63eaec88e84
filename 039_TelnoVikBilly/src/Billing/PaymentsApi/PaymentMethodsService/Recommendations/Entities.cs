/*
 * JSON request and response for recommending a payment method by cart: the request names a cart,
 * and the response carries one recommended method or null.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.PaymentMethodsService.Recommendations;

public class RecommendationsByCartRequest
{
    /// <summary>
    /// JsonRequired makes Newtonsoft reject a payload in which this key is missing or null.
    /// </summary>
    [JsonRequired]
    [JsonProperty("cart-id")]
    public Guid CartId { get; set; }
}

public class RecommendationsByCartResponse
{
    [JsonProperty("payment-method")]
    public RecommendedPaymentMethodModel? PaymentMethod { get; set; }
}

public class RecommendedPaymentMethodModel
{
    /// <summary>
    /// There is no parameterless constructor, so Newtonsoft builds the object through this one,
    /// matching its parameters to JSON keys by name; DetailedDescription is built the same way.
    /// </summary>
    public RecommendedPaymentMethodModel(string id, string name, string label, string icon)
    {
        Id = id;
        Name = name;
        Label = label;
        Icon = icon;
    }

    [JsonRequired]
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonRequired]
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonRequired]
    [JsonProperty("label")]
    public string Label { get; set; }

    [JsonRequired]
    [JsonProperty("icon")]
    public string Icon { get; set; }

    /// <summary>
    /// Description and the detailed block are optional and may be null.
    /// </summary>
    [JsonProperty("description")]
    public string? Description { get; set; }

    [JsonProperty("detailed-description")]
    public DetailedDescription? DetailedDescription { get; set; }
}

public class DetailedDescription
{
    public DetailedDescription(string title, string description)
    {
        Title = title;
        Description = description;
    }

    [JsonRequired]
    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonRequired]
    [JsonProperty("description")]
    public string Description { get; set; }

    /// <summary>
    /// Points and the license agreement link may be null, while title and description are required.
    /// </summary>
    [JsonProperty("points")]
    public string[]? Points { get; set; }

    [JsonProperty("license-agreement-link")]
    public string? LicenseAgreementLink { get; set; }
}
