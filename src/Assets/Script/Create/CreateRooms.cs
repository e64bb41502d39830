/*
 * Lays out a grid of floor slabs at start, one per cell from -xz_size to xz_size in both x and z,
 * and from -y_size to y_size vertically. With the default xz_size of 3 and y_size of 0, that is 7
 * × 7 × 1 = 49 slabs. They sit 10 apart horizontally and 5 apart vertically, offset from the
 * prefab's own position.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateRooms : MonoBehaviour
{
    public Transform t_floor;
    public int xz_size;
    public int y_size;

    public CreateRooms()
    {
        this.xz_size = 3;
    }

    public virtual void Start()
    {
        for (int i = -this.xz_size; i <= this.xz_size; i++)
        {
            for (int j = -this.xz_size; j <= this.xz_size; j++)
            {
                for (int k = -this.y_size; k <= this.y_size; k++)
                {
                    Transform floor = UnityEngine.Object.Instantiate<Transform>(this.t_floor);
                    Vector3 vector = floor.position;
                    vector.z += i * 10;
                    vector.x += j * 10;
                    vector.y += k * 5;
                    floor.position = vector;
                    // A scale of 9.9 on a spacing of 10 leaves a 0.1 gap between neighbouring
                    // slabs.
                    floor.localScale = new Vector3(9.9f, 0.5f, 9.9f);
                }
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
