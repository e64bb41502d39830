/*
 * Drives the game the way a player would, through command scripts that Play.Run feeds line by
 * line. It checks what those commands print (drawn labels and textures, sounds, scene loads, logs,
 * links, quit) along with static game state. Each Run carries on from the scene and clock the
 * previous one left, so the steps inside a test only work in their order. Game and option state is
 * static and shared between tests, so several tests start from Play.Station, and one that changes
 * the options restores them before it ends.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// jobs 13 to 17: winning and losing, the main menu and its options, the intro and the prototype rooms
public class MenuTests
{
    [Fact]
    public void MendingEveryRoomWinsAndLosingAllHealthEndsTheGame()
    {
        // Play.Station puts the options back to their defaults and loads the station from seed 3,
        // so the layout matches the positions used below.
        Play.Station(3);
        CreateStation station = Play.Find<CreateStation>("station");
        // A freshly built station still has damaged rooms, so it does not count as won yet.
        Assert.False(station.check_for_win());
        // The ranges -5..5, -2..2 and -5..5 are the whole map of this default station, as
        // map_index_calc shows in StationTests. Cells without a built room are set too, since
        // map_get returns an object for every cell inside those bounds.
        for (int x = -5; x <= 5; x++)
            for (int y = -2; y <= 2; y++)
                for (int z = -5; z <= 5; z++)
                    CreateStation.map_get(x, y, z).hp = 1;
        // The wait gives the game time to notice the win. Show then prints what the GUI drew: the
        // white full-screen fade, the win label and the countdown.
        string won = Play.Run("wait 5\nshow");
        Assert.True(station.check_for_win());
        Assert.Contains("texture black_fade (0.00, 0.00) (1.00, 1.00, 1.00, 1.00)", won);
        Assert.Contains("label (0.00, 0.00) YOU WIN / SOLITUDE 8140 IS SAVED", won);
        Assert.Contains("Returning to main menu in 5s", won);
        // The countdown says 5 s and a frame lasts 0.02 s, so the extra 0.1 s makes sure the main
        // menu load falls inside this wait.
        Assert.Contains("scene: main_menu", Play.Run("wait 5.1"));

        // without air, health runs out in twenty seconds
        Play.Station(3);
        // Room (1,0,0) has its middle at (10, 1.1, 0), as Play.Enter computes it: x*10 = 10 and
        // y*2.65 + 1.1 = 1.1. With its air and the player's air at zero, health falls while the
        // player stands there.
        CreateStation.map_get(1, 0, 0).air = 0;
        CreateStation.player_air = 0;
        string lost = Play.Run("goto 10 1.1 0\nwait 22\nshow");
        Assert.Contains("label (0.00, 0.00) GAME OVER / SOLITUDE 8140 IS LOST", lost);
        // After 22 s the game-over screen shows but no scene has loaded yet. The further 9 s reach
        // the return to the menu.
        Assert.DoesNotContain("scene:", lost);
        Assert.Contains("scene: main_menu", Play.Run("wait 9"));
    }

    [Fact]
    public void TheMainMenuPlaysLinksQuitsAndTurnsToItsOptions()
    {
        // Hovering over the play button plays the enter sound, swaps its material and shows the
        // cursor. The wait lets the menu start before the look.
        string hover = Play.Run("load main_menu\nwait 0.1\nlook play\nlist play\nshow");
        Assert.Contains("sound: OnEnterSound", hover);
        Assert.Contains("play (0.00, 1.60, -0.10) | material SwapMaterial", hover);
        Assert.Contains("cursor visible", hover);
        // The click first draws LOADING and only loads the station on a later frame, hence the
        // separate 0.1 s wait.
        string click = Play.Run("click\nshow");
        Assert.Contains("sound: OnClickSound", click);
        Assert.Contains("label (0.00, 0.00) LOADING ...", click);
        Assert.Contains("scene: station", Play.Run("wait 0.1"));

        Assert.Contains("url: http://studio.example", Play.Run("load main_menu\nlook website\nclick"));
        // Going to the options takes a long transition. After 18.1 s the difficulty buttons are
        // listed, the play button is gone and the menu ship has turned past 18 degrees about y.
        string options = Play.Run("look options\nclick\nwait 18.1\nlist");
        Assert.Contains("difficulty 1 (-0.30, 0.40, -0.10)", options);
        Assert.DoesNotContain("play (", options);
        Assert.True(Play.Find<Rotate>("menu ship").transform.eulerAngles.y > 18);
        // Back reverses the transition over another 18.1 s.
        string back = Play.Run("look back\nclick\nwait 18.1\nlist");
        Assert.Contains("play (0.00, 1.60, -0.10)", back);
        Assert.DoesNotContain("difficulty 1 (", back);
        // 300 frames of 0.02 s cover 6 s of the menu light, listed every frame. Both its full
        // intensity of 1.00 and the dimmed 0.50 must appear in that span.
        string flicker = Play.Run(string.Concat(Enumerable.Repeat("wait 0.02\nlist menu light\n", 300)));
        Assert.Contains("menu light (0.00, 3.00, -2.00) | light (1.00, 1.00, 1.00, 1.00) 1.00", flicker);
        Assert.Contains("menu light (0.00, 3.00, -2.00) | light (1.00, 1.00, 1.00, 1.00) 0.50", flicker);
        // Application.Quit prints quit and sets Engine.quit, after which Play.Run skips any
        // remaining lines, so the output ends there.
        Assert.EndsWith("quit\n", Play.Run("look quit\nclick"));
    }

    [Fact]
    public void OptionsSetTheVolumesAndSizeTheNextStation()
    {
        // Each button's number sets a value: music volume 5 gives 0.5, sfx volume 3 gives 0.3,
        // draw distance 4 gives 4 and difficulty 1 gives 0.1, as the array assertion below checks.
        string options = Play.Run("load main_menu\nlook options\nclick\nlook difficulty 1\nclick\nlook music volume 5\nclick\n" +
            "look sfx volume 3\nclick\nlook draw distance 4\nclick\nwait 0.1\nlist difficulty\nlist menu music");
        // The chosen difficulty button turns cyan and the others grey.
        Assert.Matches(@"difficulty 1 \(.*\) \| material difficulty 1 \(0.00, 1.00, 1.00, 1.00\)", options);
        Assert.Matches(@"difficulty 2 \(.*\) \| material difficulty 2 \(0.50, 0.50, 0.50, 1.00\)", options);
        Assert.Contains("menu music (0.00, 0.00, 0.00) | sound menu music 0.50 playing", options);
        Assert.Equal(new[] { 0.5f, 0.3f, 4, 0.1f }, new[] { CreateOptions.music_vol, CreateOptions.sfx_vol, CreateOptions.draw_range, CreateOptions.difficulty });

        CreateStation.debug_mode = false;
        // Play.Run is used instead of Play.Station, which would put the options back to their
        // defaults. Debug mode is turned off by hand, as Station would do.
        string station = Play.Run("seed 3\nload station\nwait 0.1\npress BackQuote\nshow");
        Assert.Contains("log: Showing levels!", station);
        // Difficulty 0.1 makes a 3,1,3 station, smaller than the 5,2,5 one of the default 0.3, so
        // the loop below stays within -3..3 on level 0.
        Assert.Contains("Size: 3,1,3", station);
        int built = 0;
        for (int x = -3; x <= 3; x++)
            for (int z = -3; z <= 3; z++)
                built += CreateStation.map_get(x, 0, z).has_data ? 1 : 0;
        // The map drawn for level 0 must show one background tile per built room on that level.
        Assert.Equal(built, Regex.Matches(station, "texture minimap_background").Count);
        // Restores the default options and station, since these statics outlive the test.
        Play.Station(3);
    }

    [Fact]
    public void TheIntroFadesTheStudioLightInAndOutThenOpensTheMenu()
    {
        // The studio light rises to 0.77 at 1 s and 2.00 at 6 s, is back down to 1.44 at 10 s, and
        // the menu loads before 12.1 s.
        Assert.Contains("studio light (0.00, 2.00, -1.00) | light (1.00, 1.00, 1.00, 1.00) 0.77", Play.Run("load intro\nwait 1\nlist studio light"));
        Assert.Contains("| light (1.00, 1.00, 1.00, 1.00) 2.00", Play.Run("wait 5\nlist studio light"));
        Assert.Contains("| light (1.00, 1.00, 1.00, 1.00) 1.44", Play.Run("wait 4\nlist studio light"));
        Assert.Contains("scene: main_menu", Play.Run("wait 2.1"));
        // a key speeds it up three times
        Assert.Contains("scene: main_menu", Play.Run("load intro\nwait 0.5\npress Use\nwait 3.9"));
        // The studio logo links to the same site as the menu's website button.
        Assert.Contains("url: http://studio.example", Play.Run("load intro\nlook studio logo\nclick"));

        Play.Station(3);
        // Play.Find gives the component of the first active object with exactly that name, here a
        // clone of the floor prefab.
        Material floor = Play.Find<Renderer>("floor(Clone)").material;
        // The floor's texture is tiled 100 times along x and once along y.
        Assert.Equal((100f, 1f), (floor.mainTextureScale.x, floor.mainTextureScale.y));
    }

    [Fact]
    public void TheRoomsSceneLaysTilesAndFurnishesARoom()
    {
        // Seed 1 fixes what the rooms scene picks, and list prints one line per active object.
        string rooms = Play.Run("seed 1\nload rooms\nwait 0.1\nlist");
        // The multiline anchor counts only lines that start with a tile clone: 7 by 7 tiles on 3
        // layers make 147.
        Assert.Equal(7 * 7 * 3, Regex.Matches(rooms, @"^tile\(Clone\)", RegexOptions.Multiline).Count);
        // Tiles are 10 apart, so seven of them run from -30 to 30.
        Assert.Contains("tile(Clone) (-30.00, -5.00, 30.00)", rooms);
        Assert.Contains("floor(Clone) (0.00, 0.25, 0.00)", rooms);
        // Which kind of wall stands at the origin depends on the seed, so any of the three passes.
        Assert.Matches(@"(wall|window|door)\(Clone\) \(0.00, 0.00, 0.00\)", rooms);
    }
}
