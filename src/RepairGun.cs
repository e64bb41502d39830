/*
 * Drives the held repair tool each fixed step. It finds the room the tool is in and picks a
 * material for every to_change object from the Repair input, the metal left and the room's damage.
 * While active it loops the repair sound and jitters the tool. It also prints the shared metal
 * level, which slowly refills while Repair is not held.
 */
using UnityEngine;

public class RepairGun : MonoBehaviour
{
    public Material active_material;
    public Material inactive_material;
    public Material metal_material;
    public Material no_metal_material;
    public TextMesh text_output;
    public GameObject[] to_change;

    public AudioSource sfx_repair;

    bool sfx_repair_on;

    Material current_material;
    Vector3 orig_local_position;

    float shake_range = 0.03f;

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
        orig_local_position = transform.localPosition;
    }
    virtual public void FixedUpdate()
    {
        // This is null outside any room, which leaves the inactive material and no activity.
        Room owning_room = CreateStation.map_get((int)map_room_position_x(), (int)map_room_position_y(), (int)map_room_position_z());
        Material new_material = inactive_material;

        bool active = false;

        if (owning_room != null)
        {
            if (!PauseGame.paused && Input.GetAxis("Repair") != 0)
            {
                // The tool is active when Repair is held and metal is left; the material then
                // tells a damaged room (active_material) from an intact one (metal_material).
                if (CreateStation.player_metal <= 0) new_material = inactive_material;
                else if (owning_room.hp < 1)
                {
                    new_material = active_material;
                    active = true;
                }
                else
                {
                    new_material = metal_material;
                    active = true;
                }
            }
            else
            {
                // Refills 0.0025 per second up to 1, so an empty tank takes 400 s to fill.
                CreateStation.player_metal = Mathf.Min(1, CreateStation.player_metal + 0.5f / 200.0f * Time.fixedDeltaTime);
                if (owning_room.hp < 1) new_material = no_metal_material;
                else new_material = metal_material;
            }
        }
        if (active)
        {
            // sfx_repair_on keeps the loop from restarting every step; Stop runs on each inactive
            // step.
            if (!sfx_repair_on)
            {
                sfx_repair.Play();
                sfx_repair_on = true;
            }
        }
        else
        {
            sfx_repair.Stop();
            sfx_repair_on = false;
        }
        if (new_material != current_material)
        {
            foreach (GameObject to_change_item in to_change) to_change_item.GetComponent<Renderer>().material = new_material;
        }
        // Resetting first keeps the jitter from building up; each axis then moves up to 0.03 from
        // the rest position.
        transform.localPosition = orig_local_position;
        if (active)
        {
            float x_offset = transform.localPosition.x + Random.Range(-shake_range, shake_range);
            Vector3 position_offset = transform.localPosition;
            position_offset.x = x_offset;
            transform.localPosition = position_offset;

            float y_offset = transform.localPosition.y + Random.Range(-shake_range, shake_range);
            position_offset = transform.localPosition;
            position_offset.y = y_offset;
            transform.localPosition = position_offset;

            float z_offset = transform.localPosition.z + Random.Range(-shake_range, shake_range);
            position_offset = transform.localPosition;
            position_offset.z = z_offset;
            transform.localPosition = position_offset;

        }
        // Shows metal on a 0 to 99 scale, so a full tank reads 99.
        text_output.text = (CreateStation.player_metal * 99).ToString("F0");
    }
}
