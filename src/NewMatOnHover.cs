/*
 * Swaps the renderer's material to SwapMaterial while the pointer is over the object, and restores
 * the material captured at Start on exit.
 */
using UnityEngine;

public class NewMatOnHover: MonoBehaviour
{
	public Material default_material;
	public Material SwapMaterial;
	
	virtual public void Start()
	{
		default_material = GetComponent<Renderer>().material;
		
	}
	virtual public void OnMouseEnter()
	{
		GetComponent<Renderer>().material = SwapMaterial;
		
	}
	
	virtual public void OnMouseExit()
	{
		GetComponent<Renderer>().material = default_material;
	}
}
