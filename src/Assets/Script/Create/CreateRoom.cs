using System;
using UnityEngine;
using UnityScript.Lang;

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
            Transform transform = (Transform) UnityEngine.Object.Instantiate(this.tfloor, new Vector3(0f, 0.25f, 0f) + base.transform.position, Quaternion.identity);
            transform.localScale = new Vector3(10f, 0.5f, 10f);
            if (UnityEngine.Random.value > 0.5f)
            {
                Transform transform2 = (Transform) UnityEngine.Object.Instantiate(this.tship, new Vector3(0f, 0.615f, -2.5f) + base.transform.position, Quaternion.identity);
                transform2.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                transform2.transform.Rotate(-90f, 0f, 0f);
            }
            if (UnityEngine.Random.value > 0.75f)
            {
                Transform transform3 = (Transform) UnityEngine.Object.Instantiate(this.tterminal, new Vector3(0f, 0.5f, 0f) + base.transform.position, Quaternion.identity);
                transform3.localScale = new Vector3(50f, 50f, 50f);
            }
        }
        if (UnityEngine.Random.value > 1f)
        {
            Transform transform4 = (Transform) UnityEngine.Object.Instantiate(this.tceil, new Vector3(0f, 4.75f, 0f) + base.transform.position, Quaternion.identity);
            transform4.localScale = new Vector3(10f, 0.5f, 10f);
        }
        for (int i = 0; i <= 3; i++)
        {
            if (UnityEngine.Random.value > 0.75f)
            {
                Transform transform5;
                float num3 = UnityEngine.Random.value;
                if (num3 < 0.25f)
                {
                    transform5 = this.twindow;
                }
                else if (num3 < 0.75f)
                {
                    transform5 = this.tdoor;
                }
                else
                {
                    transform5 = this.twall;
                }
                Transform transform6 = (Transform) UnityEngine.Object.Instantiate(transform5, new Vector3(0f, 0f, 0f) + base.transform.position, Quaternion.identity);
                transform6.localScale = new Vector3(10f, 10f, 10f);
                transform6.transform.Rotate(0f, (float) (i * 90), 0f);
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
