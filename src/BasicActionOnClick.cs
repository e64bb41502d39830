/*
 * Performs one action when the object is clicked: quit, open target_url, or load target_level,
 * optionally after drawing a full-screen loading text first.
 */
using UnityEngine;

public class BasicActionOnClick:MonoBehaviour
{
    public string target_level;
    public bool quit;

    public bool loading_show;
    public GUIStyle loading_text_style;
    [TextArea(10,10)]
    public string loading_string = "LOADING ...";
    public string target_url;

    bool loading_start;
    bool loading_shown;

    virtual public void OnGUI()
    {
        if (loading_start)
        {
            loading_shown = true;
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), loading_string, loading_text_style);
        }
    }


    virtual public void OnMouseDown()
    {
	    // Quit outranks the URL and the URL outranks loading; only the last two paths load
	    // target_level.
	    if (quit) Application.Quit();
        else if ( !string.IsNullOrEmpty(target_url) ) Application.OpenURL(target_url);
        else if ( loading_show )
            loading_start = true;
        else
            Application.LoadLevel(target_level);
    }
    virtual public void Update()
    {
        // Loads only after OnGUI has drawn the text at least once, so the label is on screen
        // before the load starts.
        if ( loading_show && loading_shown )
        {
            Application.LoadLevel(target_level);
        }
    }
}
