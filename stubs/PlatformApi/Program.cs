// Stand-in for the payments platform's HTTP API: serves the routes the Telteno services call,
// under the same base paths, from an in-memory store seeded from seed.json. Every request needs
// an X-API-Key header. Payments: a card is approved when its number passes the Luhn check and its
// expiry is not past; amounts above 1000.00 first ask for a 3-D Secure redirect.
// Usage: PlatformApi <port>
using System.Text.Json.Nodes;

// Keeps all resources in memory for the life of the process, and takes ids from one counter shared
// by every prefix, so a grant that gets GR-0001 as the first id issued gets disbursement DI-0002.
// Logging is registered ahead of the key check, so refused requests are logged with their 401 too.
// A body that is not a JSON object reads as null, which the create and update helpers answer with
// a 422. Authorise tests the card number, then the expiry, then the redirect limit. Only
// authorise3ds2 sets the threeDS2 flag that retrieve3ds2Result needs, and authorise3d completes
// only a payment still at RedirectShopper.
const long redirectAbove = 100000;
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.UseUrls($"http://127.0.0.1:{args[0]}");
var app = builder.Build();

var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!;
var offers = seed["grantOffers"]!.AsArray().ToDictionary(o => (string)o!["id"]!, o => o!.AsObject());
var accounts = seed["grantAccounts"]!.AsArray().ToDictionary(a => (string)a!["id"]!, a => a!.AsObject());
var grants = new Dictionary<string, JsonObject>();
var disbursements = new Dictionary<string, JsonObject>();
var payments = new Dictionary<string, JsonObject>();
var counter = 0;
string NewId(string prefix) => $"{prefix}-{Interlocked.Increment(ref counter):D4}";

IResult Error(int status, string message) => Results.Json(new JsonObject
{
    ["type"] = "https://docs.telteno.com/errors/" + status, ["title"] = message, ["status"] = status, ["detail"] = message,
    ["errorCode"] = status.ToString(), ["message"] = message, ["errorType"] = status == 401 ? "security" : "validation",
}, statusCode: status);
IResult NotFound(string what, string id) => Error(404, $"{what} {id} not found");

app.Use(async (context, next) =>
{
    await next();
    Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}");
});
app.Use(async (context, next) =>
{
    if (string.IsNullOrEmpty(context.Request.Headers["X-API-Key"]))
    {
        await Error(401, "X-API-Key header missing").ExecuteAsync(context);
        return;
    }
    await next();
});

static async Task<JsonObject?> Body(HttpRequest request)
{
    try
    {
        return (await JsonNode.ParseAsync(request.Body))?.AsObject();
    }
    catch (Exception)
    {
        return null;
    }
}

var capital = app.MapGroup("/capital/v1");
capital.MapGet("/grantOffers", (string? accountHolderId) =>
    Results.Json(new JsonObject { ["grantOffers"] = new JsonArray(offers.Values.Where(o => (string?)o["accountHolderId"] == accountHolderId).Select(o => o.DeepClone()).ToArray()) }));
capital.MapGet("/grantOffers/{id}", (string id) => offers.TryGetValue(id, out var offer) ? Results.Json(offer) : NotFound("Grant offer", id));
capital.MapGet("/grantAccounts/{id}", (string id) => accounts.TryGetValue(id, out var account) ? Results.Json(account) : NotFound("Grant account", id));
capital.MapGet("/grants", (string? counterpartyAccountHolderId) =>
    Results.Json(new JsonObject { ["grants"] = new JsonArray(grants.Values.Where(g => (string?)g["counterparty"]!["accountHolderId"] == counterpartyAccountHolderId).Select(g => g.DeepClone()).ToArray()) }));
capital.MapGet("/grants/{grantId}", (string grantId) => grants.TryGetValue(grantId, out var grant) ? Results.Json(grant) : NotFound("Grant", grantId));
capital.MapPost("/grants", async (HttpRequest request) =>
{
    var body = await Body(request);
    if (body?["grantOfferId"]?.ToString() is not { } offerId || !offers.TryGetValue(offerId, out var offer)
        || body["grantAccountId"]?.ToString() is not { } accountId || !accounts.TryGetValue(accountId, out var account))
    {
        return Error(422, "A known grantOfferId and grantAccountId are required");
    }
    var grant = new JsonObject
    {
        ["id"] = NewId("GR"), ["grantAccountId"] = accountId, ["grantOfferId"] = offerId,
        ["counterparty"] = new JsonObject { ["accountHolderId"] = offer["accountHolderId"]!.DeepClone() },
        ["amount"] = offer["amount"]!.DeepClone(), ["status"] = "Active",
    };
    grants[(string)grant["id"]!] = grant;
    var disbursement = new JsonObject { ["id"] = NewId("DI"), ["grantId"] = grant["id"]!.DeepClone(), ["amount"] = offer["amount"]!.DeepClone(), ["status"] = "Pending" };
    disbursements[(string)disbursement["id"]!] = disbursement;
    account["balance"]!["value"] = (long)account["balance"]!["value"]! + (long)offer["amount"]!["value"]!;
    return Results.Json(grant);
});
capital.MapGet("/grants/{grantId}/disbursements", (string grantId) => grants.ContainsKey(grantId)
    ? Results.Json(new JsonObject { ["disbursements"] = new JsonArray(disbursements.Values.Where(d => (string?)d["grantId"] == grantId).Select(d => d.DeepClone()).ToArray()) })
    : NotFound("Grant", grantId));
JsonObject? FindDisbursement(string grantId, string disbursementId) =>
    disbursements.TryGetValue(disbursementId, out var d) && (string?)d["grantId"] == grantId ? d : null;
capital.MapGet("/grants/{grantId}/disbursements/{disbursementId}", (string grantId, string disbursementId) =>
    FindDisbursement(grantId, disbursementId) is { } d ? Results.Json(d) : NotFound("Disbursement", disbursementId));
capital.MapPatch("/grants/{grantId}/disbursements/{disbursementId}", async (string grantId, string disbursementId, HttpRequest request) =>
{
    if (FindDisbursement(grantId, disbursementId) is not { } disbursement)
    {
        return NotFound("Disbursement", disbursementId);
    }
    var body = await Body(request);
    if (body?["amount"] is not JsonObject amount || amount["value"] is null)
    {
        return Error(422, "An amount with a value is required");
    }
    disbursement["amount"] = amount.DeepClone();
    return Results.Json(disbursement);
});

static bool Luhn(string number) => number.Length >= 12 && number.All(char.IsDigit)
    && number.Reverse().Select((c, i) => (c - '0') * (i % 2 == 1 ? 2 : 1)).Sum(d => d > 9 ? d - 9 : d) % 10 == 0;

// Authorised, Refused with a reason, or RedirectShopper with an md that authorise3d completes.
JsonObject Authorise(JsonObject request, bool allowRedirect)
{
    var card = request["card"] as JsonObject;
    var number = card?["number"]?.ToString() ?? "";
    var expired = !int.TryParse(card?["expiryMonth"]?.ToString(), out var month) || !int.TryParse(card?["expiryYear"]?.ToString(), out var year)
        || month < 1 || month > 12 || year < 1 || year > 9999 || new DateTime(year, month, 1) <= DateTime.Today.AddMonths(-1);
    var payment = new JsonObject { ["pspReference"] = NewId("PSP") };
    if (!Luhn(number))
    {
        payment["resultCode"] = "Refused";
        payment["refusalReason"] = "Invalid Card Number";
    }
    else if (expired)
    {
        payment["resultCode"] = "Refused";
        payment["refusalReason"] = "Expired Card";
    }
    else if (allowRedirect && (long?)request["amount"]?["value"] > redirectAbove)
    {
        payment["resultCode"] = "RedirectShopper";
        payment["md"] = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
    }
    else
    {
        payment["resultCode"] = "Authorised";
        payment["authCode"] = Random.Shared.Next(100000, 999999).ToString();
    }
    payments[(string)payment["pspReference"]!] = payment;
    return payment;
}

var pal = app.MapGroup("/pal/servlet/Payment/v68");
pal.MapPost("/authorise", async (HttpRequest request) =>
    await Body(request) is { } body && body["card"] is JsonObject ? Results.Json(Authorise(body, true)) : Error(422, "A card is required"));
pal.MapPost("/authorise3ds2", async (HttpRequest request) =>
{
    if (await Body(request) is not { } body || body["card"] is not JsonObject)
    {
        return Error(422, "A card is required");
    }
    var payment = Authorise(body, false);
    payment["threeDS2"] = true;
    return Results.Json(payment);
});
pal.MapPost("/authorise3d", async (HttpRequest request) =>
{
    var body = await Body(request);
    var payment = payments.Values.FirstOrDefault(p => body?["md"] != null && (string?)p["md"] == body["md"]!.ToString() && (string?)p["resultCode"] == "RedirectShopper");
    if (payment == null || string.IsNullOrEmpty(body?["paResponse"]?.ToString()))
    {
        return Error(422, "Unknown md or missing paResponse");
    }
    payment["resultCode"] = "Authorised";
    payment["authCode"] = Random.Shared.Next(100000, 999999).ToString();
    payment["authenticated"] = true;
    return Results.Json(payment);
});
pal.MapPost("/getAuthenticationResult", async (HttpRequest request) =>
    await Body(request) is { } body && payments.TryGetValue(body["pspReference"]?.ToString() ?? "", out var payment)
        ? Results.Json(new JsonObject { ["pspReference"] = payment["pspReference"]!.DeepClone(), ["authenticationResult"] = payment["authenticated"] is null ? "NotAuthenticated" : "Authenticated" })
        : Error(422, "Unknown pspReference"));
pal.MapPost("/retrieve3ds2Result", async (HttpRequest request) =>
    await Body(request) is { } body && payments.TryGetValue(body["pspReference"]?.ToString() ?? "", out var payment) && payment["threeDS2"] is not null
        ? Results.Json(new JsonObject { ["pspReference"] = payment["pspReference"]!.DeepClone(), ["transStatus"] = (string?)payment["resultCode"] == "Authorised" ? "Y" : "N" })
        : Error(422, "Unknown 3-D Secure 2 pspReference"));

// The other APIs keep what they are sent: a create stores the body under a new id, get, list,
// update and delete work on what was stored, and each collection sits under its parent ids.
var collections = new Dictionary<string, Dictionary<string, JsonObject>>();
Dictionary<string, JsonObject> Collection(string key) => collections.TryGetValue(key, out var c) ? c : collections[key] = new();
IResult Create(string key, string prefix, JsonObject? body)
{
    if (body == null)
    {
        return Error(422, "A JSON object body is required");
    }
    body["id"] = NewId(prefix);
    Collection(key)[(string)body["id"]!] = body;
    return Results.Json(body);
}
IResult Read(string key, string id) => Collection(key).TryGetValue(id, out var entity) ? Results.Json(entity) : NotFound(key, id);
IResult Update(string key, string id, JsonObject? body)
{
    if (!Collection(key).TryGetValue(id, out var entity))
    {
        return NotFound(key, id);
    }
    if (body == null)
    {
        return Error(422, "A JSON object body is required");
    }
    foreach (var (name, value) in body.Where(p => p.Key != "id").ToList())
    {
        entity[name] = value?.DeepClone();
    }
    return Results.Json(entity);
}
IResult Delete(string key, string id, bool noContent = false) =>
    Collection(key).Remove(id, out var entity) ? noContent ? Results.NoContent() : Results.Json(entity) : NotFound(key, id);
IResult List(string key, Func<JsonObject, bool>? filter = null) =>
    Results.Json(new JsonObject { ["data"] = new JsonArray(Collection(key).Values.Where(e => filter?.Invoke(e) ?? true).Select(e => e.DeepClone()).ToArray()) });
IResult Replace(string key, JsonObject? body)
{
    if (body == null)
    {
        return Error(422, "A JSON object body is required");
    }
    Collection("single")[key] = body;
    return Results.Json(body);
}
IResult ReadSingle(string key) => Collection("single").TryGetValue(key, out var entity) ? Results.Json(entity) : NotFound("Resource", key);
foreach (var (merchantId, merchant) in seed["merchants"]!.AsObject())
{
    foreach (var kind in new[] { "billingEntities", "terminalModels", "terminalProducts" })
    {
        foreach (var entity in merchant![kind]!.AsArray())
        {
            Collection($"{kind}:{merchantId}")[(string)entity!["id"]!] = entity.AsObject();
        }
    }
}

var platform = app.MapGroup("/balancePlatform/v1");
platform.MapPost("/transactionRules", async (HttpRequest request) => Create("transactionRules", "TR", await Body(request)));
platform.MapGet("/transactionRules/{id}", (string id) => Read("transactionRules", id));
platform.MapPatch("/transactionRules/{id}", async (string id, HttpRequest request) => Update("transactionRules", id, await Body(request)));
platform.MapDelete("/transactionRules/{id}", (string id) => Delete("transactionRules", id));
const string settings = "/balancePlatforms/{platformId}/webhooks/{webhookId}/settings";
platform.MapPost(settings, async (string platformId, string webhookId, HttpRequest request) => Create($"settings:{platformId}/{webhookId}", "WS", await Body(request)));
platform.MapGet(settings, (string platformId, string webhookId) => List($"settings:{platformId}/{webhookId}"));
platform.MapGet(settings + "/{id}", (string platformId, string webhookId, string id) => Read($"settings:{platformId}/{webhookId}", id));
platform.MapPatch(settings + "/{id}", async (string platformId, string webhookId, string id, HttpRequest request) => Update($"settings:{platformId}/{webhookId}", id, await Body(request)));
platform.MapDelete(settings + "/{id}", (string platformId, string webhookId, string id) => Delete($"settings:{platformId}/{webhookId}", id, noContent: true));
const string cardUsers = "/balanceAccounts/{accountId}/sweeps/{sweepId}/authorisedCardUsers";
IResult StoreCardUsers(string key, JsonObject? body)
{
    if (body == null)
    {
        return Error(422, "A JSON object body is required");
    }
    Collection("single")[key] = body;
    return Results.NoContent();
}
platform.MapPost(cardUsers, async (string accountId, string sweepId, HttpRequest request) => StoreCardUsers($"cardUsers:{accountId}/{sweepId}", await Body(request)));
platform.MapGet(cardUsers, (string accountId, string sweepId) => ReadSingle($"cardUsers:{accountId}/{sweepId}"));
platform.MapPatch(cardUsers, async (string accountId, string sweepId, HttpRequest request) =>
    Collection("single").ContainsKey($"cardUsers:{accountId}/{sweepId}") ? StoreCardUsers($"cardUsers:{accountId}/{sweepId}", await Body(request)) : NotFound("Authorised card users of sweep", sweepId));
platform.MapDelete(cardUsers, (string accountId, string sweepId) =>
    Collection("single").Remove($"cardUsers:{accountId}/{sweepId}") ? Results.NoContent() : NotFound("Authorised card users of sweep", sweepId));

var transfers = app.MapGroup("/transfers/v1");
transfers.MapPost("/transfers", async (HttpRequest request) =>
{
    var body = await Body(request);
    body?["status"] = "initiated";
    return Create("transfers", "TF", body);
});
transfers.MapGet("/transfers", (string? balanceAccountId) => List("transfers", t => balanceAccountId == null || (string?)t["balanceAccountId"] == balanceAccountId));
transfers.MapGet("/transfers/{id}", (string id) => Read("transfers", id));
transfers.MapPost("/transfers/{id}/returns", async (string id, HttpRequest request) =>
{
    if (!Collection("transfers").TryGetValue(id, out var transfer))
    {
        return NotFound("Transfer", id);
    }
    var body = await Body(request) ?? new JsonObject();
    body["transferId"] = id;
    transfer["status"] = "returned";
    return Create("returns", "RT", body);
});
IResult SetStatus(JsonObject? body, string status)
{
    var ids = (body?["transferIds"] as JsonArray)?.Select(i => i?.ToString() ?? "").ToList();
    if (ids == null || ids.Count == 0)
    {
        return Error(422, "transferIds are required");
    }
    if (ids.FirstOrDefault(i => !Collection("transfers").ContainsKey(i)) is { } unknown)
    {
        return NotFound("Transfer", unknown);
    }
    ids.ForEach(i => Collection("transfers")[i]["status"] = status);
    return Results.NoContent();
}
transfers.MapPost("/transfers/approve", async (HttpRequest request) => SetStatus(await Body(request), "approved"));
transfers.MapPost("/transfers/cancel", async (HttpRequest request) => SetStatus(await Body(request), "cancelled"));

var legal = app.MapGroup("/legalEntityManagement/v1");
foreach (var (kind, prefix) in new[] { ("documents", "DO"), ("transferInstruments", "TI") })
{
    legal.MapPost("/" + kind, async (HttpRequest request) => Create(kind, prefix, await Body(request)));
    legal.MapGet($"/{kind}/{{id}}", (string id) => Read(kind, id));
    legal.MapPatch($"/{kind}/{{id}}", async (string id, HttpRequest request) => Update(kind, id, await Body(request)));
    legal.MapDelete($"/{kind}/{{id}}", (string id) => Delete(kind, id));
}

var management = app.MapGroup("/management/v1");
management.MapGet("/companies/{companyId}/terminalLogos", (string companyId, string? model) => ReadSingle($"logo:{companyId}/{model}"));
management.MapPatch("/companies/{companyId}/terminalLogos", async (string companyId, string? model, HttpRequest request) => Replace($"logo:{companyId}/{model}", await Body(request)));
management.MapGet("/companies/{companyId}/terminalSettings", (string companyId) => ReadSingle($"terminalSettings:{companyId}"));
management.MapPatch("/companies/{companyId}/terminalSettings", async (string companyId, HttpRequest request) => Replace($"terminalSettings:{companyId}", await Body(request)));
management.MapGet("/merchants/{merchantId}/billingEntities", (string merchantId) => List($"billingEntities:{merchantId}"));
management.MapGet("/merchants/{merchantId}/terminalModels", (string merchantId) => List($"terminalModels:{merchantId}"));
management.MapGet("/merchants/{merchantId}/terminalProducts", (string merchantId, string? country) =>
    List($"terminalProducts:{merchantId}", p => country == null || (string?)p["country"] == country));
management.MapGet("/merchants/{merchantId}/shippingLocations", (string merchantId) => List($"shippingLocations:{merchantId}"));
management.MapPost("/merchants/{merchantId}/shippingLocations", async (string merchantId, HttpRequest request) => Create($"shippingLocations:{merchantId}", "SL", await Body(request)));
management.MapGet("/merchants/{merchantId}/terminalOrders", (string merchantId) => List($"terminalOrders:{merchantId}"));
management.MapPost("/merchants/{merchantId}/terminalOrders", async (string merchantId, HttpRequest request) =>
{
    var body = await Body(request);
    body?["status"] = "Placed";
    return Create($"terminalOrders:{merchantId}", "TO", body);
});
management.MapGet("/merchants/{merchantId}/terminalOrders/{id}", (string merchantId, string id) => Read($"terminalOrders:{merchantId}", id));
management.MapPatch("/merchants/{merchantId}/terminalOrders/{id}", async (string merchantId, string id, HttpRequest request) => Update($"terminalOrders:{merchantId}", id, await Body(request)));
management.MapPost("/merchants/{merchantId}/terminalOrders/{id}/cancel", (string merchantId, string id) =>
{
    if (!Collection($"terminalOrders:{merchantId}").TryGetValue(id, out var order))
    {
        return NotFound("Terminal order", id);
    }
    order["status"] = "Cancelled";
    return Results.Json(order);
});

app.Run();
