// Stand-in for the app's web API (not served here): starts the loopback server given by --urls and waits.
var url = new ConfigurationBuilder().AddCommandLine(args).Build()["urls"] ?? "http://127.0.0.1:5080";
Belvevel.Ops.Server.ServerHost.Start(url).WaitForShutdown();
