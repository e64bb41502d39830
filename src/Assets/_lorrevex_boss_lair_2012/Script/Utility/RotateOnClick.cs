/*
 * Turns target_object about Y by a fixed amount when this object is clicked, spread over frames at
 * rotation_speed_y degrees per second. A click does not start a new turn while one is running. An
 * accepted click also activates every set_active object and deactivates every set_inactive one.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateOnClick : MonoBehaviour
{
    public GameObject target_object;
    private float current_rotation;
    public float rotation_amount_y;
    public float rotation_speed_y;
    public bool rotation_toggle_direction;
    private bool block_new_rotation;
    public AudioSource rotation_sfx;
    public GameObject[] set_active;
    public GameObject[] set_inactive;

    public RotateOnClick()
    {
        this.rotation_amount_y = 180f;
        this.rotation_speed_y = 10f;
    }

    public virtual void OnMouseDown()
    {
        if (!this.block_new_rotation)
        {
            this.block_new_rotation = true;
            int index = 0;
            while (true)
            {
                if (index >= this.set_active.Length)
                {
                    for (int i = 0; i < this.set_inactive.Length; i++)
                    {
                        this.set_inactive[i].SetActive(false);
                    }
                    break;
                }
                this.set_active[index].SetActive(true);
                index++;
            }
        }
        if (this.rotation_sfx)
        {
            this.rotation_sfx.Play();
        }
    }

    public virtual void Update()
    {
        if (this.block_new_rotation)
        {
            float step = UnityEngine.Time.deltaTime * this.rotation_speed_y;
            // The final frame rotates only the remainder, so the total lands exactly on
            // rotation_amount_y. With the defaults, 180 degrees at 10 per second takes 18 s, and
            // then the counter resets for the next click.
            if ((this.current_rotation + step) < this.rotation_amount_y)
            {
                // Setting rotation_toggle_direction to true turns the object the other way.
                this.target_object.transform.Rotate(0, (!this.rotation_toggle_direction ? 1 : -1) * step, 0f);
                this.current_rotation += step;
            }
            else
            {
                this.target_object.transform.Rotate(0, (!this.rotation_toggle_direction ? 1 : -1) * (this.rotation_amount_y - this.current_rotation), 0f);
                this.current_rotation = 0f;
                this.block_new_rotation = false;
            }
        }
    }

    public virtual void Main()
    {
    }
}
