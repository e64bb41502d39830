/*
 * Builds a randomly furnished room around this object's position at start from the assigned
 * prefabs. It places a 10 by 10 floor slab, then on top of it a ship with a 50% chance and a
 * terminal with a 25% chance. Each of the four sides then independently gets a piece with a 25%
 * chance. Update and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateRoom : MonoBehaviour
{
    [NonSerialized]
    public static string wat;
    public Transform tfloor;
    public Transform tceil;
    public Transform twall;
    public Transform twindow;
    public Transform tdoor;
    public Transform tship;
    public Transform tterminal;

    public CreateRoom()
    {
    }

    public virtual void Start()
    {
        if (UnityEngine.Random.value > 0f)
        {
            Transform floor = (Transform) UnityEngine.Object.Instantiate(this.tfloor, new Vector3(0f, 0.25f, 0f) + base.transform.position, Quaternion.identity);
            floor.localScale = new Vector3(10f, 0.5f, 10f);
            if (UnityEngine.Random.value > 0.5f)
            {
                Transform ship = (Transform) UnityEngine.Object.Instantiate(this.tship, new Vector3(0f, 0.615f, -2.5f) + base.transform.position, Quaternion.identity);
                ship.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                ship.Rotate(-90f, 0f, 0f);
            }
            if (UnityEngine.Random.value > 0.75f)
            {
                Transform terminal = (Transform) UnityEngine.Object.Instantiate(this.tterminal, new Vector3(0f, 0.5f, 0f) + base.transform.position, Quaternion.identity);
                terminal.localScale = new Vector3(50f, 50f, 50f);
            }
        }
        if (UnityEngine.Random.value > 1f)
        {
            Transform ceiling = (Transform) UnityEngine.Object.Instantiate(this.tceil, new Vector3(0f, 4.75f, 0f) + base.transform.position, Quaternion.identity);
            ceiling.localScale = new Vector3(10f, 0.5f, 10f);
        }
        // i runs from 0 to 3, so each pass is one quarter turn. A side that rolls above 0.75 picks
        // a window below 0.25, a door below 0.75 and a plain wall otherwise, which gives 25%, 50%
        // and 25%.
        for (int i = 0; i <= 3; i++)
        {
            if (UnityEngine.Random.value > 0.75f)
            {
                Transform wall_type;
                float roll = UnityEngine.Random.value;
                if (roll < 0.25f)
                {
                    wall_type = this.twindow;
                }
                else if (roll < 0.75f)
                {
                    wall_type = this.tdoor;
                }
                else
                {
                    wall_type = this.twall;
                }
                // Every side piece spawns at the room origin and differs only by its Y rotation of
                // i times 90 degrees, so which side it lands on comes from the rotation alone.
                Transform wall = (Transform) UnityEngine.Object.Instantiate(wall_type, new Vector3(0f, 0f, 0f) + base.transform.position, Quaternion.identity);
                wall.localScale = new Vector3(10f, 10f, 10f);
                wall.Rotate(0f, i * 90, 0f);
            }
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
