/*
 * Builds and runs a procedurally generated space-station grid. Start sizes a three-dimensional
 * grid of Room cells from CreateOptions.difficulty, matches door positions between neighbouring
 * cells, and grows corridors outward from a central elevator column with generate_branches. It
 * then instantiates floors, walls, columns and one content item per active room. Update applies
 * the per-frame survival rules for stamina, air, repair and health, re-decides which rooms are
 * enabled whenever the player's grid cell changes, and re-evaluates the win state. OnGUI draws the
 * damage overlay, debug text, minimap and HUD bars. All rooms live in the static map array,
 * addressed through map_index_calc.
 */
using UnityEngine;
using System;

[Serializable]
public class CreateStation : MonoBehaviour
{
    /// <summary>
    /// Sets only instance defaults that do not depend on options; everything derived from
    /// difficulty or draw range is set in Start.
    /// </summary>
    public CreateStation() {
        // Unit steps in x and z, in the order north (+z), east (+x), south (−z) and west (−x);
        // wall arrays, door_location slots and neighbour lookups all use this index order.
        dirs = new int[][] {new int[]{0, 1}, new int[]{1, 0}, new int[]{0, -1}, new int[]{-1, 0}};
        // HUD constants in pixels and colour factors: the intensities scale lit and unlit blip
        // colours, vpad is the gap between bars, hpad and wbar set blip spacing, hbar is the bar
        // height and htext is the label width before the first blip.
        hudcf_onintens = 1F;
        hudcf_offintens = 0.25F;
        hudcf_opacity = 0.825F;
        hudcf_vpad = 8;
        hudcf_hpad = 12;
        hudcf_wbar = 16;
        hudcf_hbar = 32;
        hudcf_margin = 32;
        hudcf_blipcount = 10;
        hudcf_htext = 120;
    }

    /// <summary>
    /// Static request flag: the next Update clears it and reveals every room on the minimap; Start
    /// sets it when difficulty is below 0.3.
    /// </summary>
    public static System.Boolean show_levels;
    public AudioSource sfx_player_air;
    /// <summary>
    /// Remembers that the suffocation sound has been started, so Play is called once when air runs
    /// out instead of every frame.
    /// </summary>
    private System.Boolean sfx_player_air_on;
    public AudioSource sfx_player_stamina_good;
    public AudioSource sfx_player_stamina_bad;
    /// <summary>
    /// Static one-shot request that any code can set; the next Update plays sfx_use once and clears
    /// the flag.
    /// </summary>
    public static System.Boolean sfx_use_play;
    public AudioSource sfx_use;
    /// <summary>
    /// The player's level, clamped to −y_size..y_size each frame, is shown in the minimap label.
    /// </summary>
    public static System.Int32 current_level;
    public static System.Int32 target_level;
    /// <summary>
    /// Start looks this up by the Player tag; every map_player_position method reads its transform.
    /// </summary>
    public static GameObject t_player;
    /// <summary>
    /// Room prefabs cloned in Start; the elevator ceiling and floor are used only for the column at
    /// x = 0, z = 0.
    /// </summary>
    public GameObject t_ceiling;
    public GameObject t_elevator_ceiling;
    public GameObject t_floor;
    public GameObject t_elevator_floor;
    public GameObject t_elevator;
    public GameObject t_fake;
    /// <summary>
    /// Wall panel pools; get_wall_type picks a random entry from one of these three arrays, so each
    /// needs at least one entry.
    /// </summary>
    public GameObject[] t_walls;
    public GameObject[] t_walls_doors;
    public GameObject[] t_walls_windows;
    public GameObject t_column;
    public GameObject t_ship;
    public GameObject t_abstractstatue;
    /// <summary>
    /// Debris prefabs, one picked at random for rooms that roll neither a decoration nor a
    /// generator.
    /// </summary>
    public GameObject[] t_crap;
    public GameObject t_healgen;
    public GameObject t_powergen;
    public GameObject t_shieldgen;
    public GameObject t_airgen;
    public GameObject t_repairgen;
    /// <summary>
    /// Player resources are fractions in which 1 means full; Start sets health, air and metal to 1.
    /// </summary>
    public static System.Single player_health;
    public static System.Single player_air;
    public static System.Single player_metal;
    public static System.Int32 player_power_max;
    public static System.Int32 player_power;
    /// <summary>
    /// Drained by running and refilled while walking; Update reads its thresholds at 0.1 and 0.9.
    /// </summary>
    private System.Single player_stamina;
    /// <summary>
    /// Grid-distance radius within which rooms are enabled; draw_range_fake is the inner radius
    /// beyond which rooms get the second enable argument set to true.
    /// </summary>
    private System.Single draw_range;
    private System.Single draw_range_fake;
    /// <summary>
    /// Half-extents of the grid: coordinates on each axis run from −size to +size, so each axis
    /// holds size*2+1 cells, kept in the *_max fields.
    /// </summary>
    public static System.Int32 x_size;
    public static System.Int32 y_size;
    public static System.Int32 z_size;
    /// <summary>
    /// Branch growth settings: density and extra_range scale the minimum and maximum length of each
    /// corridor, and max_depth limits recursion.
    /// </summary>
    private System.Single map_fractal_density;
    private System.Single map_fractal_extra_range;
    private System.Int32 map_fractal_max_depth;
    public static System.Int32 x_max;
    public static System.Int32 y_max;
    public static System.Int32 z_max;
    /// <summary>
    /// World units per grid cell: 10 in x and z, 2.65 per level in y.
    /// </summary>
    public static System.Single x_scale;
    public static System.Single y_scale;
    public static System.Single z_scale;
    private System.Int32[][] dirs;
    /// <summary>
    /// The player's cell at the last redraw; Update rebuilds room visibility only when the cell
    /// differs from it or force_update is set.
    /// </summary>
    private System.Int32 last_x;
    private System.Int32 last_y;
    private System.Int32 last_z;
    private System.Boolean force_update;
    /// <summary>
    /// Edge-trigger latches: an axis must return to zero before it can change the range again, so
    /// holding a key changes it once.
    /// </summary>
    private System.Boolean ready_for_new_draw_range;
    private System.Boolean ready_for_new_draw_range_fake;
    /// <summary>
    /// show_minimap is toggled by the ShowMap axis; show_minimap_ready latches so that one press
    /// toggles it once.
    /// </summary>
    private System.Boolean show_minimap;
    private System.Boolean show_minimap_ready;
    public static System.Boolean game_win;
    public static System.Boolean debug_mode;
    public static System.Boolean cheat_mode;
    public Texture2D hud_blip;
    public GUIStyle hudcf_leftStyle;
    public GUIStyle hudcf_rightStyle;
    private System.Single hudcf_onintens;
    private System.Single hudcf_offintens;
    private System.Single hudcf_opacity;
    private System.Int32 hudcf_vpad;
    private System.Int32 hudcf_hpad;
    private System.Int32 hudcf_wbar;
    private System.Int32 hudcf_hbar;
    private System.Int32 hudcf_margin;
    private System.Int32 hudcf_blipcount;
    private System.Int32 hudcf_htext;
    public Texture2D death_overlay;
    public Color death_overlay_color;
    public GUIStyle debug_style;
    public Texture minimap_room_empty;
    public Texture minimap_room_heal;
    public Texture minimap_room_power;
    public Texture minimap_room_air;
    public Texture minimap_room_repair;
    public Texture minimap_room_shield;
    /// <summary>
    /// Minimap tint colours, chosen in draw_minimap by damage, air system state and air level.
    /// </summary>
    public Color minimap_roomc_unvisited;
    public Color minimap_roomc_damaged;
    public Color minimap_roomc_empty;
    public Color minimap_roomc_low;
    public Color minimap_roomc_good;
    public Texture minimap_player;
    public Texture minimap_background;
    public GUIStyle minimap_style;
    /// <summary>
    /// Flat storage for every Room, indexed by map_index_calc; Start replaces it with a new array
    /// before filling it.
    /// </summary>
    public static UnityScript.Lang.Array map = new UnityScript.Lang.Array();
    /// <summary>
    /// Marks every room with data as both neighboured and visited, so draw_minimap shows the whole
    /// current level.
    /// </summary>
    public virtual void ShowLevels() {
        for (System.Int32 x = -x_size; x <= x_size; x++)
            for (System.Int32 y = -y_size; y <= y_size; y++)
                for (System.Int32 z = -z_size; z <= z_size; z++) {
                    Room room = map_get(x, y, z);
                    if (room != null && room.has_data) {
                        room.has_been_neighbored = true;
                        room.has_been_visited = true;
                    }
                }
    }

    /// <summary>
    /// Scans the whole grid and returns false at the first room with data whose hp is below 1; the
    /// station counts as won only when every such room is fully repaired.
    /// </summary>
    public virtual System.Boolean check_for_win() {
        for (System.Int32 x = -x_size; x <= x_size; x++)
            for (System.Int32 y = -y_size; y <= y_size; y++)
                for (System.Int32 z = -z_size; z <= z_size; z++) {
                    Room room = map_get(x, y, z);
                    if (room != null && room.has_data && !(room.hp >= 1F))
                        return false;
                }
        return true;
    }

    /// <summary>
    /// Runs each frame in a fixed order: one-shot sound, win check, input toggles, stamina and
    /// speed, repair and breathing in the current cell, suffocation damage, debug range edits, and
    /// finally the visibility rebuild when the cell changed.
    /// </summary>
    public virtual void Update() {
        if (sfx_use_play) {
            sfx_use_play = false;
            sfx_use.Play();
        }
        // Recomputed every frame with a full grid scan, so its cost grows with x_max*y_max*z_max.
        game_win = check_for_win();
        // The toggle fires only while show_minimap_ready is true, and the next branch re-arms it
        // once the axis reads zero.
        if (!PauseGame.paused && show_minimap_ready && Input.GetAxis("ShowMap") != 0) {
            show_minimap_ready = false;
            show_minimap = !show_minimap;
        }
        if (!PauseGame.paused && Input.GetAxis("ShowMap") == 0)
            show_minimap_ready = true;
        // The backquote key toggles debug mode; L toggles cheats only while debug mode is on.
        if (Input.GetKeyDown(KeyCode.BackQuote))
            debug_mode = !debug_mode;
        if (debug_mode && Input.GetKeyDown(KeyCode.L))
            cheat_mode = !cheat_mode;
        // With cheats on, metal refills at 0.1 per second, running does not drain stamina, and air
        // loss causes no health damage.
        if (cheat_mode)
            player_metal = Mathf.Min(1F, player_metal + 0.1F * Time.deltaTime);
        System.Single lose_air;
        // Running drains stamina at 0.5 per second (about 2 s from full to empty). Otherwise
        // stamina refills at 0.25 per second (about 4 s), which includes every frame while paused.
        if (!PauseGame.paused && Input.GetAxis("Run") != 0) {
            if (!cheat_mode)
                player_stamina = Mathf.Max(0, player_stamina - 0.5F * Time.deltaTime);
            Movement.moveSpeed = 6;
            Movement.isRunning = true;
            lose_air = 0.1F;
        } else {
            player_stamina = Mathf.Min(1F, player_stamina + 0.25F * Time.deltaTime);
            Movement.moveSpeed = 3;
            Movement.isRunning = false;
            lose_air = 0.05F;
        }
        // Below 0.1 stamina the player is forced to a 1.5 walk and loses air at the running rate.
        // From 0.1 up to 0.9 the recovery sound plays; at 0.9 and above both stamina sounds stop.
        if (!(player_stamina >= 0.1F)) {
            Movement.moveSpeed = 1.5F;
            Movement.isRunning = false;
            lose_air = 0.1F;
            if (!sfx_player_stamina_bad.isPlaying) {
                sfx_player_stamina_bad.Play();
                sfx_player_stamina_good.Stop();
            }
        } else if (!(player_stamina >= 0.9F)) {
            if (!sfx_player_stamina_good.isPlaying) {
                sfx_player_stamina_good.Play();
                sfx_player_stamina_bad.Stop();
            }
        } else {
            sfx_player_stamina_good.Stop();
            sfx_player_stamina_bad.Stop();
        }
        // Each map_player_position value is already floored, so these casts keep exact cell
        // indices.
        System.Int32 x;
        x = (System.Int32)map_player_position_x();
        System.Int32 y;
        y = (System.Int32)map_player_position_y();
        System.Int32 z;
        z = (System.Int32)map_player_position_z();
        current_level = Mathf.Min(y_size, Mathf.Max(-y_size, y));
        Room p;
        p = map_get(x, y, z);
        // Repair and breathing happen only while the player stands in a cell inside the grid;
        // outside it player_air is left unchanged.
        if (p != null && !PauseGame.paused) {
            if (!PauseGame.paused && Input.GetAxis("Repair") != 0) {
                System.Single amt;
                // The repair amount is 0.1 hp per second, capped at what the room still lacks. For
                // example, with deltaTime 0.02 and hp 0.999, amt is 0.002 and is capped to 0.001.
                // If amt is not below player_metal, only the remaining metal is spent.
                amt = 0.1F * Time.deltaTime;
                if (!(1 - p.hp >= amt))
                    amt = 1 - p.hp;
                if (!(amt >= player_metal)) {
                    p.hp = p.hp + amt;
                    player_metal -= amt;
                } else {
                    p.hp = p.hp + player_metal;
                    player_metal = 0;
                }
            }
            // Air drains at 0.05 per second while walking (about 20 s) and 0.1 per second while
            // running or exhausted (about 10 s).
            player_air = Mathf.Max(0, player_air - lose_air * Time.deltaTime);
            System.Single breathe;
            breathe = 0.3F * Time.deltaTime;
            // The player inhales up to 0.3 per second from the room, only while the missing air
            // exceeds that frame's share. When the room holds less, all of it is taken and the
            // room is left at 0.
            if (!(breathe >= 1 - player_air))
                if (!(p.air >= breathe)) {
                    player_air += p.air;
                    p.air = 0;
                } else {
                    player_air += breathe;
                    p.air = p.air - breathe;
                }
        }
        // At zero air, health falls 0.05 per second (about 20 s from full). The sound starts once
        // through sfx_player_air_on, and both are reset when air returns, cheats are on or the
        // game is paused.
        if (!(player_air > 0) && !cheat_mode && !PauseGame.paused) {
            if (!sfx_player_air_on) {
                sfx_player_air_on = true;
                sfx_player_air.Play();
            }
            player_health = Mathf.Max(0, player_health - 0.05F * Time.deltaTime);
        } else {
            sfx_player_air_on = false;
            sfx_player_air.Stop();
        }
        // Consumes the show_levels request set by Start or other code.
        if (CreateStation.show_levels) {
            CreateStation.show_levels = false;
            Debug.Log("Showing levels!");
            ShowLevels();
        }
        // Debug-only draw range editing: each press adds the axis value, floored at 1, and sets
        // force_update so visibility is rebuilt the same frame.
        if (debug_mode) {
            if (Mathf.Abs(Input.GetAxis("DrawRange")) != 0 && ready_for_new_draw_range) {
                ready_for_new_draw_range = false;
                force_update = true;
                draw_range = Mathf.Max(1, draw_range + Input.GetAxis("DrawRange"));
            }
            if (Input.GetAxis("DrawRange") == 0)
                ready_for_new_draw_range = true;
            if (Mathf.Abs(Input.GetAxis("DrawRangeFake")) != 0 && ready_for_new_draw_range_fake) {
                ready_for_new_draw_range_fake = false;
                force_update = true;
                draw_range_fake = Mathf.Max(1, draw_range_fake + Input.GetAxis("DrawRangeFake"));
            }
            if (Input.GetAxis("DrawRangeFake") == 0)
                ready_for_new_draw_range_fake = true;
        }
        // Visibility is rebuilt only on a cell change or a forced update. last_* and force_update
        // are updated even when the new cell is off the grid, in which case nothing else changes.
        if (last_x != x || last_y != y || last_z != z || force_update) {
            force_update = false;
            last_x = x;
            last_y = y;
            last_z = z;
            Room room;
            room = map_get(x, y, z);
            if (room != null) {
                room.has_been_visited = true;
                // Each of the four horizontal neighbours with data is marked as neighboured, which
                // makes it appear on the minimap as unvisited.
                for (System.Int32 dir = 0; dir <= 3; dir++) {
                    room = map_get(x + dirs[dir][0], y, z + dirs[dir][1]);
                    if (room != null && room.has_data)
                        room.has_been_neighbored = true;
                }
                // Visibility is set for every cell by straight-line grid distance. Rooms in the
                // player's column on other levels are disabled. Rooms nearer than draw_range are
                // enabled, and rooms beyond draw_range are disabled.
                for (System.Int32 ix = -x_size; ix <= x_size; ix++)
                    for (System.Int32 iy = -y_size; iy <= y_size; iy++)
                        for (System.Int32 iz = -z_size; iz <= z_size; iz++) {
                            System.Single dist;
                            dist = Vector3.Distance(new Vector3(ix, iy, iz), new Vector3(x, y, z));
                            room = map_get(ix, iy, iz);
                            if (room != null && room.has_data)
                                if (ix == x && iy != y && iz == z)
                                    room.enable(false);
                                else if (!(dist >= draw_range)) {
                                    // The second argument reduces to dist > draw_range_fake. For
                                    // example, with draw_range 10 and draw_range_fake 4, a room at
                                    // distance 5 gets true and one at distance 3 gets false.
                                    room.enable(true, dist > (draw_range - (draw_range - draw_range_fake)));
                                } else
                                    room.enable(false);
                        }
                // Runs after the general pass, so it overrides the elevator column at (0, level,
                // 0). Those rooms are enabled only when the player is within one cell of the
                // centre horizontally and within one level, and each one is marked visited.
                for (System.Int32 level = -y_size; level <= y_size; level++) {
                    room = map_get(0, level, 0);
                    if (room != null && room.has_data) {
                        room.enable(Mathf.Abs(x) < 2 && Mathf.Abs(z) < 2 && Mathf.Abs(y - level) < 2);
                        room.has_been_visited = true;
                    }
                }
                // The shared elevator object is active only while the player is within one cell of
                // the centre column in both x and z.
                t_elevator.SetActive(Mathf.Abs(x) < 2 && Mathf.Abs(z) < 2);
            }
        }
    }

    /// <summary>
    /// Grows straight corridors from (ix, ry, iz) in all four directions, enabling each cell
    /// passed. The last cell of a corridor may start a new set of branches with half the size
    /// factor. The first line re-enables the level's centre cell on every call.
    /// </summary>
    public virtual void generate_branches(System.Int32 ix, System.Int32 ry, System.Int32 iz, System.Single sizep, System.Int32 max_depth) {
        Room obj;
        obj = map_get(0, ry, 0);
        obj.enable(true);
        for (System.Int32 dir = 0; dir <= 3; dir++) {
            System.Int32 dx;
            dx = dirs[dir][0];
            System.Int32 dz;
            dz = dirs[dir][1];
            System.Int32 range;
            // Corridor scale is sizep times the half-extent along the direction's axis. For
            // example, sizep 0.5 with x_size 7 gives range 3.
            range = Mathf.FloorToInt(sizep * (Mathf.Abs(dx) * x_size + Mathf.Abs(dz) * z_size));
            System.Int32 todo;
            // Random.Range with ints excludes the upper bound. With range 3, density 0.125 and
            // extra range 2, this gives Random.Range(0, 6), so a corridor is 0 to 5 cells long.
            todo = UnityEngine.Random.Range(Mathf.FloorToInt(range * map_fractal_density), Mathf.FloorToInt(range * map_fractal_extra_range));
            for (System.Int32 step = 1; step <= todo; step++) {
                System.Int32 testx;
                testx = step * dx + ix;
                System.Int32 testz;
                testz = step * dz + iz;
                // Steps that leave the grid are skipped rather than ending the loop, so later
                // steps are also off the grid and get skipped.
                if (!map_valid(testx, ry, testz))
                    continue;
                // Branching happens only at the last step while sizep is above 0.1. Starting from
                // 0.5, the factor goes 0.25, 0.125, then 0.0625, so recursion stops after three
                // levels, well before the depth limit of 16.
                if (todo == step && !(sizep <= 0.1F) && max_depth > 0)
                    generate_branches(testx, ry, testz, sizep / 2, max_depth - 1);
                else if (max_depth <= 0)
                    Debug.Log("Warning: Hit fractal max depth");
                // The branch point is enabled after the recursive call returns.
                obj = map_get(testx, ry, testz);
                if (obj != null)
                    obj.enable(true);
            }
        }
    }

    /// <summary>
    /// Picks a wall panel for one side of a room. Toward an active neighbour it uses a door panel
    /// when is_door is set and a plain wall otherwise; toward a missing or inactive neighbour it
    /// uses a window panel.
    /// </summary>
    public virtual GameObject get_wall_type(System.Int32 x, System.Int32 y, System.Int32 z, System.Boolean is_door, System.Int32 dir) {
        Room obj;
        obj = map_get(x + dirs[dir][0], y, z + dirs[dir][1]);
        GameObject[] tbl;
        if (obj != null && obj.active)
            if (is_door)
                tbl = t_walls_doors;
            else
                tbl = t_walls;
        else
            tbl = t_walls_windows;
        return GameObject.Instantiate(tbl[UnityEngine.Random.Range(0, tbl.Length)].gameObject);
    }

    /// <summary>
    /// Resets every static value first, since Unity static fields keep their values across scene
    /// loads. It then sizes the grid from difficulty, creates all Room cells, grows corridors, and
    /// builds geometry and contents for active rooms.
    /// </summary>
    public virtual void Start() {
        CreateStation.show_levels = CreateOptions.difficulty < 0.3F;
        CreateStation.sfx_use_play = false;
        CreateStation.current_level = 0;
        CreateStation.target_level = 0;
        CreateStation.t_player = GameObject.FindWithTag("Player");
        CreateStation.player_health = 1F;
        CreateStation.player_air = 1F;
        CreateStation.player_metal = 1F;
        CreateStation.player_power_max = 8;
        CreateStation.player_power = 0;
        this.player_stamina = 1F;
        this.draw_range = 10F;
        this.draw_range_fake = CreateOptions.draw_range;
        // Grid half-extents grow with difficulty. For example, difficulty 0.5 gives x and z size
        // floor(7.5) = 7 and y size floor(3.5) = 3, which is 15 × 7 × 15 cells.
        CreateStation.x_size = Mathf.FloorToInt(3F + CreateOptions.difficulty * 9);
        CreateStation.y_size = Mathf.FloorToInt(1F + CreateOptions.difficulty * 5);
        CreateStation.z_size = Mathf.FloorToInt(3F + CreateOptions.difficulty * 9);
        this.map_fractal_density = 0.125F;
        this.map_fractal_extra_range = 2;
        this.map_fractal_max_depth = 16;
        CreateStation.x_max = CreateStation.x_size * 2 + 1;
        CreateStation.y_max = CreateStation.y_size * 2 + 1;
        CreateStation.z_max = CreateStation.z_size * 2 + 1;
        CreateStation.x_scale = 10;
        CreateStation.y_scale = 2.65F;
        CreateStation.z_scale = 10;
        CreateStation.map = new UnityScript.Lang.Array();
        this.force_update = true;
        this.ready_for_new_draw_range = true;
        this.ready_for_new_draw_range_fake = true;
        this.show_minimap = true;
        this.show_minimap_ready = true;
        CreateStation.game_win = false;
        // Seeded with the start cell, so the first Update redraws only because force_update was
        // set above.
        this.last_x = (System.Int32)map_player_position_x();
        this.last_y = (System.Int32)map_player_position_y();
        this.last_z = (System.Int32)map_player_position_z();
        Room obj;
        // Loops with x outermost and z innermost, so the south (z−1) and west (x−1) neighbours
        // already exist when each room is created; at the grid edge map_get returns null.
        for (System.Int32 x = -x_size; x <= x_size; x++)
            for (System.Int32 y = -y_size; y <= y_size; y++)
                for (System.Int32 z = -z_size; z <= z_size; z++) {
                    obj = new Room();
                    obj.north_walls = new GameObject[4];
                    obj.east_walls = new GameObject[4];
                    obj.south_walls = new GameObject[4];
                    obj.west_walls = new GameObject[4];
                    obj.columns = new GameObject[4];
                    obj.door_location = new System.Int32[4];
                    // North and east door slots are random in 0..2, since the int Random.Range
                    // excludes 3.
                    obj.door_location[0] = UnityEngine.Random.Range(0, 3);
                    obj.door_location[1] = UnityEngine.Random.Range(0, 3);
                    Room south;
                    south = map_get(x, y, z - 1);
                    // The south and east panel indices run mirrored (3 − i) relative to north and
                    // west, so 3 − neighbour's slot puts both doors at the same spot. For example,
                    // a south neighbour's north door at slot 1 becomes this room's south slot 2.
                    if (south != null)
                        obj.door_location[2] = 3 - south.door_location[0];
                    else
                        obj.door_location[2] = UnityEngine.Random.Range(0, 3);
                    Room west;
                    west = map_get(x - 1, y, z);
                    if (west != null)
                        obj.door_location[3] = 3 - west.door_location[1];
                    else
                        obj.door_location[3] = UnityEngine.Random.Range(0, 3);
                    // Every cell starts disabled; generate_branches later enables the reachable
                    // ones.
                    obj.enable(false);
                    map_set(x, y, z, obj);
                }
        Debug.Log("Fractal info -- Density: " + map_fractal_density + " Extra Range: " + map_fractal_extra_range + " Max Depth: " + map_fractal_max_depth);
        // Each level grows its own branch network from its centre cell with size factor 0.5.
        for (System.Int32 ry = -y_size; ry <= y_size; ry++)
            generate_branches(0, ry, 0, 0.5F, map_fractal_max_depth);
        System.Boolean one_enabled;
        one_enabled = true;
        for (System.Int32 x = -x_size; x <= x_size; x++)
            for (System.Int32 y = -y_size; y <= y_size; y++)
                for (System.Int32 z = -z_size; z <= z_size; z++) {
                    obj = map_get(x, y, z);
                    // Geometry and contents are built only for rooms left active after branch
                    // generation.
                    if (obj != null && obj.active) {
                        if (x != 0 || z != 0)
                            obj.ceiling = GameObject.Instantiate(t_ceiling.gameObject);
                        else
                            obj.ceiling = GameObject.Instantiate(t_elevator_ceiling.gameObject);
                        // The ceiling and floor are 0.1 thick and inset 0.05 so they sit within
                        // the level's 2.65 height.
                        obj.ceiling.transform.position = new Vector3(x * x_scale, (y + 1) * y_scale - 0.05F, z * z_scale);
                        obj.ceiling.transform.localScale = new Vector3(x_scale, 0.1F, z_scale);
                        if (x != 0 || z != 0)
                            obj.floor = GameObject.Instantiate(t_floor.gameObject);
                        else
                            obj.floor = GameObject.Instantiate(t_elevator_floor.gameObject);
                        obj.floor.transform.position = new Vector3(x * x_scale, y * y_scale + 0.05F, z * z_scale);
                        obj.floor.transform.localScale = new Vector3(x_scale, 0.1F, z_scale);
                        obj.fake = GameObject.Instantiate(t_fake.gameObject);
                        obj.fake.transform.position = new Vector3(x * x_scale, y * y_scale + 1.325F, z * z_scale);
                        obj.fake.transform.localScale = new Vector3(x_scale, y_scale, z_scale);
                        if (one_enabled) {
                            for (System.Int32 i = 0; i <= 3; i++) {
                                obj.north_walls[i] = get_wall_type(x, y, z, obj.door_location[0] == i, 0);
                                // Four panels 2.45 wide centred at offsets −3.675, −1.225, 1.225
                                // and 3.675 span the 10-unit side. Each is raised 0.1 above the
                                // floor and set 4.95 from the room centre.
                                obj.north_walls[i].transform.position = new Vector3(x * x_scale + i * 2.45F - 3.675F, y * y_scale + 1.225F + 0.1F, z * z_scale + 4.95F);
                                obj.north_walls[i].transform.localScale = new Vector3(0.1F, 2.45F, 2.45F);
                                obj.north_walls[i].transform.Rotate(0, 90, 0);
                            }
                            for (System.Int32 i = 0; i <= 3; i++) {
                                obj.east_walls[i] = get_wall_type(x, y, z, obj.door_location[1] == i, 1);
                                obj.east_walls[i].transform.position = new Vector3(x * x_scale + 4.95F, y * y_scale + 1.225F + 0.1F, z * z_scale + (3 - i) * 2.45F - 3.675F);
                                obj.east_walls[i].transform.localScale = new Vector3(0.1F, 2.45F, 2.45F);
                                obj.east_walls[i].transform.Rotate(0, 180, 0);
                            }
                            for (System.Int32 i = 0; i <= 3; i++) {
                                obj.south_walls[i] = get_wall_type(x, y, z, obj.door_location[2] == i, 2);
                                obj.south_walls[i].transform.position = new Vector3(x * x_scale + (3 - i) * 2.45F - 3.675F, y * y_scale + 1.225F + 0.1F, z * z_scale - 4.95F);
                                obj.south_walls[i].transform.localScale = new Vector3(0.1F, 2.45F, 2.45F);
                                obj.south_walls[i].transform.Rotate(0, -90, 0);
                            }
                            for (System.Int32 i = 0; i <= 3; i++) {
                                obj.west_walls[i] = get_wall_type(x, y, z, obj.door_location[3] == i, 3);
                                obj.west_walls[i].transform.position = new Vector3(x * x_scale - 4.95F, y * y_scale + 1.225F + 0.1F, z * z_scale + i * 2.45F - 3.675F);
                                obj.west_walls[i].transform.localScale = new Vector3(0.1F, 2.45F, 2.45F);
                                obj.west_walls[i].transform.Rotate(0, 0, 0);
                            }
                            for (System.Int32 i = 0; i <= 3; i++) {
                                obj.columns[i] = GameObject.Instantiate(t_column.gameObject);
                                // i % 2 and the integer i / 2 map i = 0..3 to the corners (−,−),
                                // (+,−), (−,+) and (+,+) at ±4.95.
                                obj.columns[i].transform.position = new Vector3(x * x_scale + 4.95F * (i % 2 * 2 - 1), y * y_scale + 1.225F + 0.1F, z * z_scale + 4.95F * (Mathf.Floor(i / 2) * 2 - 1));
                                obj.columns[i].transform.localScale = new Vector3(0.1F, 2.45F, 0.1F);
                                obj.columns[i].transform.Rotate(0, 0, 0);
                            }
                        }
                        // Centre-column rooms start fully repaired with working air. Elsewhere,
                        // roughly 1% of rooms get a decoration, split evenly between ship and
                        // statue.
                        if (x == 0 && z == 0) {
                            obj.hp = 1F;
                            obj.air = 1F;
                            obj.air_working = true;
                        } else if (!(UnityEngine.Random.value <= 0.99F))
                            if (!(UnityEngine.Random.value <= 0.5F)) {
                                obj.ship = GameObject.Instantiate(t_ship.gameObject);
                                obj.ship.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale - 2);
                                obj.ship.transform.localScale = new Vector3(1, 1, 1);
                                obj.ship.transform.Rotate(0, 0, 0);
                            } else {
                                obj.abstractstatue = GameObject.Instantiate(t_abstractstatue.gameObject);
                                obj.abstractstatue.transform.position = new Vector3(x * x_scale, y * y_scale, z * z_scale - 2.5F);
                                obj.abstractstatue.transform.localScale = new Vector3(75, 75, 75);
                                obj.abstractstatue.transform.Rotate(0, 0, 0);
                            }
                        else if (!(UnityEngine.Random.value <= 0.225F + CreateOptions.difficulty / 4)) {
                            System.Single roll;
                            roll = UnityEngine.Random.value;
                            // The roll splits evenly into five 20% bands: shield, heal, power, air
                            // and repair generator.
                            if (!(roll >= 0.2F)) {
                                obj.shieldgen = GameObject.Instantiate(t_shieldgen.gameObject);
                                obj.shieldgen.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale);
                                obj.shieldgen.transform.localScale = new Vector3(1, 1, 1);
                                obj.shieldgen.transform.Rotate(0, 0, 0);
                            } else if (!(roll >= 0.4F)) {
                                obj.healgen = GameObject.Instantiate(t_healgen.gameObject);
                                obj.healgen.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale);
                                obj.healgen.transform.localScale = new Vector3(0.015F, 0.015F, 0.015F);
                                obj.healgen.transform.Rotate(0, 0, 0);
                            } else if (!(roll >= 0.6F)) {
                                obj.powergen = GameObject.Instantiate(t_powergen.gameObject);
                                obj.powergen.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale);
                                obj.powergen.transform.localScale = new Vector3(1, 1, 1);
                                obj.powergen.transform.Rotate(0, 0, 0);
                            } else if (!(roll >= 0.8F)) {
                                obj.airgen = GameObject.Instantiate(t_airgen.gameObject);
                                obj.airgen.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale);
                                obj.airgen.transform.localScale = new Vector3(1, 1, 1);
                                obj.airgen.transform.Rotate(0, 0, 0);
                            } else {
                                obj.repairgen = GameObject.Instantiate(t_repairgen.gameObject);
                                obj.repairgen.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale);
                                obj.repairgen.transform.localScale = new Vector3(0.015F, 0.015F, 0.015F);
                                obj.repairgen.transform.Rotate(0, 0, 0);
                            }
                        } else {
                            // Debris is flattened to 10 × 0.1 × 10 so it lies on the floor.
                            obj.crap = GameObject.Instantiate(t_crap[UnityEngine.Random.Range(0, t_crap.Length)].gameObject);
                            obj.crap.transform.position = new Vector3(x * x_scale, y * y_scale + 0.1F, z * z_scale);
                            obj.crap.transform.localScale = new Vector3(10, 0.1F, 10);
                            obj.crap.transform.Rotate(0, 0, 0);
                        }
                    }
                }
    }

    /// <summary>
    /// Stacks the health, stamina and oxygen bars above the bottom-left margin. The oxygen bar also
    /// shows the current room's air, or 0 when the player is off the grid.
    /// </summary>
    public virtual void draw_hud() {
        Room room;
        room = map_get((System.Int32)map_player_position_x(), (System.Int32)map_player_position_y(), (System.Int32)map_player_position_z());
        System.Int32 y;
        // With the defaults this is Screen.height − (32 + 16 + 96) = Screen.height − 144, and the
        // bars are drawn at y, y + 40 and y + 80.
        y = Screen.height - (hudcf_margin + 2 * hudcf_vpad + 3 * hudcf_hbar);
        hud_draw_bar(hudcf_margin, y, player_health, "HEALTH", hudcf_blipcount, new Color(hudcf_onintens, 0, 0, hudcf_opacity), new Color(hudcf_offintens, 0, 0, hudcf_opacity));
        hud_draw_bar(hudcf_margin, y + 1 * (hudcf_hbar + hudcf_vpad), player_stamina, "STAMINA", hudcf_blipcount, new Color(hudcf_onintens, hudcf_onintens, 0, hudcf_opacity), new Color(hudcf_offintens, hudcf_offintens, 0, hudcf_opacity));
        hud_draw_dual_bar(hudcf_margin, y + 2 * (hudcf_hbar + hudcf_vpad), player_air, room == null ? 0 : room.air, "OXYGEN", hudcf_blipcount, new Color(0, hudcf_onintens, hudcf_onintens, hudcf_opacity), new Color(0, hudcf_offintens, hudcf_offintens, hudcf_opacity), new Color(0, hudcf_onintens, hudcf_onintens / 2, hudcf_opacity), new Color(0, hudcf_offintens, hudcf_offintens / 2, hudcf_opacity));
    }

    /// <summary>
    /// Draws count blips in oncolor up to the clamped ratio and in offcolor after it, restores
    /// GUI.color, then draws the label to the left.
    /// </summary>
    public virtual void hud_draw_bar(System.Int32 x, System.Int32 y, System.Single ratio, System.String text, System.Int32 count, Color oncolor, Color offcolor) {
        Color before;
        before = GUI.color;
        for (System.Int32 i = 0; i < count; i++) {
            // Blip i is lit when the clamped ratio exceeds i / count. For example, a ratio of 0.35
            // with 10 blips lights i = 0 to 3.
            if (!(Mathf.Min(1, Mathf.Max(0, ratio)) <= (float)i / count))
                GUI.color = oncolor;
            else
                GUI.color = offcolor;
            // With the defaults, blip i starts at x + 104 + 20i and is drawn 32 × 64, twice the
            // bar size, centred on the row.
            GUI.DrawTexture(new Rect(x + hudcf_htext + (hudcf_wbar / 2 + hudcf_hpad) * i - hudcf_wbar, y - hudcf_hbar / 2, hudcf_wbar * 2, hudcf_hbar * 2), hud_blip);
        }
        GUI.color = before;
        GUI.Label(new Rect(x, y, hudcf_htext - 16, 32), text, hudcf_leftStyle);
    }

    /// <summary>
    /// Same layout as hud_draw_bar but splits each blip into two half-height rows: ratio1 on top
    /// and ratio2 below.
    /// </summary>
    public virtual void hud_draw_dual_bar(System.Int32 x, System.Int32 y, System.Single ratio1, System.Single ratio2, System.String text, System.Int32 count, Color oncolor1, Color offcolor1, Color oncolor2, Color offcolor2) {
        Color before;
        before = GUI.color;
        for (System.Int32 i = 0; i < count; i++) {
            if (!(Mathf.Min(1, Mathf.Max(0, ratio1)) <= (float)i / count))
                GUI.color = oncolor1;
            else
                GUI.color = offcolor1;
            // Top row, shifted up by a quarter of the bar height.
            GUI.DrawTexture(new Rect(x + hudcf_htext + (hudcf_wbar / 2 + hudcf_hpad) * i - hudcf_wbar, y - hudcf_hbar / 4, hudcf_wbar * 2, hudcf_hbar), hud_blip);
            if (!(Mathf.Min(1, Mathf.Max(0, ratio2)) <= (float)i / count))
                GUI.color = oncolor2;
            else
                GUI.color = offcolor2;
            // Bottom row, starting a full bar height below the top row.
            GUI.DrawTexture(new Rect(x + hudcf_htext + (hudcf_wbar / 2 + hudcf_hpad) * i - hudcf_wbar, y - hudcf_hbar / 2 + hudcf_hbar, hudcf_wbar * 2, hudcf_hbar), hud_blip);
        }
        GUI.color = before;
        GUI.Label(new Rect(x, y, hudcf_htext - 16, 32), text, hudcf_leftStyle);
    }

    /// <summary>
    /// Draw order sets layering: the damage overlay first, then debug text and minimap, with the
    /// HUD bars last and on top.
    /// </summary>
    public virtual void OnGUI() {
        if (!(player_health >= 1F)) {
            // The overlay's alpha rises as health falls. For example, health 0.7 gives alpha 0.3,
            // and at 0 health the overlay is opaque.
            death_overlay_color.a = 1 - player_health;
            Color save_gc;
            save_gc = GUI.color;
            GUI.color = death_overlay_color;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), death_overlay);
            GUI.color = save_gc;
        }
        if (debug_mode)
            draw_debug();
        // The minimap is never drawn at difficulty 1 or above, whatever show_minimap says.
        if (show_minimap && !(CreateOptions.difficulty >= 1F))
            draw_minimap();
        draw_hud();
    }

    /// <summary>
    /// Lists the player, room, option and cheat values, but only while the player stands in an
    /// active room inside the grid.
    /// </summary>
    public virtual void draw_debug() {
        Room room;
        room = map_get((System.Int32)map_player_position_x(), (System.Int32)map_player_position_y(), (System.Int32)map_player_position_z());
        System.Single tx;
        tx = map_player_position_x();
        System.Single ty;
        ty = map_player_position_y();
        System.Single tz;
        tz = map_player_position_z();
        if (room != null && room.active)
            GUI.Label(new Rect(32, 32, Screen.width - 64, Screen.height - 64), "Draw Range:" + draw_range + "\n" + "Fake Draw Range:" + draw_range_fake + "\n" + "Player HP: " + (player_health * 100).ToString("F1") + "%\n" + "Player Stamina: " + (player_stamina * 100).ToString("F1") + "%\n" + "Player Air: " + (player_air * 100).ToString("F1") + "%\n" + "Room Air: " + (room.air * 100).ToString("F1") + "%\n" + "Room HP: " + (room.hp * 100).ToString("F1") + "%\n" + "Player Metal: " + (player_metal * 100).ToString("F1") + "\n" + "Station Power: " + player_power + "/" + player_power_max + "\n" + "Location: (" + tx + "," + ty + "," + tz + ") Size: " + x_size + "," + y_size + "," + z_size + "\n" + "Options: music_vol=" + CreateOptions.music_vol + " sfx_vol=" + CreateOptions.sfx_vol + " draw_range=" + CreateOptions.draw_range + " difficulty=" + CreateOptions.difficulty + "\n" + "Cheats Enabled: " + cheat_mode, debug_style);
        else
            GUI.Label(new Rect(32, 32, Screen.width - 64, Screen.height - 64), "You are either not on the map, or the current room is not active.");
    }

    /// <summary>
    /// Draws only the player's current level as a grid of 28-pixel tiles, then a label with the
    /// share of rooms known to be damaged.
    /// </summary>
    public virtual void draw_minimap() {
        Room room;
        room = map_get((System.Int32)map_player_position_x(), (System.Int32)map_player_position_y(), (System.Int32)map_player_position_z());
        System.Single tx;
        tx = map_player_position_x();
        System.Single ty;
        ty = map_player_position_y();
        System.Single tz;
        tz = map_player_position_z();
        System.Int32 done;
        done = 0;
        System.Int32 total;
        total = 0;
        for (System.Int32 x = -x_size; x <= x_size; x++)
            for (System.Int32 z = -z_size; z <= z_size; z++) {
                // The level comes from the player's live position, so the minimap follows level
                // changes immediately.
                if (map_valid(x, (System.Int32)map_player_position_y(), z)) {
                    room = map_get(x, (System.Int32)map_player_position_y(), z);
                    // total counts every room with data on this level, seen or not; done counts
                    // only visited damaged rooms.
                    if (room != null && room.has_data)
                        total++;
                    // Neighboured but unvisited rooms get the unvisited tint and no icon; rooms
                    // that are neither are not drawn.
                    if (room != null && (room.has_been_neighbored || room.has_been_visited)) {
                        Texture tex;
                        tex = null;
                        Color clr;
                        clr = minimap_roomc_unvisited;
                        // For a visited room, the player's cell shows the player icon. Other rooms
                        // show the first generator found in the order heal, power, air, repair,
                        // shield, or the empty icon.
                        if (room.has_been_visited) {
                            if (x == tx && z == tz)
                                tex = minimap_player;
                            else if (room != null && room.has_data)
                                if (room.healgen)
                                    tex = minimap_room_heal;
                                else if (room.powergen)
                                    tex = minimap_room_power;
                                else if (room.airgen)
                                    tex = minimap_room_air;
                                else if (room.repairgen)
                                    tex = minimap_room_repair;
                                else if (room.shieldgen)
                                    tex = minimap_room_shield;
                                else
                                    tex = minimap_room_empty;
                            // Tint priority is damage (hp below 1) first, then a stopped air
                            // system, then air below 0.95, otherwise good.
                            if (!(room.hp >= 1)) {
                                clr = minimap_roomc_damaged;
                                done++;
                            } else if (!room.air_working)
                                clr = minimap_roomc_empty;
                            else if (!(room.air >= 0.95F))
                                clr = minimap_roomc_low;
                            else
                                clr = minimap_roomc_good;
                        }
                        Color save_gc;
                        save_gc = GUI.color;
                        GUI.color = clr;
                        // Columns run left to right with x, and z is negated so north is up. For
                        // example, with x_size 3 the cell x = −3, z = 3 sits at pixel (28, 28).
                        GUI.DrawTexture(new Rect(28 * (x + x_size + 1), 28 * (-z + z_size + 1), 28, 28), minimap_background);
                        GUI.color = save_gc;
                        if (tex)
                            GUI.DrawTexture(new Rect(28 * (x + x_size + 1) + 2, 28 * (-z + z_size + 1) + 2, 24, 24), tex);
                    }
                }
            }
        // For example, 2 known damaged rooms out of 8 on the level reads as 25%.
        GUI.Label(new Rect(32, 32, Screen.width - 64, Screen.height - 64), "L" + current_level + " - Known Damage: " + (1F * done / (1F * total) * 100).ToString("F0") + "%", minimap_style);
    }

    /// <summary>
    /// Adding 0.5 before flooring rounds to the nearest cell centre in x, since cell centres sit at
    /// multiples of 10. For example, x = 14.9 maps to 1 and 15.1 maps to 2.
    /// </summary>
    public virtual System.Single map_player_position_x() => Mathf.Floor((t_player.transform.position.x / x_scale) + 0.5F);

    /// <summary>
    /// Levels are floored without an offset because a level's floor starts at y * 2.65; 5.0 maps to
    /// level 1.
    /// </summary>
    public virtual System.Single map_player_position_y() => Mathf.Floor((t_player.transform.position.y / y_scale));

    /// <summary>
    /// Same nearest-centre rounding as x, using z_scale.
    /// </summary>
    public virtual System.Single map_player_position_z() => Mathf.Floor((t_player.transform.position.z / z_scale) + 0.5F);

    /// <summary>
    /// Shifts each coordinate to 0..max−1 and flattens it with x fastest, then y, then z; any
    /// out-of-range axis gives −1. For example, with sizes 3, 1, 3 (maxes 7, 3, 7), the centre
    /// (0,0,0) maps to 3 + 1·7 + 3·21 = 73.
    /// </summary>
    public static System.Int32 map_index_calc(System.Int32 x, System.Int32 y, System.Int32 z) {
        System.Int32 tx;
        tx = x + x_size;
        System.Int32 ty;
        ty = y + y_size;
        System.Int32 tz;
        tz = z + z_size;
        System.Int32 h;
        if (tx < 0 || tx >= x_max || ty < 0 || ty >= y_max || tz < 0 || tz >= z_max)
            h = -1;
        else {
            h = tx + ty * x_max + tz * x_max * y_max;
        }
        return h;
    }

    /// <summary>
    /// True exactly when the cell lies inside all three ranges.
    /// </summary>
    public virtual System.Boolean map_valid(System.Int32 x, System.Int32 y, System.Int32 z) => !(map_index_calc(x, y, z) == -1);

    /// <summary>
    /// Returns null for coordinates outside the grid, which callers check instead of range-testing
    /// first.
    /// </summary>
    public static Room map_get(System.Int32 x, System.Int32 y, System.Int32 z) {
        System.Int32 index;
        index = map_index_calc(x, y, z);
        Room h;
        if (index >= 0) {
            h = (Room)map[index];
        } else
            h = null;
        return h;
    }

    /// <summary>
    /// Out-of-range coordinates are only logged and nothing is stored.
    /// </summary>
    public virtual void map_set(System.Int32 x, System.Int32 y, System.Int32 z, Room value) {
        System.Int32 index;
        index = map_index_calc(x, y, z);
        if (index != -1)
            map[index] = value;
        else
            Debug.Log("Map is not larget enough for request: " + x + "," + y + "," + z);
    }
}
