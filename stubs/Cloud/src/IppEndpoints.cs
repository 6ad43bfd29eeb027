// Stand-in for the vendor cloud's IPP print service ({server}/ipp/print/{customerId}[/queue]): the
// customer's cloud print queue, found with CUPS-Get-Printers, described by Get-Printer-Attributes,
// and fed by Print-Job (from a PC, or from the app's own print service), whose jobs are held in
// the sender's queue until released; Get-Job-Attributes and Cancel-Job follow them. Messages are
// read and written with Evritro.Printing.Ipp's binary formatters.
using System.Text.RegularExpressions;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Formatters.Protocol;
using Evritro.Printing.Ipp.Message;
using Uri = System.Uri;

namespace Cloud.Stub;

public static class IppEndpoints
{
    /// <summary>
    /// server-error-operation-not-supported, which IppStatusCode does not name.
    /// </summary>
    private const IppStatusCode OperationNotSupported = (IppStatusCode)0x0501;

    private static readonly Regex MediaSizeName = new(@"^[a-z0-9]+_[a-z0-9.-]+_[0-9.]+x[0-9.]+(mm|in)$");

    public static void MapIpp(this WebApplication app, CloudState state)
    {
        app.MapPost("/ipp/print/{customerId}/{queue?}", async (HttpContext context, string customerId) =>
        {
            var body = new MemoryStream();
            await context.Request.Body.CopyToAsync(body);
            body.Position = 0;

            IppRequestMessage request;
            try
            {
                request = await new IppRequestMessageFormatter().ReadAsync(body);
            }
            catch (Exception ex)
            {
                return Results.BadRequest(ex.Message);
            }

            // The document, if any, follows the attributes.
            var document = body.ToArray()[(int)body.Position..];
            var response = request.CreateResponse();

            lock (state.Sync)
            {
                // A bearer token that is no longer good is refused at the HTTP level, so the app
                // refreshes it; without one, the requesting-user-name names the sender, as a PC's does.
                StubUser user = null;
                var bearer = Authentication.BearerToken(context);
                if (bearer != null && (user = state.UserForAccessToken(bearer)) == null)
                {
                    context.Response.Headers.WWWAuthenticate = "Bearer";
                    return Results.Unauthorized();
                }

                var userName = TextOf(request.Attributes, "requesting-user-name");
                if (!Guid.TryParse(customerId, out var id) || id != state.CustomerId)
                {
                    response.SetStatus(IppStatusCode.ClientErrorNotFound, "No such printer.");
                }
                else
                {
                    switch (request.OperationId)
                    {
                        case IppOperation.CupsGetPrinters:
                            AddAll(response, PrinterAttributes(state));
                            break;
                        case IppOperation.GetPrinterAttributes:
                            var requested = request.Attributes.FirstOrDefault(a => a.Name == "requested-attributes")?.Values.OfType<Text>().Select(v => v.Value).ToList();
                            // Only "all" and exact attribute names select anything here; IPP
                            // printers expand group keywords such as "printer-description" or
                            // "job-template" to their member attributes, but in this stub those
                            // keywords match nothing.
                            AddAll(response, PrinterAttributes(state).Where(a => requested == null || requested.Contains("all") || requested.Contains(a.Name)));
                            break;
                        case IppOperation.PrintJob:
                            user ??= string.IsNullOrWhiteSpace(userName) ? null : state.GetOrAddUser(userName.Trim());
                            if (user == null)
                            {
                                response.SetStatus(IppStatusCode.ClientErrorNotAuthenticated, "The job has no owner.");
                                break;
                            }

                            var colorMode = TextOf(request.Attributes, "print-color-mode");
                            var sides = TextOf(request.Attributes, "sides");
                            var job = state.SubmitJob(
                                user,
                                TextOf(request.Attributes, "job-name"),
                                document,
                                TextOf(request.Attributes, "document-format"),
                                (request.Attributes.FirstOrDefault(a => a.Name == "copies")?.Values.FirstOrDefault() as Integer)?.Value ?? 1,
                                sides == null ? null : sides != "one-sided",
                                colorMode == null || colorMode.EndsWith("monochrome"),
                                PaperSize(request.Attributes));
                            app.Logger.LogInformation("Job {JobId} '{Name}' ({Pages} pages) held for {User}", job.IppJobId, job.Name, job.TotalPages, user.Email);
                            AddAll(response, JobAttributes(state, job));
                            break;
                        case IppOperation.GetJobAttributes:
                        case IppOperation.CancelJob:
                            user ??= state.FindUser(userName);
                            var jobId = request.Attributes.FirstOrDefault(a => a.Name == "job-id")?.Values.FirstOrDefault() as Integer;
                            var found = jobId == null ? null : state.FindJob(jobId.Value);
                            if (found == null || found.Owner != user)
                            {
                                response.SetStatus(IppStatusCode.ClientErrorNotFound, "No such job.");
                            }
                            else if (request.OperationId == IppOperation.GetJobAttributes)
                            {
                                // This stub returns its fixed set of job attributes whatever
                                // requested-attributes the client sent, while an IPP printer
                                // returns only the attributes that were asked for.
                                AddAll(response, JobAttributes(state, found));
                            }
                            else if (found.State != IppJobState.Held)
                            {
                                response.SetStatus(IppStatusCode.ClientErrorNotPossible, "The job is no longer held.");
                            }
                            else
                            {
                                found.State = IppJobState.Canceled;
                            }

                            break;
                        default:
                            response.SetStatus(OperationNotSupported, "Operation not supported.");
                            break;
                    }
                }
            }

            var output = new MemoryStream();
            await new IppResponseMessageFormatter().WriteAsync(output, response);
            return Results.Bytes(output.ToArray(), "application/ipp");
        });
    }

    private static void AddAll(IppResponseMessage response, IEnumerable<IppAttribute> attributes)
    {
        foreach (var attribute in attributes)
        {
            response.Attributes.Add(attribute);
        }
    }

    private static string TextOf(IEnumerable<IppAttribute> attributes, string name) =>
        (attributes.FirstOrDefault(a => a.Name == name)?.Values.FirstOrDefault() as Text)?.Value;

    /// <summary>
    /// From "media", or the media size name inside "media-col".
    /// </summary>
    private static string PaperSize(IEnumerable<IppAttribute> attributes)
    {
        return TextOf(attributes, "media") ?? Flatten(attributes.Where(a => a.Name == "media-col")).FirstOrDefault(MediaSizeName.IsMatch);

        static IEnumerable<string> Flatten(IEnumerable<IIppAttributeValue> values) =>
            values.SelectMany(v => v is IppAttribute member ? Flatten(member.Values) : v is Text text ? new[] { text.Value } : Array.Empty<string>());
    }

    public static string PrinterBase(CloudState state)
    {
        var server = new Uri(state.Options.Server);
        return $"{(server.Scheme == Uri.UriSchemeHttps ? "ipps" : "ipp")}://{server.Authority}/ipp/print/{state.CustomerId}";
    }

    /// <summary>
    /// The queue has one address per kind of client: OAuth for Android, Digest (the application
    /// password) for iOS.
    /// </summary>
    private static IEnumerable<IppAttribute> PrinterAttributes(CloudState state)
    {
        const IppAttributeTag group = IppAttributeTag.Printer;
        var printer = state.Options.Printer;
        var printerBase = PrinterBase(state);
        return new[]
        {
            new IppAttribute(group, IppAttributeTag.Uri, "printer-uri-supported", printerBase + "/android", printerBase + "/ios"),
            new IppAttribute(group, IppAttributeTag.Keyword, "uri-authentication-supported", "oauth", "digest"),
            new IppAttribute(group, IppAttributeTag.Keyword, "uri-security-supported", "tls", "tls"),
            new IppAttribute(group, IppAttributeTag.NameWithoutLanguage, "printer-name", printer.Name),
            new IppAttribute(group, IppAttributeTag.TextWithoutLanguage, "printer-location", printer.Location),
            new IppAttribute(group, IppAttributeTag.TextWithoutLanguage, "printer-info", printer.Info),
            new IppAttribute(group, IppAttributeTag.TextWithoutLanguage, "printer-make-and-model", printer.MakeAndModel),
            new IppAttribute(group, IppAttributeTag.Enum, "printer-state", 3),
            new IppAttribute(group, IppAttributeTag.Keyword, "printer-state-reasons", "none"),
            new IppAttribute(group, IppAttributeTag.Boolean, "printer-is-accepting-jobs", true),
            new IppAttribute(group, IppAttributeTag.Enum, "operations-supported",
                (int)IppOperation.PrintJob, (int)IppOperation.CancelJob, (int)IppOperation.GetJobAttributes, (int)IppOperation.GetPrinterAttributes),
            new IppAttribute(group, IppAttributeTag.MimeMediaType, "document-format-supported", "application/pdf", "text/plain", "image/jpeg", "application/octet-stream"),
            new IppAttribute(group, IppAttributeTag.Keyword, "media-default", "iso_a4_210x297mm"),
            new IppAttribute(group, IppAttributeTag.Keyword, "media-supported", "iso_a4_210x297mm", "iso_a3_297x420mm", "na_letter_8.5x11in"),
            new IppAttribute(group, IppAttributeTag.Integer, "media-left-margin-supported", 423),
            new IppAttribute(group, IppAttributeTag.Integer, "media-right-margin-supported", 423),
            new IppAttribute(group, IppAttributeTag.Integer, "media-top-margin-supported", 423),
            new IppAttribute(group, IppAttributeTag.Integer, "media-bottom-margin-supported", 423),
            new IppAttribute(group, IppAttributeTag.Resolution, "printer-resolution-default", new Resolution(600, 600, 3)),
            new IppAttribute(group, IppAttributeTag.Resolution, "printer-resolution-supported", new Resolution(300, 300, 3), new Resolution(600, 600, 3)),
            new IppAttribute(group, IppAttributeTag.Keyword, "print-color-mode-default", "monochrome"),
            new IppAttribute(group, IppAttributeTag.Keyword, "print-color-mode-supported", "monochrome", "color"),
            new IppAttribute(group, IppAttributeTag.Keyword, "sides-default", "one-sided"),
            new IppAttribute(group, IppAttributeTag.Keyword, "sides-supported", "one-sided", "two-sided-long-edge", "two-sided-short-edge")
        };
    }

    /// <summary>
    /// The job's IPP state follows the held job: held until released (completed), deleted or
    /// cancelled (canceled), or rejected (aborted); a released job names the printer it was
    /// released to.
    /// </summary>
    private static IEnumerable<IppAttribute> JobAttributes(CloudState state, HeldJob job)
    {
        const IppAttributeTag group = IppAttributeTag.Job;
        var reason = job.State switch
        {
            IppJobState.Held => "job-hold-until-specified",
            IppJobState.Completed => "job-completed-successfully",
            IppJobState.Canceled => "job-canceled-by-user",
            _ => "aborted-by-system"
        };
        return new[]
        {
            new IppAttribute(group, IppAttributeTag.Integer, "job-id", job.IppJobId),
            new IppAttribute(group, IppAttributeTag.Uri, "job-uri", $"{PrinterBase(state)}/jobs/{job.IppJobId}"),
            new IppAttribute(group, IppAttributeTag.NameWithoutLanguage, "job-name", job.Name),
            new IppAttribute(group, IppAttributeTag.NameWithoutLanguage, "job-originating-user-name", job.Owner.Email),
            new IppAttribute(group, IppAttributeTag.Enum, "job-state", (int)job.State),
            new IppAttribute(group, IppAttributeTag.Keyword, "job-state-reasons", reason)
        }.Concat(job.ReleasedAt == null ? Array.Empty<IppAttribute>() : new[] { new IppAttribute(group, IppAttributeTag.NameWithoutLanguage, "output-device-assigned", job.ReleasedAt) });
    }
}
