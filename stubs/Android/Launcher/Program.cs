// The start: plays Android's part for the GARDEVIK app in a terminal. It launches the head's MainLauncher activity on the
// Android stand-in, prints what the screen shows whenever it settles, and is the user's finger for the commands typed in.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.StandIn;
using GARDEVIK.Views.Controls;

// Parses the options onto a phone-sized launch, starts the app's launcher activity, then
// alternates between running typed commands and, every 250 ms without input, reprinting the screen
// when the UI is idle and its description changed; Show prints only the intents and errors that
// are new since its last call, tracked by their counts.
var launch = Launch.Phone();
for (var i = 0; i < args.Length; i++)
    switch (args[i])
    {
        case "--phone": launch.ScreenSize = Launch.Phone().ScreenSize; break;
        case "--tablet": launch.ScreenSize = Launch.Tablet().ScreenSize; break;
        case "--server": GARDEVIK.Models.Configuration.SERVER_ADDRESS = args[++i].TrimEnd('/') + "/"; break;
        case "--files": launch.FilesDir = args[++i]; break;
        case "--locale": launch.Locale = args[++i]; break;
        case "--location": launch.Location = args[++i].Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray(); break;
        default:
            Console.Error.WriteLine("usage: Launcher [--phone|--tablet] [--server URL] [--files DIR] [--locale pl-PL] [--location LAT,LON]");
            return 2;
    }

var screen = launch.Start(Assembly.Load("GARDEVIKDroid"));
Console.WriteLine($"files folder: {launch.FilesDir}; server: {GARDEVIK.Models.Configuration.SERVER_ADDRESS}");
Console.WriteLine("commands: <number> or <text> to tap, back, answer <button>, scan <code>, pick <n>, pin <pointId>, rotate, quit");
string shown = null;
int errors = 0, intents = 0;
Task<string> input = null;
await Show();
while (!screen.Finished)
{
    input ??= Task.Run(Console.ReadLine);
    if (await Task.WhenAny(input, Task.Delay(250)) != input)
    {
        if (launch.Ui.IsIdle && !screen.Finished && screen.Describe() != shown)   // the app changed the screen by itself
            await Show();
        continue;
    }
    var line = input.Result?.Trim();
    input = null;
    if (line == null || line == "quit")
        break;
    if (line == "")
        continue;
    try { await Do(line); }
    catch (Exception e) { Console.WriteLine("! " + e.Message); }
    await Show();
}
Console.WriteLine(screen.Finished ? "The app has finished." : "Quit.");
launch.End();
return 0;

Task Do(string line)
{
    var verb = line.Split(' ')[0];
    var rest = line.Substring(verb.Length).Trim();
    switch (verb)
    {
        case "back": return screen.Back();
        case "answer": return screen.Answer(rest);
        case "scan": return screen.Scan(rest);
        case "pick": return screen.Pick(int.Parse(rest));
        case "rotate": return screen.Rotate();
        case "pin":
            var pointId = int.Parse(rest);
            var map = screen.FindAll<CustomizableMap>().FirstOrDefault() ?? throw new InvalidOperationException("No map on the page");
            return screen.Run(() => map.SendMapIconClicked(pointId));
        default: return int.TryParse(line, out var number) ? screen.Tap(number) : screen.Tap(line);
    }
}

async Task Show()
{
    try { await screen.WhenIdle(); }
    catch (TimeoutException e) { Console.WriteLine("! " + e.Message); }
    foreach (var intent in launch.StartedIntents.Skip(intents).ToList())
        Console.WriteLine($"-> started another program: {intent}");
    foreach (var error in screen.Errors.Skip(errors).ToList())
        Console.WriteLine($"! the app failed: {error}");
    intents = launch.StartedIntents.Count;
    errors = screen.Errors.Count;
    if (screen.Finished)
        return;
    Console.Write(shown = screen.Describe());
    foreach (var map in screen.FindAll<CustomizableMap>())
        Console.WriteLine("map pins (pin <id>): " + string.Join(", ", map.CustomPins.Select(p => $"{p.Id} '{p.Pin?.Label}'")));
}
