/*
 * One clickable option in a row of settings. Each copy carries an operation_value index; clicking
 * it colours the children of options_parent up to that index as selected and writes the matching
 * value into the CreateOptions setting chosen by operation_target. Start converts the current
 * setting back to an index, so the row first shows the stored value.
 */
using System;
using UnityEngine;
[Serializable]
public class OptionGenerator : MonoBehaviour
{
	private GameObject next_option;
	private bool made_child;
	
	public GameObject options_parent;// assign
	public Color default_color;// assign
	public Color selected_color;// assign
	
	private int default_value;
	public OptionType operation_target;// assign
	public int operation_value;// assign
	
	public OptionGenerator (){
	}
	
	public virtual void  Start (){
		
		// Index and value map as value = (index + 1) / 10 for volumes and difficulty, and as index
		// + 1 for draw range; music_vol 0.5 gives floor(5 - 1) = 4, and 4 maps back to (4 + 1) /
		// 10 = 0.5.
		if (operation_target == OptionType.music_vol)
			default_value = Mathf.FloorToInt((CreateOptions.music_vol * 10-1));
		else if (operation_target == OptionType.sfx_vol)
			default_value = Mathf.FloorToInt((CreateOptions.sfx_vol * 10-1));
		else if (operation_target == OptionType.draw_distance)
			default_value = Mathf.FloorToInt((CreateOptions.draw_range-1));
		else if (operation_target == OptionType.difficulty)
			default_value = Mathf.FloorToInt((CreateOptions.difficulty * 10-1));
		
		update_colors(default_value);
		set_option_value(default_value);
	}
	
	// EVENT FUNCTIONS
	public virtual void  OnMouseDown (){
		update_colors(operation_value);
		set_option_value(operation_value);
	}
	
	// FUNCTIONS
	public virtual void  update_colors (int target){
		var count = 0;
		foreach (Transform t in options_parent.transform) {
			// Children are coloured by their order under options_parent, so index i matches the
			// i-th child; every child after target gets default_color.
			t.gameObject.GetComponent<Renderer>().material.color = (count > target) ? default_color : selected_color;
			count++;
		}
	}
	
	public virtual void  set_option_value (int target){
		if (operation_target == OptionType.music_vol)
			CreateOptions.music_vol = (target * 1f + 1) / 10;
		else if (operation_target == OptionType.sfx_vol)
			CreateOptions.sfx_vol = (target * 1f + 1) / 10;
		else if (operation_target == OptionType.draw_distance)
			CreateOptions.draw_range = (target * 1f + 1);
		else if (operation_target == OptionType.difficulty)
			CreateOptions.difficulty = (target * 1f + 1) / 10;
	}
	public static void Main ()
	{
	}
}
