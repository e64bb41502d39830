/*
 * Spins the object about its local Y axis at speed_degps degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed_degps = 1.0f;

    virtual public void Start()
    {
    }

    virtual public void Update()
    {
        transform.Rotate(0, Time.deltaTime * speed_degps, 0);

    }
}
