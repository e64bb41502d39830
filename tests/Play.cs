using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// the game's state is static: no test runs beside another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// runs the example's commands, as a player types them, and gives back what they print
public static class Play
{
    public static string Run(string commands)
    {
        Scenes.Register();
        StringWriter output = new StringWriter();
        Engine.Out = output;
        // Each Run starts with quit cleared and no input held, so nothing carries over from an
        // earlier Run.
        Engine.quit = false;
        Engine.ReleaseAll();
        foreach (string line in commands.Split('\n'))
            if (!Engine.quit)
                Host.Run(line);
        return output.ToString();
    }

    // a new station with the default options, out of debug mode
    public static string Station(int seed)
    {
        CreateOptions.music_vol = CreateOptions.sfx_vol = 1;
        CreateOptions.draw_range = 2;
        CreateOptions.difficulty = 0.3f;
        CreateStation.debug_mode = CreateStation.cheat_mode = false;
        return Run($"seed {seed}\nload station\nwait 0.1");
    }

    // the first built room (by x, then level, then z) that has what is asked for
    public static (int x, int y, int z) Find(Func<Room, bool> has)
    {
        // Scans in order of x, then level, then z, so the first match has the lowest x.
        for (int x = -CreateStation.x_size; x <= CreateStation.x_size; x++)
            for (int y = -CreateStation.y_size; y <= CreateStation.y_size; y++)
                for (int z = -CreateStation.z_size; z <= CreateStation.z_size; z++)
                {
                    Room room = CreateStation.map_get(x, y, z);
                    if (room.has_data && has(room))
                        return (x, y, z);
                }
        // Tests rely on this throw to prove that no room matches.
        throw new InvalidOperationException("no such room");
    }

    // walks in from the room's edge to its middle, as a player would
    public static string Enter((int x, int y, int z) room) =>
        Format("goto {0} {1} {2}\nwait 0.1\ngoto {0} {1} {3}\nwait 0.1\n", room.x * 10, room.y * 2.65f + 1.1f, room.z * 10 + 4.7f, room.z * 10);

    /// <summary>
    /// Invariant culture keeps a decimal point under any locale, so the strings match the printed
    /// output.
    /// </summary>
    public static string Format(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

    public static T Find<T>(string name) where T : Component
    {
        foreach (GameObject g in Engine.Active)
            if (g.name == name)
                return g.GetComponent<T>();
        // Null when no active object has that name.
        return null;
    }
}
