/*
 * Drives one shield generator placed in the station. It works out which map room it stands in and
 * shows a status line while the cursor is on it and the player is near. The player can repair it
 * with metal and switch it on with station power. Activation spends generator_required_power from
 * CreateStation.player_power and widens the room's shield_generator_range by one. It then restores
 * every room on the same floor within that distance. Start must run first, since OnGUI and Update
 * read the room it looks up.
 */
using System;
using UnityEngine;

[Serializable]
public class ShieldgenHandler : MonoBehaviour
{
    private bool looking_at;
    public Texture use_key;
    private float use_range;
    private float hp;
    private bool generator_active;
    private string generator_type;
    private int generator_required_power;
    public GUIStyle hudcf_text;
    private Room room;
    private int x;
    private int y;
    private int z;
    private Camera current_camera;
    private PlayerInside child_collider_component;

    public ShieldgenHandler()
    {
        this.use_range = 3f;
        this.generator_type = "SHIELD";
        this.generator_required_power = 1;
    }

    public virtual void Start()
    {
        // The highest starting health is 0.95, so the generator begins damaged, and Update only
        // allows activation once hp is exactly 1.
        this.hp = UnityEngine.Random.Range(0.65f, 0.95f);
        this.x = (int) this.map_room_position_x();
        this.y = (int) this.map_room_position_y();
        this.z = (int) this.map_room_position_z();
        // The room lookup uses the rounded map coordinates computed just above.
        this.room = CreateStation.map_get(this.x, this.y, this.z);
        this.current_camera = UnityEngine.Camera.main;
        // The first direct child tagged ChildCollider supplies the PlayerInside component.
        GameObject child_collider = this.FindChildWithTag(base.transform, "ChildCollider");
        this.child_collider_component = child_collider.GetComponent<PlayerInside>();
    }

    /// <summary>
    /// Searches only direct children, not deeper descendants, and returns the first match in
    /// hierarchy order. When nothing matches, it logs a warning and returns null.
    /// </summary>
    public virtual GameObject FindChildWithTag(Transform transform, string tag)
    {
        GameObject result = null;
        foreach (Transform child in transform)
        {
            if (child.gameObject.tag == tag)
            {
                return child.gameObject;
            }
        }
        UnityEngine.Debug.Log("Warning: Could not find child object.");
        return result;
    }

    public virtual float map_room_position_x()
    {
        // Rounds to the nearest room index. With a scale of 10, x = 14.9 gives floor(1.99) = 1 and
        // x = 15 gives floor(2.0) = 2.
        return Mathf.Floor((base.transform.position.x / CreateStation.x_scale) + 0.5f);
    }

    public virtual float map_room_position_y()
    {
        // The vertical index truncates instead of rounding. With a scale of 5, every y from 5 up
        // to just under 10 maps to 1.
        return Mathf.Floor(base.transform.position.y / CreateStation.y_scale);
    }

    public virtual float map_room_position_z()
    {
        return Mathf.Floor((base.transform.position.z / CreateStation.z_scale) + 0.5f);
    }

    public virtual void OnMouseEnter()
    {
        this.looking_at = true;
    }

    public virtual void OnMouseExit()
    {
        this.looking_at = false;
    }

    public virtual void OnGUI()
    {
        // Messages are tried in priority order: room damage, then generator damage, then active
        // status. Only an intact, inactive generator shows the use key prompt.
        if (this.looking_at && PlayerInside.player_nearby)
        {
            if (this.room.hp < 1f)
            {
                UnityEngine.GUI.Label(new Rect(UnityEngine.Screen.width / 2 - 24, UnityEngine.Screen.height / 2 + 24, 48f, 48f), "ROOM STRUCTURE DAMAGED " + (this.room.hp * 100f).ToString("F0") + "%", this.hudcf_text);
            }
            else if (this.hp < 1f)
            {
                UnityEngine.GUI.Label(new Rect(UnityEngine.Screen.width / 2 - 24, UnityEngine.Screen.height / 2 + 24, 48f, 48f), this.generator_type + " GENERATOR DAMAGED " + (this.hp * 100f).ToString("F0") + "%", this.hudcf_text);
            }
            else if (this.generator_active)
            {
                UnityEngine.GUI.Label(new Rect(UnityEngine.Screen.width / 2 - 24, UnityEngine.Screen.height / 2 + 24, 48f, 48f), this.generator_type + " GENERATOR (" + this.generator_required_power + " MW):\n" + "STATION POWER USAGE (MW): " + CreateStation.player_power + "/" + CreateStation.player_power_max, this.hudcf_text);
            }
            else
            {
                UnityEngine.GUI.DrawTexture(new Rect(UnityEngine.Screen.width / 2 - 24, UnityEngine.Screen.height / 2 - 24, 48f, 48f), this.use_key);
                UnityEngine.GUI.Label(new Rect(UnityEngine.Screen.width / 2 - 24, UnityEngine.Screen.height / 2 + 24, 48f, 48f), "ENABLE " + this.generator_type + " GENERATOR (" + this.generator_required_power + " MW)\n" + "STATION POWER USAGE (MW): " + CreateStation.player_power + "/" + CreateStation.player_power_max, this.hudcf_text);
            }
        }
    }

    public virtual void Update()
    {
        // Both repair and activation are blocked while the surrounding room's structure is below
        // full health.
        if ((this.looking_at && PlayerInside.player_nearby) && (this.room.hp >= 1f))
        {
            if (!PauseGame.paused && (UnityEngine.Input.GetAxis("Repair") != 0f))
            {
                // Repair restores 10% of full health per second held. The step is clamped to what
                // is missing, so hp 0.98 on a 0.5 s frame gains 0.02 rather than 0.05.
                float repair_amount = 0.1f * UnityEngine.Time.deltaTime;
                if ((1f - this.hp) < repair_amount)
                {
                    repair_amount = 1f - this.hp;
                }
                // Metal pays for health one to one. When metal runs short, all remaining metal is
                // spent and hp rises by only that much.
                if (repair_amount < CreateStation.player_metal)
                {
                    this.hp += repair_amount;
                    CreateStation.player_metal -= repair_amount;
                }
                else
                {
                    this.hp += CreateStation.player_metal;
                    CreateStation.player_metal = 0f;
                }
            }
            if (!PauseGame.paused && (UnityEngine.Input.GetAxis("Use") != 0f))
            {
                // Activation needs exactly full health, an inactive generator and enough spare
                // power. For example, power 3 of 4 lets a 1 MW generator start, but 4 of 4 does
                // not.
                if (this.hp == 1f && !this.generator_active && ((CreateStation.player_power + this.generator_required_power) <= CreateStation.player_power_max))
                {
                    shared_sfx.shield_active.Play();
                    CreateStation.sfx_use_play = true;
                    this.generator_active = true;
                    CreateStation.player_power += this.generator_required_power;
                    // The range grows by one on each activation, before the sweep below uses it.
                    this.room.shield_generator_range = this.room.shield_generator_range + 1;
                    // Sweeps the whole map grid on this generator's floor and sets hp to 1 on
                    // rooms whose horizontal distance is below the range. With a range of 2 around
                    // (2, 0), cell (1, 1) at distance 1.41 is restored, but (0, 0) at exactly 2 is
                    // not.
                    for (int i = -CreateStation.x_size; i <= CreateStation.x_size; i++)
                    {
                        for (int j = -CreateStation.z_size; j <= CreateStation.z_size; j++)
                        {
                            float distance = Vector2.Distance(new Vector2(i, j), new Vector2(this.x, this.z));
                            if (distance < this.room.shield_generator_range)
                            {
                                Room _room = CreateStation.map_get(i, this.y, j);
                                _room.hp = 1f;
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
