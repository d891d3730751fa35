// Stand-in for the tour operator's REST server: command line start of OperatorServer
// (dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 --data DIR).
using System;
using System.IO;
using System.Threading;

namespace GARDEVIK.Server
{
    /// <summary>
    /// Parses the options, starts the server, prints its address and waits until the process is stopped.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string urls = "http://127.0.0.1:5080/";
            string data = Path.Combine(AppContext.BaseDirectory, "SampleData");
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 < args.Length && args[i] == "--urls")
                {
                    urls = args[i + 1];
                }
                else if (i + 1 < args.Length && args[i] == "--data")
                {
                    data = args[i + 1];
                }
                else
                {
                    Console.Error.WriteLine("usage: Server [--urls http://127.0.0.1:PORT] [--data DIR]");
                    return 1;
                }
            }
            using var server = OperatorServer.Start(urls, data);
            Console.WriteLine("Operator server stand-in listening on " + server.Address + " (data: " + Path.GetFullPath(data) + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
