/*
 * Refills the air of the room this object sits in by 0.4 per fixed second, up to 1. It does so
 * only while the room is at full hp and its air system works, so empty air takes 2.5 s to fill.
 */
using UnityEngine;

public class RoomHandler : MonoBehaviour
{

    Room room;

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


    virtual public void Start()
    {
        room = CreateStation.map_get((int)map_room_position_x(), (int)map_room_position_y(), (int)map_room_position_z());
    }

    virtual public void FixedUpdate()
    {
        if (room.hp == 1 && room.air_working)
        {
            // The shared sound starts only when filling begins from exactly 0.
            if (room.air == 0) shared_sfx.room_air_working.Play();
            room.air = Mathf.Min( 1, room.air + 2 / 5.0f * Time.fixedDeltaTime);
        }
    }
}
