using System;
using UnityEngine;
using UnityScript.Lang;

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
                    Transform transform = UnityEngine.Object.Instantiate<Transform>(this.t_floor);
                    float z = transform.transform.position.z + (i * 10);
                    Vector3 vector = transform.transform.position;
                    vector.z = z;
                    transform.transform.position = vector;
                    float x = transform.transform.position.x + (j * 10);
                    vector = transform.transform.position;
                    vector.x = x;
                    transform.transform.position = vector;
                    float y = transform.transform.position.y + (k * 5);
                    vector = transform.transform.position;
                    vector.y = y;
                    transform.transform.position = vector;
                    float num4 = 9.9f;
                    vector = transform.transform.localScale;
                    vector.x = num4;
                    transform.transform.localScale = vector;
                    num4 = 0.5f;
                    vector = transform.transform.localScale;
                    vector.y = num4;
                    transform.transform.localScale = vector;
                    num4 = 9.9f;
                    vector = transform.transform.localScale;
                    vector.z = num4;
                    transform.transform.localScale = vector;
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
