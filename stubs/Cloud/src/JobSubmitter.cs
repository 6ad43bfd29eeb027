// Stand-in for a PC's print client: sends one document to the cloud print queue with IPP
// Print-Job, in the name of the given user, through Evritro.Printing.Ipp's IppClient, and prints the job id.
// Usage: Cloud.Stub --submit <file> <user> [queue-uri]; the queue defaults to the one that
// appsettings.json describes.
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.ActionMessages;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Constants;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;
using Microsoft.Extensions.Logging.Abstractions;

namespace Cloud.Stub;

public static class JobSubmitter
{
    public static async Task<int> RunAsync(string[] args)
    {
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: Cloud.Stub --submit <file> <user> [queue-uri]");
            return 2;
        }

        var file = args[1];
        var queue = args.Length > 3
            ? args[3]
            : IppEndpoints.PrinterBase(new CloudState(new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build().GetSection("Stub").Get<StubOptions>()));

        var request = IppRequestMessage.Create(CompatibilityVersion.CompatibilityVersion20, IppOperation.PrintJob)
            .WithPrinterUri(new PrinterUri(new Uri(queue)))
            .WithRequestingUserName(new RequestingUserName(args[2]))
            .WithAttribute(new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.NameWithoutLanguage, "job-name", Path.GetFileName(file)))
            .WithAttribute(new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.MimeMediaType, "document-format", DocumentFormat(file)));
        request.Data = File.OpenRead(file);

        using var httpClient = new HttpClient();
        var response = await new IppClient(httpClient, NullLogger<IppClient>.Instance).PostAsync(new Uri(queue), request);
        if (!response.IsSuccessStatusCode)
        {
            Console.Error.WriteLine($"{response.StatusCode}: {string.Join(" ", response.GetStatusMessages())}");
            return 1;
        }

        Console.WriteLine($"Job {new PrintJobResponse(response).JobId.Id} held for {args[2]} at {queue}");
        return 0;
    }

    private static string DocumentFormat(string file) => Path.GetExtension(file).ToLowerInvariant() switch
    {
        ".pdf" => "application/pdf",
        ".txt" => "text/plain",
        ".jpg" or ".jpeg" => "image/jpeg",
        _ => "application/octet-stream"
    };
}
