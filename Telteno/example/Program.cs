/*
 * Runs a console walk-through against one API host. It fills a dependency-injection container with
 * options, an API-key token provider and the service clients, then queries grant offers, requests
 * a grant, lists grants, reads a grant account and edits a disbursement. It then authorises two
 * card payments and creates, updates, reads and deletes a transaction rule. Each success is
 * unwrapped with Ok() and printed, while lookups expected to fail print their status code, and
 * handlers on the events objects print the status of each answered call.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Telteno.BalancePlatform.Extensions;
using Telteno.BalancePlatform.Models;
using Telteno.BalancePlatform.Services;
using Telteno.Capital.Models;
using Telteno.Capital.Services;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Options;
using Telteno.Management.Extensions;
using Telteno.Payment.Models;
using Telteno.Payment.Services;

// Usage: Telteno.Example <API host, e.g. http://127.0.0.1:5080>
var services = new ServiceCollection();
services.AddLogging();
// The host is taken from the first command-line argument, so the program needs exactly that
// argument; with none, args[0] throws before anything is registered.
services.AddSingleton(new TeltenoOptionsProvider(new TeltenoOptions { ApiKey = "example-key", Host = args[0] }));
services.AddSingleton(new JsonSerializerOptionsProvider(new JsonSerializerOptions()));
services.AddSingleton<ITokenProvider<ApiKeyToken>, ApiKeyTokenProvider>();
services.AddAllBalancePlatformServices();
services.AddAllManagementServices();
// The events objects are singletons, so handlers attached to the instances resolved below stay
// attached for the whole run.
services.AddSingleton<GrantsServiceEvents>();
services.AddHttpClient<IGrantsService, GrantsService>();
services.AddSingleton<PaymentsServiceEvents>();
services.AddHttpClient<IPaymentsService, PaymentsService>();
using var provider = services.BuildServiceProvider();

// The handler is attached before any request is sent, so the RequestGrant call further down is
// reported.
provider.GetRequiredService<GrantsServiceEvents>().OnRequestGrant += (_, e) =>
    Console.WriteLine($"[event] RequestGrant answered {(int)e.ApiResponse.StatusCode}");

// The trailing ! only silences the nullable warning: when a call does not succeed, Ok() gives null
// and the walk-through fails at the next member access.
var offers = (await provider.GetRequiredService<IGrantOffersService>().GetAllGrantOffersAsync("AH-1")).Ok()!;
// Takes the first offer; an empty offer list throws here.
var offer = offers.GrantOfferList![0];
Console.WriteLine($"Offers of AH-1: {offers.GrantOfferList.Count}, taking {offer.Id} ({offer.Amount!.Value} {offer.Amount.Currency})");

var grants = provider.GetRequiredService<IGrantsService>();
var grant = (await grants.RequestGrantAsync(new GrantInfo { GrantAccountId = "GA-1", GrantOfferId = offer.Id })).Ok()!;
Console.WriteLine($"Grant {grant.Id}: {grant.Status}, {grant.Amount!.Value} {grant.Amount.Currency} for {grant.Counterparty!.AccountHolderId}");

var all = (await grants.GetAllGrantsAsync("AH-1")).Ok()!;
Console.WriteLine($"Grants of AH-1: {string.Join(", ", all.GrantList!.ConvertAll(g => g.Id))}");

var account = (await provider.GetRequiredService<IGrantAccountsService>().GetGrantAccountInformationAsync("GA-1")).Ok()!;
Console.WriteLine($"Grant account {account.Id} owes {account.Balance!.Value} {account.Balance.Currency}");

var disbursement = (await grants.GetAllGrantDisbursementsAsync(grant.Id!)).Ok()!.DisbursementList![0];
// Amount is qualified because the Capital and Payment model namespaces are both imported and each
// declares an Amount type.
var update = new DisbursementInfoUpdate { Amount = new Telteno.Capital.Models.Amount { Currency = "EUR", Value = 400000 } };
var updated = (await grants.UpdateGrantDisbursementAsync(grant.Id!, disbursement.Id!, update)).Ok()!;
Console.WriteLine($"Disbursement {updated.Id}: {updated.Amount!.Value} {updated.Amount.Currency}, {updated.Status}");

// No Ok() here: the unknown id is expected to fail, so the status code is printed together with
// the not-found detail, which prints as empty when NotFound() returns null.
var missing = await grants.GetGrantAsync("GR-none");
Console.WriteLine($"Unknown grant: {(int)missing.StatusCode}, {missing.NotFound()?.Detail}");

var payments = provider.GetRequiredService<IPaymentsService>();
foreach (var number in new[] { "4111111111111111", "4111111111111112" })
{
    // The two requests differ only in the card number, and the reference takes its last four
    // characters through the ^4.. range, so the two results can be told apart.
    var request = new PaymentRequest
    {
        Amount = new Telteno.Payment.Models.Amount { Currency = "EUR", Value = 2500 },
        Card = new Card { Number = number, ExpiryMonth = "03", ExpiryYear = "2030", Cvc = "737", HolderName = "Jan Kowalski" },
        MerchantAccount = "ExampleMerchant",
        Reference = "order-" + number[^4..],
    };
    var result = (await payments.AuthoriseAsync(request)).Ok()!;
    // A null interpolated value prints as empty, so whichever of AuthCode and RefusalReason the
    // result carries appears after the reference.
    Console.WriteLine($"Card ...{number[^4..]}: {result.ResultCode} {result.PspReference} {result.AuthCode}{result.RefusalReason}");
}

var ruleEvents = provider.GetRequiredService<TransactionRulesServiceEvents>();
ruleEvents.OnCreateTransactionRule += (_, e) => Console.WriteLine($"[event] CreateTransactionRule answered {(int)e.ApiResponse.StatusCode}");
ruleEvents.OnGetTransactionRule += (_, e) => Console.WriteLine($"[event] GetTransactionRule answered {(int)e.ApiResponse.StatusCode}");
ruleEvents.OnUpdateTransactionRule += (_, e) => Console.WriteLine($"[event] UpdateTransactionRule answered {(int)e.ApiResponse.StatusCode}");
ruleEvents.OnDeleteTransactionRule += (_, e) => Console.WriteLine($"[event] DeleteTransactionRule answered {(int)e.ApiResponse.StatusCode}");
var rules = provider.GetRequiredService<ITransactionRulesService>();
// The rule is described only through AdditionalProperties, so its description and status travel as
// raw JSON elements.
var rule = new TransactionRule
{
    AdditionalProperties = new Dictionary<string, JsonElement>
    {
        ["description"] = JsonSerializer.SerializeToElement("Block amounts above 10000"),
        ["status"] = JsonSerializer.SerializeToElement("active"),
    },
};
var created = (await rules.CreateTransactionRuleAsync(rule)).Ok()!;
Console.WriteLine($"Created rule {created.Id}: {created.AdditionalProperties["description"]}");
// The created rule is changed in place and then sent back whole as the update body.
created.AdditionalProperties["status"] = JsonSerializer.SerializeToElement("inactive");
var changed = (await rules.UpdateTransactionRuleAsync(created.Id!, created)).Ok()!;
Console.WriteLine($"Updated rule {changed.Id}: status {changed.AdditionalProperties["status"]}");
Console.WriteLine($"Read rule {(await rules.GetTransactionRuleAsync(created.Id!)).Ok()!.Id}");
Console.WriteLine($"Deleted rule {(await rules.DeleteTransactionRuleAsync(created.Id!)).Ok()!.Id}");
// After the delete only the status code is printed, because no success body is expected.
Console.WriteLine($"Rule after delete: {(int)(await rules.GetTransactionRuleAsync(created.Id!)).StatusCode}");
