// Does the game's part for the KSP mod on the stand-in in stubs/KSP: creates the addon, calls
// Awake and Start, fires onGUIApplicationLauncherReady, then lets days pass frame by frame,
// calling Update, and prints the funds, each message posted and the launcher button.
// Usage: KspHost [--days N] [--kerbin] [--funds F] Name=Status ...
using System.Reflection;
using KSP.UI.Screens;

int days = 3;
double funds = 100000;
foreach (var arg in args.Select((value, index) => (value, index)))
{
    if (arg.value == "--days") days = int.Parse(args[arg.index + 1]);
    else if (arg.value == "--funds") funds = double.Parse(args[arg.index + 1]);
    else if (arg.value == "--kerbin") GameSettings.KERBIN_TIME = true;
    else if (arg.value.Contains('='))
    {
        var crew = arg.value.Split('=');
        HighLogic.CurrentGame.CrewRoster.Crew.Add(new ProtoCrewMember(crew[0], Enum.Parse<ProtoCrewMember.RosterStatus>(crew[1], true)));
    }
}
Funding.Instance.Funds = funds;
HighLogic.LoadedSceneHasPlanetarium = true;
double day = GameSettings.KERBIN_TIME ? 21600 : 86400;
const int framesPerDay = 4;

var addons = typeof(Payroll.PayrollManager).Assembly.GetTypes()
    .Where(type => type.GetCustomAttribute<KSPAddon>() != null)
    .Select(Activator.CreateInstance).ToList();
void Call(string method) => addons.ForEach(addon => addon.GetType()
    .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(addon, null));

Call("Awake");
Call("Start");
GameEvents.onGUIApplicationLauncherReady.Fire();
foreach (var button in ApplicationLauncher.Instance.Buttons)
    Console.WriteLine($"Launcher button in {button.VisibleInScenes}, icon {button.texture?.File ?? "missing"}");
Console.WriteLine($"Day 0: funds {Funding.Instance.Funds}");

for (int d = 1; d <= days; d++)
{
    for (int frame = 1; frame <= framesPerDay; frame++)
    {
        Planetarium.UniversalTime += day / framesPerDay;
        Call("Update");
    }
    foreach (var message in MessageSystem.Instance.Messages)
        Console.WriteLine($"Message \"{message.title}\" ({message.color}, {message.icon}):\n{message.text.TrimEnd()}");
    MessageSystem.Instance.Messages.Clear();
    Console.WriteLine($"Day {d}: funds {Funding.Instance.Funds}");
}
