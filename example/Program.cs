// The host's part (what Unity's player does): registers the scenes, reads commands from standard input, one a line
// ('#' starts a comment), runs frames and prints what the game shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Registration must come before the first load, since loading chooses among the registered
        // scenes; with no argument the game starts in intro.
        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? args[0] : "intro");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Host.Run(line);
    }
}

public static class Host
{
    public static void Run(string line)
    {
        // Text after the first '#' is dropped and runs of spaces collapse, so a blank or
        // comment-only line does nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = string.Join(" ", words.Skip(1));
        // A trailing number counts as the input's value only with three or more words: 'hold fire
        // 0.5' holds 'fire' at 0.5, but 'hold 2' holds an input named '2' at 1.
        bool has_value = words.Length > 2 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        string input = has_value ? string.Join(" ", words.Skip(1).SkipLast(1)) : rest;
        float value = has_value ? Number(words[^1]) : 1;
        switch (words[0])
        {
            case "seed":
                UnityEngine.Random.InitState(int.Parse(rest));
                break;
            case "load":
                Application.LoadLevel(rest);
                break;
            case "wait":
                // Seconds become whole frames by dividing by Time.deltaTime and rounding; at a
                // step of 0.02 s, 'wait 0.5' runs 25 frames, stopping early if the game quits.
                for (int frames = (int)Math.Round(Number(rest) / Time.deltaTime); frames > 0 && !Engine.quit; frames--)
                    Engine.Step();
                break;
            case "hold":
                Engine.Hold(input, value);
                break;
            case "release":
                Engine.Release(rest);
                break;
            case "press":
                // The input is held for exactly one Step, so it reads as just pressed and held
                // during that frame and is gone before the next.
                Engine.Hold(input, value);
                Engine.Step();
                Engine.Release(input);
                break;
            case "goto":
                GameObject player = GameObject.FindWithTag("Player");
                // Expects three numbers and a Player-tagged object; velocity is cleared so a fall
                // under way does not carry on from the new spot.
                player.transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                break;
            case "look":
                // Of the active objects whose names start with the text, the one nearest the main
                // camera (or the origin without one) becomes the pointer, null if none match or
                // the text is empty; the Step lets enter and exit messages fire.
                Vector3 eye = Camera.main ? Camera.main.transform.position : Vector3.zero;
                Engine.pointer = rest == "" ? null : Engine.Active.Where(g => g.name.StartsWith(rest))
                    .OrderBy(g => Vector3.Distance(g.transform.position, eye)).FirstOrDefault();
                Engine.Step();
                break;
            case "click":
                // The click only takes effect in the following Step's mouse pass, on whatever the
                // pointer is over then.
                Engine.Click();
                Engine.Step();
                break;
            case "show":
                Show();
                break;
            case "list":
                foreach (GameObject g in Engine.Active.Where(g => g.name.StartsWith(rest)).ToList())
                    Engine.Out.WriteLine(Describe(g));
                break;
            default:
                Engine.Out.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string F(float v) => v.ToString("F2", CultureInfo.InvariantCulture);

    static string F(Color c) => $"({F(c.r)}, {F(c.g)}, {F(c.b)}, {F(c.a)})";

    static void Show()
    {
        Engine.Out.WriteLine("cursor " + (Cursor.visible ? "visible" : "hidden"));
        foreach (Drawn d in Engine.screen)
            Engine.Out.WriteLine(d.text != null
                ? $"label ({F(d.position.x)}, {F(d.position.y)}) {d.text.Replace("\n", " / ")}"
                : $"texture {d.texture?.name} ({F(d.position.x)}, {F(d.position.y)}) {F(d.color)}");
    }

    static string Describe(GameObject g)
    {
        Vector3 p = g.transform.position;
        string line = $"{g.name} ({F(p.x)}, {F(p.y)}, {F(p.z)})";
        // shown is the renderer's own material once one exists, else the shared one, so colour
        // changes made per object are what gets printed.
        Material material = g.GetComponent<Renderer>()?.shown;
        if (material != null)
            line += $" | material {material.name} {F(material.color)}";
        Light light = g.GetComponent<Light>();
        if (light != null)
            line += light.enabled ? $" | light {F(light.color)} {F(light.intensity)}" : " | light off";
        TextMesh text = g.GetComponent<TextMesh>();
        if (text != null)
            line += $" | text \"{text.text}\"";
        foreach (AudioSource sound in g.GetComponents<AudioSource>())
            line += $" | sound {sound.clip?.name} {F(sound.volume)} {(sound.isPlaying ? "playing" : "stopped")}";
        return line;
    }
}
