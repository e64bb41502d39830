/*
 * Sets the material's texture tiling once at start from the object's scale, at ten repeats per
 * unit, so a scale of (2, 0.5) tiles (20, 5).
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectScaleToMaterialTile : MonoBehaviour
{
    public ObjectScaleToMaterialTile()
    {
    }

    public virtual void Start()
    {
        base.transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2(base.transform.localScale.x * 10f, base.transform.localScale.y * 10f);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
