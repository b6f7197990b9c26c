using System;
using Belvevel.Ops.Host;

// Usage: BELVEVEL_API_URL=http://127.0.0.1:5080/ dotnet run --project host/Belvevel.Ops.Host
// BELVEVEL_PLATFORM picks the platform the app sees (Android by default, or iOS).
var url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BELVEVEL_API_URL");
if (string.IsNullOrEmpty(url))
{
    Console.Error.WriteLine("Set BELVEVEL_API_URL (or pass it as the first argument) to the server's address.");
    return 1;
}

Head.Start(url, Environment.GetEnvironmentVariable("BELVEVEL_PLATFORM") ?? "Android").Run(Console.In, Console.Out);
return 0;
