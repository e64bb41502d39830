/*
 * Colours a room's light and renderer by the room's state each fixed step, and keeps the light on
 * only for rooms on the current level. The room is looked up once in Start from this object's grid
 * cell.
 */
using UnityEngine;

public class RoomLight : MonoBehaviour
{
    public Color room_is_unpowered;
    public Color room_is_damaged;
    public Color room_is_empty;
    public Color room_is_low;
    public Color room_is_good;

    Light t_light;
    Renderer t_renderer;

    int x;
    int y;
    int z;
    Room room;
    RoomLightMode current_mode;

    /// <summary>
    /// Starts at 10000 so that the first step sets the light's enabled state, unless current_level
    /// is 10000.
    /// </summary>
    int last_level = 10000;

    virtual public void Start()
    {
        t_light = GetComponent<Light>();
        t_renderer = GetComponent<Renderer>();

        x = (int)map_room_position_x();
        y = (int)map_room_position_y();
        z = (int)map_room_position_z();
        room = CreateStation.map_get(x, y, z);
    }

    virtual public float map_room_position_x()
    {
        return Mathf.Floor(transform.position.x / CreateStation.x_scale + 0.5f);
    }
    virtual public float map_room_position_y()
    {
        return Mathf.Floor(transform.position.y / CreateStation.y_scale);
    }
    virtual public float map_room_position_z()
    {
        return Mathf.Floor(transform.position.z / CreateStation.z_scale + 0.5f);
    }

    virtual public void FixedUpdate()
    {
        if (last_level != CreateStation.current_level)
        {
            last_level = CreateStation.current_level;
            // y is the room's level index, so only lights on the viewed level are lit.
            if (t_light) t_light.enabled = y == CreateStation.current_level;
        }

        RoomLightMode new_mode = RoomLightMode.unpowered;
        // Damage outranks air; air under 0.1 counts as empty and air under 0.95 as low.
        if (room.hp < 1) new_mode = RoomLightMode.damaged;
        else if (room.air < 0.1f) new_mode = RoomLightMode.empty;
        else if (room.air < 0.95f) new_mode = RoomLightMode.low;
        else new_mode = RoomLightMode.good;
        // Damaged mode is reapplied every step because its red channel follows room.hp.
        if (new_mode != current_mode || new_mode == RoomLightMode.damaged)
        {
            current_mode = new_mode;
            Color color_to_use = new Color();
            if (new_mode == RoomLightMode.unpowered) color_to_use = room_is_unpowered;
            else if (new_mode == RoomLightMode.damaged)
            {
                color_to_use = room_is_damaged;
                // Red equals hp, so a room at 0.4 hp gets red 0.4, and the colour changes as the
                // room is repaired.
                color_to_use.r = room.hp;
            }
            else if (new_mode == RoomLightMode.empty) color_to_use = room_is_empty;
            else if (new_mode == RoomLightMode.low) color_to_use = room_is_low;
            else color_to_use = room_is_good;
            if (t_light) t_light.color = color_to_use;
            if (t_renderer) t_renderer.material.color = color_to_use;
        }
    }
}
