/*
 * Drives a resupply locker in a station room. Like a generator, it starts damaged and is repaired
 * with shared metal while the player looks at it from nearby in a fully repaired room. The Use
 * input then activates it, drawing generator_required_power from station power. Once active, it
 * refills the shared metal whenever the player is nearby and plays a shared sound. Start resolves
 * the room through map_get and finds the tagged PlayerInside child; mouse enter and exit track the
 * cursor, OnGUI shows prompts, and Update handles refill, repair and activation.
 */
using UnityEngine;

public class RepairgenHandler : MonoBehaviour
{
    bool looking_at;
    public Texture use_key;

    float use_range = 3.0f;
    float hp;
    bool generator_active;
    string generator_type = "REPAIR";
    int generator_required_power = 1;
    public GUIStyle hudcf_text;
    Room room;

    int x;
    int y;
    int z;
    Camera current_camera;
    PlayerInside child_collider_component;

    public virtual void Start()
    {
        // Starts between 65% and 95%, so it must be repaired before use.
        hp = Random.Range(0.65f, 0.95f);

        room = CreateStation.map_get((int)map_room_position_x(), (int)map_room_position_y(), (int)map_room_position_z());

        current_camera = Camera.main;

        GameObject child_collider = FindChildWithTag(transform, "ChildCollider");
        child_collider_component = child_collider.GetComponent<PlayerInside>();
    }
    /// <summary>
    /// Searches only direct children and the first match wins; if none matches, it logs and returns
    /// null.
    /// </summary>
    virtual public GameObject FindChildWithTag(Transform transform, string tag)
    {
        GameObject result = null;
        foreach (Transform child in transform)
        {
            if (child.gameObject.tag == tag)
            {
                return child.gameObject;
            }
        }
        Debug.Log("Warning: Could not find child object.");
        return result;
    }
    virtual public float map_room_position_x()
    {
        // Uses the same grid rounding as the other room scripts: x and z round to the nearest
        // cell, and y floors to the level.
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
    virtual public void OnMouseEnter()
    {
        looking_at = true;
    }
    virtual public void OnMouseExit()
    {
        looking_at = false;
    }
    virtual public void OnGUI()
    {
        if (looking_at && PlayerInside.player_nearby)
        {
            if (room.hp < 1) GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), "ROOM STRUCTURE DAMAGED " + (room.hp * 100).ToString("F0") + "%", this.hudcf_text);
            else if (hp < 1) GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), "RESUPPLY LOCKER DAMAGED " + (hp * 100).ToString("F0") + "%", this.hudcf_text);
            else if ( !generator_active )
            {
                GUI.DrawTexture(new Rect(Screen.width / 2 - 24, Screen.height / 2 - 24, 48, 48), use_key);
                GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), "ENABLE RESUPPLY LOCKER (" + generator_required_power + " MW)\nSTATION POWER USAGE (MW): " + CreateStation.player_power + "/" + CreateStation.player_power_max, this.hudcf_text);
            }
            else
                GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), "RESUPPLY LOCKER (" + generator_required_power + " MW):\nSTATION POWER USAGE (MW): " + CreateStation.player_power + "/" + CreateStation.player_power_max, this.hudcf_text);
        }
    }
    virtual public void Update()
    {
        if (generator_active)
        {
            // Refills 0.33 per second up to 1, so an empty tank fills in about 3 s; the sound
            // stops once the tank is full or the player leaves.
            if (PlayerInside.player_nearby && CreateStation.player_metal < 1.0f)
            {
                CreateStation.player_metal = Mathf.Min(1, CreateStation.player_metal + 0.33f * Time.deltaTime);
                if (!shared_sfx.repair_working.isPlaying) shared_sfx.repair_working.Play();
            }
            else shared_sfx.repair_working.Stop();
        }
        // Both repair and activation need the room at full hp first.
        if ((looking_at && PlayerInside.player_nearby) && (room.hp >= 1))
        {
            if (!PauseGame.paused && Input.GetAxis("Repair") != 0)
            {
                var repair_amount = .1f * Time.deltaTime;
                // Caps the step at the missing hp. At 60 fps the step is about 0.0017, so
                // repairing from 0.65 takes about 3.5 s with metal to spare.
                if (1.0f - hp < repair_amount) repair_amount = (1.0f - hp);
                if (repair_amount < CreateStation.player_metal)
                {
                    hp += repair_amount;
                    CreateStation.player_metal -= repair_amount;
                }
                else
                {
                    // With too little metal, the remainder goes into hp and metal becomes 0.
                    hp += CreateStation.player_metal;
                    CreateStation.player_metal = 0;
                }
            }

            // With 1 MW required, activation needs player_power to be at most player_power_max -
            // 1; it then adds 1 to player_power.
            if (!PauseGame.paused && Input.GetAxis("Use") != 0 && hp == 1 && !generator_active && (CreateStation.player_power + generator_required_power <= CreateStation.player_power_max))
            {
                CreateStation.sfx_use_play = true;
                generator_active = true;
                CreateStation.player_power += generator_required_power;
            }
        }
    }
}
