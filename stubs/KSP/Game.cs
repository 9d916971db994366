// Stand-in for the KSP game's types that the mod calls: plain state that the host (a test or the
// example) sets, and lists where what the mod hands over is kept for the host to read. It is not
// the game.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class KSPAddon : Attribute
{
    public enum Startup { Instantly, MainMenu, SpaceCentre, Flight }

    public readonly Startup startup;
    public readonly bool once;

    public KSPAddon(Startup startup, bool once)
    {
        this.startup = startup;
        this.once = once;
    }
}

public class Game
{
    public KerbalRoster CrewRoster = new KerbalRoster();
}

public class KerbalRoster
{
    public List<ProtoCrewMember> Crew = new List<ProtoCrewMember>();
}

public class ProtoCrewMember
{
    public enum RosterStatus { Available, Assigned, Dead, Missing }

    public string name;
    public RosterStatus rosterStatus;

    public ProtoCrewMember(string name, RosterStatus rosterStatus)
    {
        this.name = name;
        this.rosterStatus = rosterStatus;
    }
}

public static class HighLogic
{
    public static Game CurrentGame = new Game();
    public static bool LoadedSceneHasPlanetarium;
}

public static class GameSettings
{
    public static bool KERBIN_TIME;
}

public static class Planetarium
{
    public static double UniversalTime;

    /// <summary>
    /// Returns only what the host stored in UniversalTime, so in this stub time never moves on by
    /// itself as the game's clock does.
    /// </summary>
    public static double GetUniversalTime() => UniversalTime;
}

public class Funding
{
    public static Funding Instance = new Funding();

    public double Funds;
}

public class EventVoid
{
    private readonly List<Action> handlers = new List<Action>();

    public void Add(Action handler) => handlers.Add(handler);

    public void Remove(Action handler) => handlers.Remove(handler);

    public void Fire()
    {
        foreach (var handler in handlers.ToArray()) handler();
    }
}

public static class GameEvents
{
    public static EventVoid onGUIApplicationLauncherReady = new EventVoid();
}

public static class MessageSystemButton
{
    public enum MessageButtonColor { RED, YELLOW, GREEN, BLUE, ORANGE }

    public enum ButtonIcons { ALERT, COMPLETE, FAIL, MESSAGE, DEADLINE }
}

public class MessageSystem
{
    public static MessageSystem Instance = new MessageSystem();

    public readonly List<Message> Messages = new List<Message>();

    public void AddMessage(Message message) => Messages.Add(message);

    public class Message
    {
        public readonly string title, text;
        public readonly MessageSystemButton.MessageButtonColor color;
        public readonly MessageSystemButton.ButtonIcons icon;

        public Message(string title, string text, MessageSystemButton.MessageButtonColor color, MessageSystemButton.ButtonIcons icon)
        {
            this.title = title;
            this.text = text;
            this.color = color;
            this.icon = icon;
        }
    }
}

public class GameDatabase
{
    public static GameDatabase Instance = new GameDatabase();

    /// <summary>
    /// The PNG file under GameData beside the running program, or null when there is none.
    /// </summary>
    public Texture2D GetTexture(string url, bool asNormalMap)
    {
        // asNormalMap is ignored in this stub. The game's GameDatabase returns a texture it has
        // already loaded, not a file it looks up on disk.
        var file = Path.Combine(AppContext.BaseDirectory, "GameData", url + ".png");
        return File.Exists(file) ? new Texture2D { File = file } : null;
    }
}

namespace KSP.UI.Screens
{
    public class ApplicationLauncherButton
    {
        public Action onTrue, onFalse, onHover, onHoverOut, onEnable, onDisable;
        public ApplicationLauncher.AppScenes VisibleInScenes;
        public Texture2D texture;
    }

    public class ApplicationLauncher
    {
        [Flags]
        public enum AppScenes { NEVER = 0, SPACECENTER = 1, FLIGHT = 2, MAPVIEW = 4, VAB = 8, SPH = 16, TRACKSTATION = 32 }

        public static ApplicationLauncher Instance = new ApplicationLauncher();

        public readonly List<ApplicationLauncherButton> Buttons = new List<ApplicationLauncherButton>();

        public ApplicationLauncherButton AddModApplication(Action onTrue, Action onFalse, Action onHover, Action onHoverOut,
            Action onEnable, Action onDisable, AppScenes visibleInScenes, Texture2D texture)
        {
            var button = new ApplicationLauncherButton
            {
                onTrue = onTrue, onFalse = onFalse, onHover = onHover, onHoverOut = onHoverOut,
                onEnable = onEnable, onDisable = onDisable, VisibleInScenes = visibleInScenes, texture = texture
            };
            Buttons.Add(button);
            return button;
        }
    }
}
