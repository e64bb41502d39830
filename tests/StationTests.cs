/*
 * Builds the seed-3 station through Play.Station and checks its structure and systems: layout and
 * walls, which rooms are drawn as the player moves, stamina and air, repairs paid in metal, the
 * HUD and debug text, and the bounds of the map index. Structural checks walk
 * CreateStation.map_get over every cell within the size limits and compare each built room with
 * its neighbours. The other checks run command scripts through Play.Run and read the printed lists
 * and GUI text. Runs inside a test continue from one another, and static fields such as
 * player_metal are set directly to reach a state quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 1 to 4: the station's generation, breathing, repair by hand and the HUD
public class StationTests
{
    [Fact]
    public void GenerationBranchesOutFromTheElevatorAndShowsRoomsByDistance()
    {
        // Elevator floors stand at 2.65 per level plus 0.05, so -2.60 for level -1 and 2.70 for
        // level 1. The room west of the elevator has its floor at (-10, 0.05, 0).
        string start = Play.Station(3) + Play.Run("list elevator floor\nlist floor");
        Assert.Contains("elevator floor(Clone) (0.00, -2.60, 0.00)", start);
        Assert.Contains("elevator floor(Clone) (0.00, 2.70, 0.00)", start);
        Assert.Contains("floor(Clone) (-10.00, 0.05, 0.00)", start);

        // The elevator column, with x and z at 0, is built on every level.
        for (int y = -CreateStation.y_size; y <= CreateStation.y_size; y++)
            Assert.True(CreateStation.map_get(0, y, 0).has_data);
        // dirs gives the x and z step toward north, east, south and west, in the same order as the
        // wall arrays and door_location.
        int[][] dirs = { new[] { 0, 1 }, new[] { 1, 0 }, new[] { 0, -1 }, new[] { -1, 0 } };
        int built = 0;
        for (int x = -CreateStation.x_size; x <= CreateStation.x_size; x++)
            for (int y = -CreateStation.y_size; y <= CreateStation.y_size; y++)
                for (int z = -CreateStation.z_size; z <= CreateStation.z_size; z++)
                {
                    Room room = CreateStation.map_get(x, y, z);
                    if (!room.has_data)
                        continue;
                    built++;
                    Assert.True(room.floor && room.ceiling && room.fake && room.columns.All(c => c));
                    GameObject[][] walls = { room.north_walls, room.east_walls, room.south_walls, room.west_walls };
                    for (int dir = 0; dir < 4; dir++)
                    {
                        // next is null beyond the map's edge, which counts like an unbuilt
                        // neighbour.
                        Room next = CreateStation.map_get(x + dirs[dir][0], y, z + dirs[dir][1]);
                        for (int i = 0; i < 4; i++)
                        {
                            // Each side has four wall pieces. All are windows when they face
                            // nothing; otherwise the piece at the index door_location gives is a
                            // door wall and the rest are plain walls.
                            string wall = next == null || !next.has_data ? "window(Clone)"
                                : room.door_location[dir] == i ? "door wall(Clone)" : "wall(Clone)";
                            Assert.Equal(wall, walls[dir][i].name);
                        }
                    }
                    GameObject[] contents = { room.ship, room.abstractstatue, room.crap, room.healgen, room.powergen, room.shieldgen, room.airgen, room.repairgen };
                    // Elevator rooms hold nothing and start whole with working air. Every other
                    // room holds exactly one of the eight kinds of contents.
                    if (x == 0 && z == 0)
                        Assert.True(room.hp == 1 && room.air == 1 && room.air_working && contents.All(c => !c));
                    else
                        Assert.Single(contents, c => c);
                }
        // The loop above would also pass on a nearly empty map, so this requires the generation to
        // have spread.
        Assert.True(built > 20);

        // walking off, the rooms left behind are shown as fakes
        string away = Play.Run("goto 20 1.1 0\nwait 0.1\nlist floor\nlist fake");
        Assert.DoesNotContain("floor(Clone) (-10.00, 0.05, 0.00)", away);
        Assert.Contains("fake(Clone) (-10.00, 1.33, 0.00)", away);
        Assert.Contains("floor(Clone) (30.00, 2.70, 0.00)", away);
    }

    [Fact]
    public void RunningDrainsStaminaAndARoomWithoutAirHurts()
    {
        Play.Station(3);
        // After 0.1 s of running the speed is 6. Two more seconds empty the stamina and drop it to
        // 1.5, and 2 s of rest restore the walking speed of 3 with stamina at 50.5%.
        Play.Run("hold Run\nwait 0.1");
        Assert.Equal(6, Movement.moveSpeed);
        Play.Run("hold Run\nwait 2");
        Assert.Equal(1.5f, Movement.moveSpeed);
        string rested = Play.Run("wait 2\npress BackQuote\nshow");
        Assert.Equal(3, Movement.moveSpeed);
        Assert.Contains("Player Stamina: 50.5%", rested);

        // in a damaged room the player breathes its air away, then the alarm sounds and health falls
        string airless = Play.Run("goto 10 1.1 0\nwait 30\nshow");
        Assert.Contains("Room Air: 0.0%", airless);
        Assert.Contains("Player Air: 0.0%", airless);
        Assert.Contains("sound: sfx_player_air", airless);
        Assert.Matches(@"Player HP: 7\d\.\d%", airless);
        Assert.Contains("texture death_overlay (0.00, 0.00) (1.00, 0.00, 0.00, 0.23)", airless);
    }

    [Fact]
    public void RepairingARoomSpendsMetal()
    {
        Play.Station(3);
        // Two seconds of repair in room (1,0,0) raise its HP from 46% to 66% and spend 20 metal,
        // from 100 down to 80.
        string repaired = Play.Run("press BackQuote\ngoto 10 1.1 0\nwait 0.1\nhold Repair\nwait 2\nlist repair gun\nlist metal counter\nshow");
        Assert.Contains("sound: sfx_repair", repaired);
        Assert.Contains("Room HP: 66.0%", repaired);
        Assert.Contains("Player Metal: 80.0", repaired);
        Assert.Contains("material active_material", repaired);
        Assert.Contains("| text \"79\"", repaired);

        // with only a little metal left, the room takes just that much
        CreateStation.player_metal = 0.05f;
        string spent = Play.Run("hold Repair\nwait 2\nlist repair gun\nshow");
        Assert.Contains("Room HP: 71.0%", spent);
        Assert.Contains("material inactive_material", spent);
        string resting = Play.Run("wait 0.1\nlist repair gun");
        Assert.Contains("material no_metal_material", resting);
    }

    [Fact]
    public void TheHudShowsBarsMapAndDebugText()
    {
        // The bar labels stand 40 pixels apart from y 624, and the player's mark sits at (170,
        // 170) on the minimap.
        string hud = Play.Station(3) + Play.Run("show");
        Assert.Contains("label (32.00, 624.00) HEALTH", hud);
        Assert.Contains("label (32.00, 664.00) STAMINA", hud);
        Assert.Contains("label (32.00, 704.00) OXYGEN", hud);
        Assert.Contains("texture hud_blip (316.00, 608.00) (1.00, 0.00, 0.00, 0.82)", hud);
        Assert.Contains("texture minimap_player (170.00, 170.00)", hud);
        Assert.Contains("L0 - Known Damage: 0%", hud);
        // ShowMap hides the map and its damage text, and a second press on a later frame brings
        // them back.
        Assert.DoesNotContain("Known Damage", Play.Run("press ShowMap\nshow"));
        Assert.Contains("Known Damage", Play.Run("wait 0.1\npress ShowMap\nshow"));

        string debug = Play.Run("press BackQuote\npress L\npress DrawRange\npress DrawRangeFake -1\nshow");
        Assert.Contains("Draw Range:11 / Fake Draw Range:1 / Player HP: 100.0%", debug);
        Assert.Contains("Cheats Enabled: True", debug);
        Assert.Contains("fps", debug);
        Assert.Contains("Current Track: ", debug);
        // R reloads the station.
        Assert.Contains("scene: station", Play.Run("press R"));
    }

    [Fact]
    public void TheMapIndexStaysInsideTheStation()
    {
        Play.Station(3);
        // Indexes run from 0 at (-5,-2,-5) to 11*5*11 - 1 = 604 at (5,2,5), over 11 by 5 by 11
        // cells. Any coordinate outside gives -1, and map_get then gives null.
        Assert.Equal(0, CreateStation.map_index_calc(-5, -2, -5));
        Assert.Equal(11 * 5 * 11 - 1, CreateStation.map_index_calc(5, 2, 5));
        Assert.Equal(-1, CreateStation.map_index_calc(6, 0, 0));
        Assert.Equal(-1, CreateStation.map_index_calc(0, -3, 0));
        Assert.Equal(-1, CreateStation.map_index_calc(0, 0, 6));
        Assert.Null(CreateStation.map_get(-6, 0, 0));
        // map_set is called outside Play.Run, so the test points Engine.Out at its own writer to
        // catch the log.
        System.IO.StringWriter log = new System.IO.StringWriter();
        Engine.Out = log;
        // Level 3 is past the y limit of 2, so map_set logs instead of storing.
        Play.Find<CreateStation>("station").map_set(0, 3, 0, new Room());
        Assert.Contains("log: Map is not larget enough for request: 0,3,0", log.ToString());
    }
}
