/*
 * Checks PayrollManager's daily wage run against the game's static state, which the constructor
 * resets before every test so no funds, messages, buttons or manager instance carry over. Load
 * goes through the lifecycle in the engine's order, Awake then Start, and Frame sets the universal
 * time before calling the private Update through reflection, as one game frame would. The tests
 * pin down the daily cost by roster status, payment at most once per day, the length of a Kerbin
 * day against an Earth day, counting that starts at load time, and the single launcher button and
 * instance.
 */
using System.Reflection;
using KSP.UI.Screens;
using Payroll;
using static ProtoCrewMember.RosterStatus;

namespace PayrollMod.Tests;

public class PayrollManagerTests
{
    public PayrollManagerTests()
    {
        HighLogic.CurrentGame = new Game();
        HighLogic.LoadedSceneHasPlanetarium = true;
        GameSettings.KERBIN_TIME = false;
        Planetarium.UniversalTime = 0;
        Funding.Instance = new Funding { Funds = 10000 };
        MessageSystem.Instance.Messages.Clear();
        ApplicationLauncher.Instance.Buttons.Clear();
        GameEvents.onGUIApplicationLauncherReady = new EventVoid();
        UnityEngine.Object.Destroyed.Clear();
        PayrollManager.button = null;
        PayrollManager.Instance = null;
        // _lastUpdate holds the last day that was paid, so it must go back to zero or an earlier
        // test's day would stop this test's payment.
        PayrollManager._lastUpdate = 0;
    }

    static PayrollManager Load()
    {
        var manager = new PayrollManager();
        manager.Awake();
        manager.Start();
        return manager;
    }

    static void Frame(PayrollManager manager, double universalTime)
    {
        Planetarium.UniversalTime = universalTime;
        typeof(PayrollManager).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(manager, null);
    }

    [Fact]
    public void ANewDayPaysAssignedAndAvailableKerbalsAndListsTheCrew()
    {
        HighLogic.CurrentGame.CrewRoster.Crew.AddRange(new[]
        {
            new ProtoCrewMember("Jeb", Assigned), new ProtoCrewMember("Bill", Available),
            new ProtoCrewMember("Val", Dead), new ProtoCrewMember("Bob", ProtoCrewMember.RosterStatus.Missing)
        });
        var manager = Load();

        Frame(manager, 86400);

        // Assigned costs 1200 and available 600, so funds drop to 8200; dead and missing kerbals
        // are not charged, though Val is still named in the message.
        Assert.Equal(10000 - 1200 - 600, Funding.Instance.Funds);
        var message = Assert.Single(MessageSystem.Instance.Messages);
        Assert.Equal("Paid wages", message.title);
        Assert.Contains("Jeb is assigned. Cost per day= 1200", message.text);
        Assert.Contains("Bill is available. Cost per day= 600", message.text);
        Assert.Contains("Val", message.text);
    }

    [Fact]
    public void ASandboxGameHasNoFundingAndTheWagesAreStillListed()
    {
        HighLogic.CurrentGame.CrewRoster.Crew.Add(new ProtoCrewMember("Jeb", Assigned));
        // A null Funding stands for a game with no funds; the wages must be worked out and
        // reported without charging anyone.
        Funding.Instance = null;
        var manager = Load();

        Frame(manager, 86400);

        Assert.Contains("Jeb is assigned", Assert.Single(MessageSystem.Instance.Messages).text);
    }

    [Fact]
    public void EachDayIsPaidOnceHoweverManyFramesOrDaysPass()
    {
        HighLogic.CurrentGame.CrewRoster.Crew.Add(new ProtoCrewMember("Jeb", Assigned));
        var manager = Load();

        // 40000 seconds is short of an 86400-second day, so nothing is paid; 90000 pays day one,
        // and 100000 falls on the same day.
        Frame(manager, 40000);
        Assert.Equal(10000, Funding.Instance.Funds);
        Frame(manager, 90000);
        Frame(manager, 100000);
        Assert.Equal(8800, Funding.Instance.Funds);
        // Four days have passed by now, but only one payment is made, which leaves 7600 and two
        // messages in total.
        Frame(manager, 5 * 86400 + 1);
        Assert.Equal(7600, Funding.Instance.Funds);
        Assert.Equal(2, MessageSystem.Instance.Messages.Count);

        // Without a planetarium loaded, Update pays nothing even though days have passed.
        HighLogic.LoadedSceneHasPlanetarium = false;
        Frame(manager, 9 * 86400);
        Assert.Equal(7600, Funding.Instance.Funds);
    }

    [Fact]
    public void AKerbinDayIsSixHoursAndAnEarthDayTwentyFour()
    {
        HighLogic.CurrentGame.CrewRoster.Crew.Add(new ProtoCrewMember("Bill", Available));
        var earth = Load();
        // 21600 seconds is six hours: not yet an Earth day, but a whole Kerbin day, so only the
        // second manager charges Bill's 600.
        Frame(earth, 21600);
        Assert.Equal(10000, Funding.Instance.Funds);

        GameSettings.KERBIN_TIME = true;
        // Time goes back to zero so the second manager starts counting at day zero.
        Planetarium.UniversalTime = 0;
        var kerbin = Load();
        Frame(kerbin, 21600);
        Assert.Equal(9400, Funding.Instance.Funds);
    }

    [Fact]
    public void AwakeStartsCountingFromTheCurrentDay()
    {
        HighLogic.CurrentGame.CrewRoster.Crew.Add(new ProtoCrewMember("Jeb", Assigned));
        // Loading on day ten means the frame 95 seconds later is still day ten and costs nothing.
        Planetarium.UniversalTime = 10 * 86400 + 5;
        var manager = Load();
        Frame(manager, 10 * 86400 + 100);
        Assert.Equal(10000, Funding.Instance.Funds);
    }

    [Fact]
    public void TheLauncherButtonIsAddedOnceForTheSpaceCentreWithItsIcon()
    {
        Load();
        Load();
        // Two loads and one ready event still yield exactly one button.
        GameEvents.onGUIApplicationLauncherReady.Fire();

        var button = Assert.Single(ApplicationLauncher.Instance.Buttons);
        Assert.Same(button, PayrollManager.button);
        Assert.Equal(ApplicationLauncher.AppScenes.SPACECENTER, button.VisibleInScenes);
        Assert.EndsWith(Path.Combine("GameData", "Payroll", "Textures", "icon_button_stock.png"), button.texture.File);
        Assert.True(File.Exists(button.texture.File));
    }

    [Fact]
    public void StartReplacesTheInstanceAndDestroysThePreviousOne()
    {
        var first = Load();
        Assert.Empty(UnityEngine.Object.Destroyed);
        var second = Load();

        Assert.Same(second, PayrollManager.Instance);
        // Loading a second manager destroys only the first one.
        Assert.Equal(new UnityEngine.Object[] { first }, UnityEngine.Object.Destroyed);
    }
}
