// Stand-in for the vendor's cloud as a whole: one ASP.NET Core app serving the identity, mobile
// data and IPP services on whatever host name reaches it (the app's .example names are pointed at
// loopback by start.sh), plus the registration desk that issues codes for a user to scan.
using System.Text.Json.Nodes;

namespace Cloud.Stub;

public static class CloudStub
{
    /// <summary>
    /// Builds the server from appsettings.json beside the program and the command line (for
    /// instance --urls, --Stub:Server=..., --Kestrel:Certificates:Default:Path=...).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var state = new CloudState(builder.Configuration.GetSection("Stub").Get<StubOptions>());
        builder.Services.AddSingleton(state);

        var app = builder.Build();
        app.MapIdentity(state);
        app.MapDataService(state);
        app.MapIpp(state);

        // The registration desk: codes for the user the e-mail names, as the admin portal prints them.
        app.MapPost("/registration-codes", (string email) =>
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return Results.BadRequest();
            }

            lock (state.Sync)
            {
                var (version1, version4) = state.IssueRegistrationCodes(email.Trim());
                return Results.Json(new JsonObject { ["email"] = email.Trim(), ["version1"] = version1, ["version4"] = version4 });
            }
        });

        return app;
    }

    public static void PrintRegistrationCodes(WebApplication app)
    {
        var state = app.Services.GetRequiredService<CloudState>();
        string version1, version4;
        lock (state.Sync)
        {
            (version1, version4) = state.IssueRegistrationCodes(state.Options.User);
        }

        Console.WriteLine($"Cloud stand-in for customer {state.CustomerId} at {state.Options.Server}, listening on {string.Join(", ", app.Urls)}");
        Console.WriteLine($"Registration codes for {state.Options.User} (scan one):");
        Console.WriteLine($"  version 1: {version1}");
        Console.WriteLine($"  version 4: {version4}");
        Console.WriteLine($"Codes for another user: curl -X POST '{state.Options.Server}/registration-codes?email=USER'");
        Console.WriteLine($"PC print queue: {IppEndpoints.PrinterBase(state)}");
    }
}

/// <summary>
/// Bearer tokens on the services' requests.
/// </summary>
public static class Authentication
{
    public static string BearerToken(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
    }

    /// <summary>
    /// The user a valid access token was issued to, or null. Called under the state lock.
    /// </summary>
    public static StubUser User(HttpContext context, CloudState state) => state.UserForAccessToken(BearerToken(context));
}
