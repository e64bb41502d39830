using System;
using UnityEngine;
using Xunit;

// job 5: the five generators, each mended with metal and enabled with the station's power; job 6: room air and lights
public class GeneratorTests
{
    // walks to the generator in that room, which the test mends, repairs it to 100% and enables it
    static string Enable(string name, (int x, int y, int z) at)
    {
        // The room is mended first, as Update ignores Repair and Use while room hp is below 1.
        CreateStation.map_get(at.x, at.y, at.z).hp = 1;
        // Four seconds of Repair at 0.1 per second mend up to 0.4, enough for a resupply locker
        // starting at 0.65 or more.
        return Play.Run(Play.Enter(at) + $"look {name}\nshow\nhold Repair\nwait 4\nrelease Repair\nshow\npress Use\nshow");
    }

    static string Enable(string name, Func<Room, GameObject> part)
    {
        Play.Station(3);
        return Enable(name, Play.Find(room => part(room)));
    }

    [Fact]
    public void AirGeneratorBringsAirToTheRoomsInRange()
    {
        Play.Station(3);
        var at = Play.Find(room => room.airgen);
        // Two cells along x lies outside the generator's reach, while (x+1, z+1) lies inside.
        Room far = CreateStation.map_get(at.x + 2, at.y, at.z);
        far.air_working = false;
        string output = Enable("airgen", at);
        Assert.Contains("AIR GENERATOR DAMAGED", output);
        // The label's line break shows as " / " in the printed output.
        Assert.Contains("ENABLE AIR GENERATOR (1 MW) / STATION POWER USAGE (MW): 0/8", output);
        Assert.Contains("sound: game_generator_air_active", output);
        Assert.Contains("AIR GENERATOR (1 MW): / STATION POWER USAGE (MW): 1/8", output);
        Assert.True(CreateStation.map_get(at.x + 1, at.y, at.z + 1).air_working);
        Assert.False(far.air_working);
    }

    [Fact]
    public void PowerGeneratorAddsFourMegawatts()
    {
        string output = Enable("powergen", room => room.powergen);
        Assert.Contains("ENABLE POWER GENERATOR (+4 MW)", output);
        Assert.Contains("sound: game_generator_power_active", output);
        // 8 MW plus this generator's 4 gives 12, and it draws nothing itself, so usage stays at 0.
        Assert.Contains("POWER GENERATOR (+4 MW): / STATION POWER USAGE (MW): 0/12", output);
    }

    [Fact]
    public void ShieldGeneratorMendsTheRoomsInRangeOnItsLevel()
    {
        Play.Station(3);
        var at = Play.Find(room => room.shieldgen);
        Room near = CreateStation.map_get(at.x + 1, at.y, at.z + 1), far = CreateStation.map_get(at.x + 2, at.y, at.z);
        // Both start equal, so only the near one reaching 1 shows the range.
        near.hp = far.hp = 0.5f;
        string output = Enable("shieldgen", at);
        Assert.Contains("sound: game_generator_shield_active", output);
        Assert.Contains("SHIELD GENERATOR (1 MW): / STATION POWER USAGE (MW): 1/8", output);
        Assert.Equal(1, near.hp);
        Assert.Equal(0.5f, far.hp);
    }

    [Fact]
    public void MedibayHealsThePlayerNearIt()
    {
        string output = Enable("healgen", room => room.healgen);
        Assert.Contains("MEDIBAY DAMAGED", output);
        Assert.Contains("MEDIBAY (1 MW): / STATION POWER USAGE (MW): 1/8", output);
        CreateStation.player_health = 0.5f;
        string healing = Play.Run("wait 1");
        Assert.Equal(0.6f, CreateStation.player_health, 0.01f);
        Assert.Contains("sound: game_generator_heal_working", healing);
        // it heals the player in its room, whether or not he looks at it
        CreateStation.player_health = 0.5f;
        Play.Run("look\nwait 1");
        Assert.Equal(0.6f, CreateStation.player_health, 0.01f);
    }

    [Fact]
    public void ResupplyLockerRefillsMetal()
    {
        string output = Enable("repairgen", room => room.repairgen);
        Assert.Contains("RESUPPLY LOCKER DAMAGED", output);
        Assert.Contains("RESUPPLY LOCKER (1 MW): / STATION POWER USAGE (MW): 1/8", output);
        CreateStation.player_metal = 0.2f;
        string refilling = Play.Run("wait 1");
        // 0.2 + 0.33 × 1 s = 0.53.
        Assert.Equal(0.53f, CreateStation.player_metal, 0.01f);
        Assert.Contains("sound: game_generator_repair_working", refilling);
        CreateStation.player_metal = 0.2f;
        // Looking away does not stop the refill, since Update needs only player_nearby, not
        // looking_at.
        Play.Run("look\nwait 1");
        Assert.Equal(0.53f, CreateStation.player_metal, 0.01f);
    }

    [Fact]
    public void AGeneratorWaitsForItsRoomAndThePower()
    {
        Play.Station(3);
        var at = Play.Find(room => room.airgen);
        // At half hp the room blocks Repair, and its damage is what the prompt shows.
        CreateStation.map_get(at.x, at.y, at.z).hp = 0.5f;
        string damaged = Play.Run(Play.Enter(at) + "look airgen\nhold Repair\nwait 0.1\nshow");
        Assert.Contains("ROOM STRUCTURE DAMAGED", damaged);

        CreateStation.map_get(at.x, at.y, at.z).hp = 1;
        // With power full, 8 + 1 > 8, so Use is refused.
        CreateStation.player_power = CreateStation.player_power_max;
        string unpowered = Play.Run("look airgen\nhold Repair\nwait 4\nrelease Repair\npress Use\nshow");
        Assert.DoesNotContain("sound: game_generator_air_active", unpowered);
        Assert.Contains("ENABLE AIR GENERATOR (1 MW) / STATION POWER USAGE (MW): 8/8", unpowered);
    }

    [Fact]
    public void AMendedRoomWithWorkingAirFillsAndItsLightFollows()
    {
        Play.Station(3);
        // A room between 0.3 and 0.6 hp is visibly changed by one second of repair and fully
        // mended within eight.
        var at = Play.Find(room => room.hp < 0.6f && room.hp > 0.3f && !room.air_working);
        Room room = CreateStation.map_get(at.x, at.y, at.z);
        room.air = 0;
        // The ceiling sits at x·10, (y+1)·2.65 − 0.05, z·10. For room (1,0,2) that is (10.00,
        // 2.60, 20.00).
        string ceiling = Play.Format("ceiling(Clone) ({0:F2}, {1:F2}, {2:F2})", at.x * 10, (at.y + 1) * 2.65f - 0.05f, at.z * 10);
        string damaged = Play.Run(Play.Enter(at) + "list ceiling");
        // While damaged, red equals room.hp and green and blue are 0.
        Assert.Contains(ceiling + Play.Format(" | material ceiling ({0:F2}, 0.00, 0.00, 1.00) | light ({0:F2}, 0.00, 0.00, 1.00) 1.00", room.hp), damaged);
        Assert.Contains(" | light off", damaged);

        // the red follows the room's hp as it is mended
        string mending = Play.Run("hold Repair\nwait 1\nlist ceiling");
        Assert.Contains(ceiling + Play.Format(" | material ceiling ({0:F2}, 0.00, 0.00, 1.00)", room.hp), mending);
        string empty = Play.Run("hold Repair\nwait 7\nlist ceiling");
        Assert.Equal(1, room.hp);
        // Mended but with air 0, the room takes the empty colour, since air is below 0.1.
        Assert.Contains(ceiling + " | material ceiling (0.00, 1.00, 1.00, 1.00) | light (0.00, 1.00, 1.00, 1.00)", empty);

        room.air_working = true;
        string filling = Play.Run("wait 2\nlist ceiling");
        Assert.Contains("sound: game_room_air_working", filling);
        // Partly filled air, between 0.1 and 0.95, gives the low colour.
        Assert.Contains(ceiling + " | material ceiling (1.00, 1.00, 0.00, 1.00)", filling);
        string full = Play.Run("wait 5\npress BackQuote\nlist ceiling\nshow");
        Assert.Contains(ceiling + " | material ceiling (1.00, 1.00, 1.00, 1.00)", full);
        Assert.Contains("Room Air: 100.0%", full);
        // BackQuote turned debug mode on to print Room Air; it is turned off for the tests after.
        CreateStation.debug_mode = false;
    }
}
