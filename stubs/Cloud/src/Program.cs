// Stand-in for the vendor's cloud services, run on loopback: see CloudStub. With --submit it is
// instead a PC sending a document to the cloud print queue (see JobSubmitter).
using Cloud.Stub;

if (args.Length > 0 && args[0] == "--submit")
{
    return await JobSubmitter.RunAsync(args);
}

var app = CloudStub.Create(args);
await app.StartAsync();
CloudStub.PrintRegistrationCodes(app);
await app.WaitForShutdownAsync();
return 0;
