/*
 * Toggles a static pause flag on each press of the EndGame axis, then applies it every frame: when
 * paused the cursor is shown and unlocked and the pause menu appears in front of this object;
 * otherwise the cursor is locked and the menu hidden.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour
{
    bool keydown = false;
    public GameObject target_pause_menu;
    [System.NonSerialized] public static bool paused = false;
    
    virtual public void Start()
    {
        target_pause_menu.SetActive(false);
        keydown = false;
        paused = false;
    }

    virtual public void OnGUI()
    {
    }

    // Update is called once per frame
    virtual public void Update()
    {
        // keydown latches the press so that holding the key toggles only once; it clears when the
        // axis returns to 0.
        if (!keydown && (Input.GetAxis("EndGame") > 0))
        {
            keydown = true;
            paused = !paused;
        }
        if (Input.GetAxis("EndGame") == 0) keydown = false;

        pause(paused);
    }
    /// <summary>
    /// The argument must be a boxed bool; any other type throws InvalidCastException.
    /// </summary>
    virtual public void pause(object pause_game)
    {
        paused = (bool)pause_game;
        Cursor.visible = (bool)pause_game;
        Cursor.lockState = (!(bool)pause_game)?CursorLockMode.Locked:CursorLockMode.None;
        
        target_pause_menu.SetActive((bool)pause_game);
        if ( (bool)pause_game )
        {
            // This runs on every paused frame, so the menu follows this object, raised 0.25 units
            // and given its rotation.
            target_pause_menu.transform.position = this.transform.position;
            Vector3 menu_position = target_pause_menu.transform.position;
            menu_position.y += 0.25f;
            target_pause_menu.transform.position = menu_position;
            target_pause_menu.transform.eulerAngles = this.transform.eulerAngles;
        }
    }
}
