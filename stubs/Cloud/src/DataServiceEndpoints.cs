// Stand-in for the vendor cloud's mobile data service ({server}/SecurePullPrintMobileDataService):
// the version-4 registration call, customer settings and theme, the user's held jobs, release to a
// scanned printer and its progress, delete, billing accounts, telemetry, the status check and the
// user's devices. Bodies are Evritro.Mps.SecurePullPrint.MobileApplication.DataService's models (or Evritro.Mobile.ServiceProxy's Job shape, which adds fields).
using System.Text.Json.Nodes;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using Evritro.Printing.Ipp;

namespace Cloud.Stub;

public static class DataServiceEndpoints
{
    public static void MapDataService(this WebApplication app, CloudState state)
    {
        var mds = app.MapGroup("/SecurePullPrintMobileDataService");

        // The bearer here is the registration token of a version-4 code, good for one call.
        mds.MapGet("/registration", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                var authorizationCode = state.Register(Authentication.BearerToken(context));
                if (authorizationCode == null)
                {
                    return Results.Unauthorized();
                }

                return Results.Json(new
                {
                    MobileDataServiceUri = state.MobileDataServiceUri,
                    CustomerId = state.CustomerId.ToString(),
                    SitePassword = state.SitePassword,
                    SiteKey = Convert.ToBase64String(state.SiteKey),
                    AuthorizationCode = authorizationCode
                });
            }
        });

        mds.MapGet("/status-check", () => new StatusCheckResponse
        {
            Service = new ComponentStatus { Name = "SecurePullPrintMobileDataService", Version = "stub", Status = Status.OK },
            Dependencies = new List<ComponentStatus>()
        });

        mds.MapGet("/customersettings", (HttpContext context) => WithUser(context, state, _ => Results.Json(new CustomerSettingsResponse
        {
            CustomerId = state.CustomerId,
            SecureReleaseSettings = state.Options.SecureReleaseSettings,
            ThemeSettings = state.Options.Theme
        })));

        mds.MapGet("/theme/{name}", (HttpContext context, string name) => WithUser(context, state, _ =>
            string.Equals(name, state.Options.Theme?.Name, StringComparison.OrdinalIgnoreCase) ? Results.Json(state.Options.Theme) : Results.NotFound()));

        // Held jobs, and rejected ones only when asked for.
        mds.MapGet("/jobs", (HttpContext context, bool? includeRejectedJobs) => WithUser(context, state, user =>
        {
            var jobs = user.Jobs
                .Where(j => j.State == IppJobState.Held || (includeRejectedJobs == true && j.State == IppJobState.Aborted))
                .OrderByDescending(j => j.SubmittedTime)
                .Select(j => JobView(state, j, state.HoldsSiteKey(Authentication.BearerToken(context))))
                .ToList();
            return Results.Json(new PagedQueryResponse<object>(jobs, jobs.Count));
        }));

        mds.MapPost("/jobs/Actions/ReleaseAll", (HttpContext context, ReleaseAllJobsRequest request) => WithUser(context, state, user =>
            StartRelease(state, user, request.ReleasePrintDevice, user.Jobs.Where(j => j.State == IppJobState.Held))));

        mds.MapPost("/jobs/Actions/Release", (HttpContext context, ReleaseJobsRequest request) => WithUser(context, state, user =>
        {
            var identifiers = (request.Jobs ?? Array.Empty<ReleaseJobRequest>()).Select(j => Guid.TryParse(j.Identifier, out var id) ? id : Guid.Empty).ToHashSet();
            return StartRelease(state, user, request.ReleasePrintDevice, user.Jobs.Where(j => j.State == IppJobState.Held && identifiers.Contains(j.Id)));
        }));

        mds.MapGet("/jobs/Actions/ReleaseAll/{id:guid}", (HttpContext context, Guid id) => WithUser(context, state, user =>
        {
            var release = state.FindRelease(user, id);
            if (release == null)
            {
                return Results.NotFound();
            }

            state.AdvanceRelease(release);
            var errors = release.Entries.Where(e => e.ReleaseStatus == JobReleaseStatus.Error).Select(e => e.Message).ToList();
            return Results.Json(new SecureJobReleaseStatus
            {
                Id = release.Id,
                Status = release.Status,
                Progress = Progress(release),
                ReleasedJobs = ReleasedJobs(release),
                ErrorMessage = release.Status != SecureJobReleaseStatusEnum.Error ? null : new SecureJobReleaseMessage
                {
                    ErrorContext = "Release",
                    ErrorCode = "ReleaseFailed",
                    UserMessage = string.Join(" ", errors.Distinct()),
                    AdminMessage = $"{errors.Count} of {release.Entries.Count} jobs were not released to {release.Device}."
                }
            });
        }));

        mds.MapDelete("/jobs/{id:guid}", (HttpContext context, Guid id) => WithUser(context, state, user =>
        {
            var job = user.Jobs.FirstOrDefault(j => j.Id == id && (j.State == IppJobState.Held || j.State == IppJobState.Aborted));
            if (job == null)
            {
                return Results.NotFound(new { Status = 404, UserMessage = "The document is no longer waiting.", AdminMessage = $"Job {id} is not held for {user.Email}." });
            }

            job.State = IppJobState.Canceled;
            return Results.NoContent();
        }));

        // The active account comes first in the list.
        mds.MapGet("/accounts", (HttpContext context) => WithUser(context, state, user =>
        {
            var accounts = user.Accounts.OrderBy(a => a.Id == user.ActiveAccountId ? 0 : 1).Select(a => a.ToSummary()).ToList();
            return Results.Json(new AccountsResponse
            {
                ActiveAccount = accounts.FirstOrDefault(a => a.Id == user.ActiveAccountId),
                Accounts = accounts
            });
        }));

        mds.MapPost("/accounts/active", (HttpContext context, ChangeActiveAccountRequest request) => WithUser(context, state, user =>
        {
            var account = user.Accounts.FirstOrDefault(a => a.Id == request.AccountId);
            if (account == null)
            {
                return Results.NotFound();
            }

            user.ActiveAccountId = account.Id;
            return Results.Json(account.ToSummary());
        }));

        // Only held jobs of the user move; the others are reported as failed.
        mds.MapPost("/jobs/change-account", (HttpContext context, ChangeAccountRequest request) => WithUser(context, state, user =>
        {
            if (user.Accounts.All(a => a.Id != request.AccountId))
            {
                return Results.NotFound();
            }

            var failed = new List<string>();
            foreach (var id in request.Jobs ?? Array.Empty<Guid>())
            {
                var job = user.Jobs.FirstOrDefault(j => j.Id == id && j.State == IppJobState.Held);
                if (job == null)
                {
                    failed.Add(id.ToString());
                    continue;
                }

                job.AccountId = request.AccountId;
            }

            return Results.Json(new ChangeAccountResponse { Total = failed.Count, Success = failed.Count == 0, FailedIds = failed });
        }));

        mds.MapPost("/eventsink", (HttpContext context, JsonObject telemetry) => WithUser(context, state, user =>
        {
            telemetry["user"] = user.Email;
            state.Telemetry.Add(telemetry);
            app.Logger.LogInformation("Telemetry: {Telemetry}", telemetry.ToJsonString());
            return Results.Ok();
        }));

        // Devices are kept as sent, by their Uuid.
        mds.MapMethods("/Devices", new[] { "POST", "PUT", "DELETE" }, async (HttpContext context) =>
        {
            var device = await context.Request.ReadFromJsonAsync<JsonObject>();
            var uuid = device?.FirstOrDefault(p => string.Equals(p.Key, "Uuid", StringComparison.OrdinalIgnoreCase)).Value?.ToString();
            return WithUser(context, state, user =>
            {
                if (uuid == null)
                {
                    return Results.BadRequest();
                }

                if (HttpMethods.IsDelete(context.Request.Method))
                {
                    return user.Devices.Remove(uuid) ? Results.NoContent() : Results.NotFound();
                }

                if (HttpMethods.IsPut(context.Request.Method) && !user.Devices.ContainsKey(uuid))
                {
                    return Results.NotFound();
                }

                user.Devices[uuid] = device;
                return Results.Ok();
            });
        });
    }

    /// <summary>
    /// Runs the handler for the signed-in user, under the state lock; 401 without a valid token.
    /// </summary>
    private static IResult WithUser(HttpContext context, CloudState state, Func<StubUser, IResult> handler)
    {
        lock (state.Sync)
        {
            var user = Authentication.User(context, state);
            return user == null ? Results.Unauthorized() : handler(user);
        }
    }

    private static IResult StartRelease(CloudState state, StubUser user, string device, IEnumerable<HeldJob> jobs)
    {
        if (string.IsNullOrWhiteSpace(device))
        {
            return Results.BadRequest(new { Status = 400, UserMessage = "No printer was given to release the jobs to." });
        }

        var release = state.StartRelease(user, device.Trim(), jobs);
        return Results.Json(new JobRelease
        {
            Id = release.Id,
            Jobs = release.Entries,
            Status = release.Status,
            Progress = Progress(release),
            ReleasedJobs = ReleasedJobs(release)
        });
    }

    private static SecureJobReleaseProgress Progress(Release release) => new()
    {
        Total = release.Entries.Count,
        Released = release.Entries.Count(e => e.ReleaseStatus == JobReleaseStatus.Success)
    };

    private static Guid[] ReleasedJobs(Release release) =>
        release.Entries.Where(e => e.ReleaseStatus == JobReleaseStatus.Success).Select(e => e.Identifier).ToArray();

    /// <summary>
    /// Evritro.Mobile.ServiceProxy's Job: Evritro.Mps.SecurePullPrint.MobileApplication.DataService's fields plus the job state and the charged account's figures.
    /// </summary>
    private static object JobView(CloudState state, HeldJob job, bool encryptName)
    {
        var account = job.Owner.Accounts.FirstOrDefault(a => a.Id == job.AccountId);
        return new
        {
            Identifier = job.Id,
            DocumentName = encryptName ? state.EncryptDocumentName(job.Name) : job.Name,
            job.SubmittedTime,
            job.TotalPages,
            AccountId = job.AccountId ?? Guid.Empty,
            AccountName = account?.Name,
            job.Cost,
            job.Copies,
            job.PaperSize,
            job.Duplex,
            job.Mono,
            Type = JobType.PrintJob,
            JobState = (int)job.State,
            EffectiveBalance = account?.EffectiveBalance,
            SoftLimit = account?.SoftLimit
        };
    }
}
