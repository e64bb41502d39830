// The host's part: the game's scenes, built in code (Unity's scene files are not here), with blank placeholder art.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder makes one scene's objects in code and is run by Engine whenever that scene loads,
/// after the previous scene's objects are gone; templates made with Engine.Template are taken out
/// of the running scene and handed to scripts through their fields.
/// </summary>
public static class Scenes
{
    static readonly Color black = new Color(0, 0, 0), red = new Color(1, 0, 0), teal = new Color(0, 1, 1), yellow = new Color(1, 1, 0);

    // in build order: intro 0, main_menu 1, station 2, rooms 3
    public static void Register()
    {
        // Without this guard a second call would append all four scenes to Engine's list again.
        if (registered)
            return;
        registered = true;
        Engine.Register("intro", Intro);
        Engine.Register("main_menu", MainMenu);
        Engine.Register("station", Station);
        Engine.Register("rooms", Rooms);
    }

    static bool registered;

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        // The position is set after parenting, so x, y and z are relative to the parent; a null
        // parent leaves the object at the root.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // an object with a renderer whose material is named after it
    static GameObject Plain(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = Make(name, parent, x, y, z);
        // A new Material per call, so no two objects share one even when their names match.
        g.AddComponent<Renderer>().sharedMaterial = new Material(name);
        return g;
    }

    static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false, float center_y = 0)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        // Only the height of the centre can be moved: a center_y of half the height puts the box's
        // base at the object's origin, as the generators do.
        box.center = new Vector3(0, center_y, 0);
        box.isTrigger = trigger;
        return box;
    }

    // a blank sound on a child object of its own, named after it; its volume follows the sound option unless it is music
    static AudioSource Sound(GameObject parent, string name, bool music = false)
    {
        GameObject g = Make(name, parent);
        AudioSource sound = g.AddComponent<AudioSource>();
        // 44100 samples at 44100 per second make a one-second clip.
        sound.clip = AudioClip.Create(name, 44100, 1, 44100, false);
        if (!music)
            g.AddComponent<WatchSfxVolume>();
        else
        {
            // Music loops and starts playing at once, so a scene's music runs from the moment it
            // is built.
            sound.loop = true;
            sound.Play();
        }
        return sound;
    }

    // a script with blank art in every texture, style, material and sound field that the scene leaves empty
    static T Add<T>(GameObject g) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        // Every public field of these four types gets fresh blank art whatever its value, so
        // callers set their own values after Add, as the station does when it makes sfx_repair and
        // moving_sound loop; an AudioSource field becomes a child object named after the field.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (typeof(Texture).IsAssignableFrom(f.FieldType))
                f.SetValue(c, new Texture2D(32, 32) { name = f.Name });
            else if (f.FieldType == typeof(GUIStyle))
                f.SetValue(c, new GUIStyle());
            else if (f.FieldType == typeof(Material))
                f.SetValue(c, new Material(f.Name));
            else if (f.FieldType == typeof(AudioSource))
                f.SetValue(c, Sound(g, f.Name));
        return c;
    }

    static GameObject Camera(GameObject parent, float x, float y, float z)
    {
        GameObject camera = Make("camera", parent, x, y, z);
        // Camera.main finds the camera by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<UnityEngine.Camera>();
        return camera;
    }

    static GameObject Button(string name, GameObject parent, float x, float y, float z)
    {
        // Every button gets NewMatOnHover and MenuSounds with blank art; the click action is added
        // by the caller.
        GameObject button = Plain(name, parent, x, y, z);
        Box(button, 0.5f, 0.2f, 0.05f);
        Add<NewMatOnHover>(button);
        Add<MenuSounds>(button);
        return button;
    }

    static void Intro()
    {
        // Fade's next_scene is set to main_menu, scene 1.
        Make("fade").AddComponent<Fade>().next_scene = "main_menu";
        GameObject light = Make("studio light", null, 0, 2, -1);
        light.AddComponent<Light>().intensity = 2;
        light.AddComponent<FadeSource>();
        GameObject logo = Plain("studio logo", null, 0, 1, 0);
        Box(logo, 2, 1, 0.1f);
        logo.AddComponent<lorrevex>();
        Camera(null, 0, 1, -3).AddComponent<ResetMouse>();
    }

    static void MainMenu()
    {
        Camera(null, 0, 1, -5).AddComponent<ResetMouse>();
        // The menu music gets WatchMusicVolume in place of the effects watcher, which Sound leaves
        // off for music.
        Sound(null, "menu music", true).gameObject.AddComponent<WatchMusicVolume>();
        GameObject light = Make("menu light", null, 0, 3, -2);
        light.AddComponent<Light>();
        light.AddComponent<LightFlicker>();
        Plain("menu ship", null, 3, 1, 2).AddComponent<Rotate>();
        GameObject board = Plain("menu board", null, 0, 1, 0);

        // play, website, quit and options face front at z -0.1, while back and the option rows sit
        // at z 0.1 on the other side of the board.
        GameObject play = Button("play", board, 0, 0.6f, -0.1f);
        BasicActionOnClick play_action = Add<BasicActionOnClick>(play);
        play_action.target_level = "station";
        play_action.loading_show = true;
        GameObject website = Button("website", board, 0, 0.2f, -0.1f);
        Add<BasicActionOnClick>(website).target_url = "http://studio.example";
        GameObject quit = Button("quit", board, 0, -0.6f, -0.1f);
        Add<BasicActionOnClick>(quit).quit = true;
        GameObject options = Button("options", board, 0, -0.2f, -0.1f);
        GameObject back = Button("back", board, 0, -0.8f, 0.1f);
        // options and back are in neither set, so turning the board never hides them.
        GameObject[] main_buttons = { play, website, quit };

        // the option rows on the back of the board: ten cells each, for the values 0 to 9
        (string name, OptionType target)[] rows = { ("music volume", OptionType.music_vol), ("sfx volume", OptionType.sfx_vol),
            ("draw distance", OptionType.draw_distance), ("difficulty", OptionType.difficulty) };
        // Row i sits at y 0.6 - 0.4i, so the four rows land at 0.6, 0.2, -0.2 and -0.6; the cell
        // for value v is at x 0.3(v+1), from 0.3 to 3.0, and is named v+1, so 'sfx volume 1'
        // stores 0.
        GameObject[] option_rows = rows.Select((row, i) =>
        {
            GameObject parent = Make(row.name, board, 0, 0.6f - 0.4f * i, 0.1f);
            for (int value = 0; value < 10; value++)
            {
                GameObject cell = Plain(row.name + " " + (value + 1), parent, 0.3f * (value + 1), 0, 0);
                Box(cell, 0.25f, 0.25f, 0.05f);
                OptionGenerator option = cell.AddComponent<OptionGenerator>();
                // All ten cells of a row share it as options_parent.
                option.options_parent = parent;
                option.default_color = new Color(0.5f, 0.5f, 0.5f);
                option.selected_color = teal;
                option.operation_target = row.target;
                option.operation_value = value;
            }
            // Rows start hidden until the options button's set_active list shows them.
            parent.SetActive(false);
            return parent;
        }).ToArray();

        RotateOnClick turn = Add<RotateOnClick>(options);
        turn.target_object = board;
        turn.set_active = option_rows;
        turn.set_inactive = main_buttons;
        RotateOnClick turn_back = Add<RotateOnClick>(back);
        turn_back.target_object = board;
        // The back button turns the board the opposite way and swaps the two sets back.
        turn_back.rotation_toggle_direction = true;
        turn_back.set_active = main_buttons;
        turn_back.set_inactive = option_rows;
    }

    static void Station()
    {
        GameObject pause_menu = Make("pause menu");
        // The pause menu's buttons sit at z 1; the pause menu object is handed to PauseGame on the
        // camera.
        Button("resume", pause_menu, 0, 0.3f, 1).AddComponent<UnpauseOnClick>();
        Add<BasicActionOnClick>(Button("main menu", pause_menu, 0, 0, 1)).target_level = "main_menu";
        Add<BasicActionOnClick>(Button("quit", pause_menu, 0, -0.3f, 1)).quit = true;

        // At y 1.1 with a 2-high box the player's base is at 0.1, which is the top of the elevator
        // (0.05 plus half of 0.1), so it starts standing on it.
        GameObject player = Make("player", null, 0, 1.1f, 0);
        player.tag = "Player";
        Box(player, 0.8f, 2, 0.8f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Movement>().sfx_player_footsteps = new[] { Sound(player, "footstep 1"), Sound(player, "footstep 2") };
        player.AddComponent<MouseLookAxisY>();
        MusicLayer music = Add<MusicLayer>(player);
        // Four looping tracks, music track 0 to 3, all start playing as they are made.
        music.tracks = Enumerable.Range(0, 4).Select(i => Sound(player, "music track " + i, true)).ToArray();
        player.AddComponent<ResetPosition>().reset_below_y = -30;
        // The camera is a child of the player, 0.6 above its centre, so it moves with it.
        GameObject camera = Camera(player, 0, 0.6f, 0);
        camera.AddComponent<MouseLookAxisX>();
        camera.AddComponent<PauseGame>().target_pause_menu = pause_menu;
        Add<Crosshair>(camera);
        GameObject gun = Plain("repair gun", camera, 0.3f, -0.3f, 0.6f);
        RepairGun repair_gun = Add<RepairGun>(gun);
        repair_gun.text_output = Make("metal counter", gun, 0, 0.1f, 0).AddComponent<TextMesh>();
        repair_gun.to_change = new[] { gun };
        // sfx_repair was made by Add as an effect sound; only its looping is set here.
        repair_gun.sfx_repair.loop = true;

        // the elevator: a solid platform the size of a room, with its buttons and terminal
        GameObject elevator = Plain("elevator", null, 0, 0.05f, 0);
        Box(elevator, 10, 0.1f, 10);
        Add<ElevatorMovementHandler>(elevator).moving_sound.loop = true;
        // Box returns the collider, so .gameObject passes the button itself to Add.
        Add<ElevatorUpHandler>(Box(Plain("up button", elevator, 0.5f, 1.5f, 2), 0.2f, 0.2f, 0.1f).gameObject);
        Add<ElevatorDownHandler>(Box(Plain("down button", elevator, -0.5f, 1.5f, 2), 0.2f, 0.2f, 0.1f).gameObject);
        Add<ElevatorHandler>(Box(Plain("station terminal", elevator, 0, 1.5f, -2), 1, 1, 0.1f).gameObject);

        GameObject datastore = Plain("datastore", null, 3, 0.6f, 3);
        Box(datastore, 1, 1, 1);
        Add<Datastore>(datastore).Data = DataStoreType.ShowLevels;

        GameObject station = Make("station");
        CreateStation create = Add<CreateStation>(station);
        create.sfx_player_air.loop = true;
        create.t_ceiling = Ceiling("ceiling");
        create.t_elevator_ceiling = Ceiling("elevator ceiling");
        GameObject floor = Plain("floor");
        Box(floor, 1, 1, 1);
        floor.AddComponent<RoomHandler>();
        floor.AddComponent<ObjectScaleToMaterialTile>();
        // Template takes the floor and its children out of the running scene, so RoomHandler and
        // ObjectScaleToMaterialTile run only on clones.
        create.t_floor = Engine.Template(floor);
        GameObject elevator_floor = Plain("elevator floor");
        elevator_floor.AddComponent<RoomHandler>();
        create.t_elevator_floor = Engine.Template(elevator_floor);
        // The elevator is passed as the live object, not a template, so it stays in the scene with
        // its scripts running.
        create.t_elevator = elevator;
        create.t_fake = Engine.Template(Plain("fake"));
        create.t_walls = new[] { Engine.Template(Plain("wall")) };
        GameObject door_wall = Plain("door wall");
        GameObject door = Plain("door", door_wall);
        door.AddComponent<DoorOpen>();
        // The door's trigger is 30 units along its local x and 1 on the other axes.
        Box(door, 30, 1, 1, true);
        create.t_walls_doors = new[] { Engine.Template(door_wall) };
        create.t_walls_windows = new[] { Engine.Template(Plain("window")) };
        create.t_column = Engine.Template(Plain("column"));
        create.t_ship = Engine.Template(Plain("ship"));
        create.t_abstractstatue = Engine.Template(Plain("abstract statue"));
        create.t_crap = new[] { Engine.Template(Plain("crap")) };
        // Heal and repair generators are built at scale 0.015, the others at 1.
        create.t_healgen = Generator<HealgenHandler>("healgen", 0.015f);
        create.t_powergen = Generator<PowergenHandler>("powergen", 1);
        create.t_shieldgen = Generator<ShieldgenHandler>("shieldgen", 1);
        create.t_airgen = Generator<AirgenHandler>("airgen", 1);
        create.t_repairgen = Generator<RepairgenHandler>("repairgen", 0.015f);
        // Red with zero alpha, so this colour starts fully transparent.
        create.death_overlay_color = new Color(1, 0, 0, 0);
        create.minimap_roomc_unvisited = new Color(0.5f, 0.5f, 0.5f);
        create.minimap_roomc_damaged = red;
        create.minimap_roomc_empty = teal;
        create.minimap_roomc_low = yellow;
        create.minimap_roomc_good = Color.white;
        Add<GameOver>(station);
        Add<FPS>(station);
        station.AddComponent<ResetLevel>();
        station.AddComponent<shared_sfx>();
    }

    // a room's ceiling light, in the colours of the elevator terminal's legend
    static GameObject Ceiling(string name)
    {
        GameObject ceiling = Plain(name);
        ceiling.AddComponent<Light>();
        // Damaged, empty, low and good use the same colours as the minimap set on CreateStation;
        // unpowered is black.
        RoomLight light = ceiling.AddComponent<RoomLight>();
        light.room_is_unpowered = black;
        light.room_is_damaged = red;
        light.room_is_empty = teal;
        light.room_is_low = yellow;
        light.room_is_good = Color.white;
        return Engine.Template(ceiling);
    }

    // a generator of about 1.5 units at the given scale, with a child trigger over most of its room
    static GameObject Generator<T>(string name, float scale) where T : MonoBehaviour, new()
    {
        GameObject generator = Plain(name);
        // Sides are divided by scale, so at 0.015 the box is 100 local units (1.5 / 0.015) and at
        // 1 it is 1.5; the base rests on the origin.
        Box(generator, 1.5f / scale, 1.5f / scale, 1.5f / scale, false, 0.75f / scale);
        Add<T>(generator);
        GameObject child = Make("child collider", generator);
        child.tag = "ChildCollider";
        child.AddComponent<PlayerInside>();
        // The child trigger is 8 by 2.4 by 8 before the same division, about 533 by 160 by 533 at
        // 0.015, with its base on the origin too.
        Box(child, 8 / scale, 2.4f / scale, 8 / scale, true, 1.2f / scale);
        return Engine.Template(generator);
    }

    static void Rooms()
    {
        // This scene has only builders and templates, with no camera or player.
        CreateRooms rooms = Make("rooms").AddComponent<CreateRooms>();
        // These fields take Transforms, so each template is passed by its transform.
        rooms.t_floor = Engine.Template(Plain("tile")).transform;
        rooms.y_size = 1;
        CreateRoom room = Make("room").AddComponent<CreateRoom>();
        room.tfloor = Engine.Template(Plain("floor")).transform;
        room.tceil = Engine.Template(Plain("ceiling")).transform;
        room.twall = Engine.Template(Plain("wall")).transform;
        room.twindow = Engine.Template(Plain("window")).transform;
        room.tdoor = Engine.Template(Plain("door")).transform;
        room.tship = Engine.Template(Plain("ship")).transform;
        room.tterminal = Engine.Template(Plain("terminal")).transform;
    }
}
