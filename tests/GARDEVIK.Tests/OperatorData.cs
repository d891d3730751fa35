using System;
using System.IO;
using System.Threading.Tasks;
using GARDEVIK.Server;

namespace GARDEVIK.Tests
{
    /// <summary>
    /// The operator server stand-in on 127.0.0.1 (a free port), serving a copy of its sample data that a test may change.
    /// </summary>
    public sealed class OperatorData : IDisposable
    {
        OperatorData()
        {
            Folder = Directory.CreateTempSubdirectory("gardevik-server-").FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "SampleData"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(Folder, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "SampleData"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Server = OperatorServer.Start("http://127.0.0.1:0", Folder);
        }

        public static OperatorData Sample() => new OperatorData();

        public string Folder { get; }
        public OperatorServer Server { get; }
        public string Address => Server.Address;

        /// <summary>Path of a file in the data folder, e.g. "tours/TOUR1.json".</summary>
        public string PathOf(string relative) => Path.Combine(Folder, relative);

        /// <summary>Starts the app against this server (fresh files folder unless one is given).</summary>
        public Task<AppSession> Start(bool tablet = false, string locale = null, double[] location = null, string filesDir = null) =>
            AppSession.Start(tablet, Address, locale, location, filesDir);

        /// <summary>First start with the rules accepted: ends on the Anonymous page.</summary>
        public async Task<AppSession> StartAccepted(bool tablet = false, string locale = null, double[] location = null)
        {
            var app = await Start(tablet, locale, location);
            await app.AcceptRules();
            return app;
        }

        /// <summary>First start, rules accepted, then the tour with this code scanned and downloaded: ends on the Dashboard.</summary>
        public async Task<AppSession> StartWithTour(string code = "TOUR1", bool tablet = false, string locale = null, double[] location = null)
        {
            var app = await StartAccepted(tablet, locale, location);
            await app.Tap(app.TileOf("use-as-guest"));
            await app.Scan(code);
            return app;
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
