// Stand-in for the payments platform's HTTP API: serves the routes the Telteno services call,
// under the same base paths, from an in-memory store seeded from seed.json. Every request needs
// an X-API-Key header. Payments: a card is approved when its number passes the Luhn check and its
// expiry is not past; amounts above 1000.00 first ask for a 3-D Secure redirect.
// Usage: PlatformApi <port>
using System.Text.Json.Nodes;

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
        || month < 1 || month > 12 || new DateTime(year, month, 1).AddMonths(1) <= DateTime.Today;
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

app.Run();
