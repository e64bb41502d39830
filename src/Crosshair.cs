using UnityEngine;

public class Crosshair : MonoBehaviour
{
	public Texture2D crosshairImage;

	/// <summary>
	/// Integer division centres the image. For example, a 1920-pixel-wide screen and a 32-pixel
	/// image give x = 944.
	/// </summary>
	virtual public void OnGUI()
	{
		// Draw the crosshair at the center of the screen.
		GUI.DrawTexture (new Rect (
			(Screen.width - crosshairImage.width) / 2,
		    (Screen.height - crosshairImage.height) / 2,
			crosshairImage.width,
			crosshairImage.height
			), crosshairImage);
	}
}
