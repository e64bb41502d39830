/*
 * Checks the player's side of the seed-3 station through Play.Run command scripts: riding the
 * elevator, doors, the datastore, walking, turning and falling off the map, pausing, and the music
 * and sound volumes. Assertions read the printed lists, sounds and GUI text and the static fields
 * of the game's classes. Each Run continues from the scene and clock the previous one left, so the
 * commands in a test only make sense in order. Several tests set static fields such as player_air
 * or the options directly between runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 7 to 12: the elevator, doors, the datastore, walking and looking, pause, music and sound volumes
public class PlayerTests
{
    [Fact]
    public void TheElevatorCarriesThePlayerBetweenLevels()
    {
        Play.Station(3);
        // Use on the up button starts a 6 s ride one level up. BackQuote then turns on the debug
        // text that prints the location and the level's damage.
        string up = Play.Run("look up button\nshow\npress Use\nwait 6\nlist elevator\nlist player\npress BackQuote\nshow");
        Assert.Contains("GO UP TO FLOOR: 1", up);
        Assert.Contains("sound: moving_sound", up);
        // Heights follow the level. The elevator stops at 2.65 per level plus 0.05 (2.70 for level
        // 1, 5.35 for level 2), and the player stands at 2.65 + 1.1 = 3.75, the same height
        // Play.Enter walks to.
        Assert.Contains("elevator (0.00, 2.70, 0.00)", up);
        Assert.Contains("player (0.00, 3.75, 0.00)", up);
        Assert.Contains("Location: (0,1,0)", up);
        Assert.Contains("L1 - Known Damage", up);

        // The second press takes the car on to level 2, the top, where the prompt reads TOP FLOOR.
        string top = Play.Run("press Use\nwait 6\npress Use\nwait 1\nshow\nlist elevator");
        Assert.Contains("TOP FLOOR: 2", top);
        Assert.Contains("elevator (0.00, 5.35, 0.00)", top);

        // The down button carries the player back to level 1, at 3.75 again.
        string down = Play.Run("look down button\nshow\npress Use\nwait 6\nlist player");
        Assert.Contains("GO DOWN TO FLOOR: 1", down);
        Assert.Contains("player (0.00, 3.75, 0.00)", down);
        Assert.Contains("[STATION ALERT] / SOLITUDE 8140 HAS BEEN SEVERELY COMPROMISED.", Play.Run("look station terminal\nwait 0.1\nshow"));
    }

    [Fact]
    public void ADoorOpensOnUseAndClosesASecondAfterThePlayerLeaves()
    {
        // seed 3: the elevator room's east door, at z = 3.68
        Play.Station(3);
        // At z 3.68, by the east wall of the elevator room, the door is listed closed at height
        // 1.33. After Use it has risen to 2.32.
        string closed = Play.Run("goto 3.8 1.1 3.68\nwait 1\nlist door");
        Assert.Contains("door (4.95, 1.33, 3.68)", closed);
        string open = Play.Run("press Use\nwait 1\nlist door");
        Assert.Contains("sound: game_door", open);
        Assert.Contains("door (4.95, 2.32, 3.68)", open);
        // Back at the middle, the door is still open 0.9 s later and shut a further 1 s later,
        // which brackets the one-second delay.
        Assert.Contains("door (4.95, 2.32, 3.68)", Play.Run("goto 0 1.1 0\nwait 0.9\nlist door"));
        Assert.Contains("door (4.95, 1.33, 3.68)", Play.Run("wait 1\nlist door"));

        // a door that opens by itself
        foreach (DoorOpen door in Engine.Active.Select(g => g.GetComponent<DoorOpen>()).Where(d => d != null))
            door.auto_open = true;
        Assert.Contains("door (4.95, 2.32, 3.68)", Play.Run("goto 3.8 1.1 3.68\nwait 1\nlist door"));
    }

    [Fact]
    public void TheDatastoreRevealsEveryLevel()
    {
        Play.Station(3);
        // Play.Find throws when no room matches, so this line asserts that some built room is
        // still unvisited.
        Play.Find(room => !room.has_been_visited); // some rooms are not known yet
        // From the elevator's middle the datastore is out of reach: no prompt appears, and Use
        // does nothing.
        string far = Play.Run("look datastore\npress Use\nshow");
        Assert.DoesNotContain("ACCESS DATA", far);
        Assert.DoesNotContain("Showing levels", far);

        // Standing next to it at (3, 1.1, 2), the prompt shows and Use reveals the levels, after
        // which the datastore object is removed.
        string used = Play.Run("goto 3 1.1 2\nwait 0.1\nlook datastore\nshow\npress Use\nwait 0.1\nlist datastore");
        Assert.Contains("ACCESS DATA", used);
        Assert.Contains("sound: sfx_use", used);
        Assert.Contains("log: Showing levels!", used);
        Assert.DoesNotContain("datastore (", used);
        // Every built room now counts as visited, so the search finds nothing and throws.
        Assert.Throws<System.InvalidOperationException>(() => Play.Find(room => !room.has_been_visited));
    }

    [Fact]
    public void ThePlayerWalksWhereItFacesAndLooksUpAndDown()
    {
        Play.Station(3);
        // Mouse X at 4.5 for 0.2 s (ten frames) turns the player to face +x, and a second of
        // Vertical at speed 3 ends at x 3.00. In the next second the first frame still moves at 3
        // and the other 49 at 6: 0.06 + 49*0.02*6 = 5.94, ending at 8.94.
        string walked = Play.Run("hold Mouse X 4.5\nwait 0.2\nrelease Mouse X\nhold Vertical\nwait 1\nlist player\nhold Run\nhold Vertical\nwait 1\nlist player\nshow");
        Assert.Contains("player (3.00, 1.10, 0.00)", walked);
        Assert.Contains("sound: footstep", walked);
        Assert.Contains("player (8.94, 1.10, 0.00)", walked); // the first frame of Run still walks at 3
        // The crosshair sits 16 pixels up and left of (512, 384), the centre of the 1024 by 768
        // screen.
        Assert.Contains("texture crosshairImage (496.00, 368.00)", walked);

        // the gun, before and below the camera, stands over it when the camera looks straight up, under it looking down
        Assert.Contains("repair gun (9.24, 2.30, -0.30)", Play.Run("hold Mouse Y 100\nwait 0.2\nlist repair gun"));
        Assert.Contains("repair gun (8.64, 1.10, -0.30)", Play.Run("hold Mouse Y -100\nwait 0.2\nlist repair gun"));

        // Falling below the map logs a notice and puts the player back at the elevator's middle,
        // (0, 1.1, 0).
        string fallen = Play.Run("goto 0 -50 0\nwait 0.1\nlist player");
        Assert.Contains("log: ResetPosition.js has detected that you are off the map.", fallen);
        Assert.Contains("player (0.00, 1.10, 0.00)", fallen);
    }

    [Fact]
    public void PauseStopsThePlayerUntilResumed()
    {
        Play.Station(3);
        // While paused, 40 s of held Vertical and Repair change nothing. The player stays at (10,
        // 1.1, 0), and the room keeps its starting 46% HP, which 2 s of repair would raise to 66%
        // (see RepairingARoomSpendsMetal). The pause menu hangs 0.85 above the player.
        string paused = Play.Run("goto 10 1.1 0\nwait 0.1\npress EndGame\nhold Vertical\nhold Repair\nwait 40\nshow\nlist player\nlist pause menu\npress BackQuote\nshow");
        Assert.Contains("cursor visible", paused);
        Assert.Contains("player (10.00, 1.10, 0.00)", paused);
        Assert.Contains("pause menu (10.00, 1.95, 0.00)", paused);
        Assert.Contains("Room HP: 46.0%", paused);
        Assert.Contains("Player HP: 100.0%", paused); // nor does the room's air run out on a paused player
        Assert.DoesNotContain("sound: sfx_player_air", paused);
        // BackQuote turns the debug text off again, and a second EndGame resumes, hiding the
        // cursor and removing the pause menu.
        Assert.Contains("cursor hidden", Play.Run("press BackQuote\npress EndGame\nwait 0.1\nshow"));
        Assert.DoesNotContain("pause menu", Play.Run("list pause menu"));

        // The resume button works like EndGame and clears PauseGame.paused.
        string resumed = Play.Run("press EndGame\nlook resume\nclick\nwait 0.1\nshow");
        Assert.Contains("sound: OnClickSound", resumed);
        Assert.Contains("cursor hidden", resumed);
        Assert.False(PauseGame.paused);
        Assert.Contains("scene: main_menu", Play.Run("press EndGame\nlook main menu\nclick\nwait 0.1"));
        // The station is rebuilt first because the main menu button left it. Its output is joined
        // with the last run, so the quit line must end the whole text.
        Assert.EndsWith("quit\n", Play.Station(3) + Play.Run("press EndGame\nlook quit\nclick\nwait 1"));
    }

    [Fact]
    public void TheMusicRisesWithDangerAndVolumesFollowTheOptions()
    {
        Play.Station(3);
        string calm = Play.Run("wait 2\nlist music track");
        // At the undamaged elevator only track 0 is heard, while track 1 plays at volume 0.
        Assert.Contains("music track 0 (0.00, 1.10, 0.00) | sound music track 0 1.00 playing", calm);
        Assert.Contains("| sound music track 1 0.00 playing", calm);

        // In the damaged room next door, track 1 has risen to 0.54 within 2 s.
        Assert.Contains("| sound music track 1 0.54 playing", Play.Run("goto 10 1.1 0\nwait 2\nlist music track"));
        CreateStation.map_get(1, 0, 0).air = 0;
        CreateStation.player_air = 0.5f;
        // An airless room and half the player's air bring in track 2, then low health brings in
        // track 3. The patterns accept any volume from 0.10 to 0.99.
        Assert.Matches(@"\| sound music track 2 0\.[1-9]\d playing", Play.Run("wait 2\nlist music track"));
        CreateStation.player_health = 0.7f;
        Assert.Matches(@"\| sound music track 3 0\.[1-9]\d playing", Play.Run("wait 2\nlist music track"));

        // With air and health restored and both volumes halved, 5 s back at the elevator settle
        // track 0 at 0.50 and track 1 at 0. sfx_use is not playing but still carries the sfx
        // volume.
        CreateStation.player_air = CreateStation.player_health = 1;
        CreateOptions.music_vol = CreateOptions.sfx_vol = 0.5f;
        string quiet = Play.Run("goto 0 1.1 0\nwait 5\nlist music track\nlist sfx_use");
        Assert.Contains("| sound music track 0 0.50 playing", quiet);
        Assert.Contains("| sound music track 1 0.00 playing", quiet);
        Assert.Contains("| sound sfx_use 0.50 stopped", quiet);
    }
}
