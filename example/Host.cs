// The host's part of the engine: builds the scene (GameScene.Build), runs the frames and hands the game
// the player's input, read as commands from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        var host = new Host();
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Run(line)) return;
        }
        host.Run("quit");
    }

    /// <summary>Loads the scene and draws its first frame, before any input.</summary>
    public void Start()
    {
        Engine.Start(GameScene.Build);
        Engine.Frame();
    }

    /// <summary>Carries out one command; false once the app has quit.</summary>
    public bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
        switch (words[0])
        {
            case "frames": Frames(count); break;
            case "tap": Hold(1); break;
            case "hold": Hold(count); break;
            case "click": Click(words.Length > 1 ? words[1] : ""); break;
            case "touch":
            case "enter":
            case "exit": Contact(words); break;
            case "pause": Engine.PauseApplication(); break;
            case "show": Show(); break;
            case "quit": Engine.Quit(); return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    static void Hold(int frames)
    {
        Input.pressedByHost = true;
        Frames(frames);
        Input.pressedByHost = false;
        Frames(1);
    }

    static void Click(string name)
    {
        GameObject target = Engine.ActiveObjects().FirstOrDefault(go => go.name == name && (go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null));
        if (target == null) Console.WriteLine("no active button or toggle " + name);
        else if (target.GetComponent<Button>() != null) target.GetComponent<Button>().onClick.Invoke();
        else target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
    }

    static GameObject Find(string nameOrTag) =>
        Engine.ActiveObjects().FirstOrDefault(go => go.name == nameOrTag) ?? Engine.ActiveObjects().FirstOrDefault(go => go.tag == nameOrTag);

    static void Contact(string[] words)
    {
        GameObject a = Find(words.Length > 1 ? words[1] : ""), b = Find(words.Length > 2 ? words[2] : "Player");
        if (a == null || b == null)
        {
            Console.WriteLine("no active object " + (a == null ? words.ElementAtOrDefault(1) : words[2]));
            return;
        }
        if (words[0] == "touch")
        {
            // a collision stops the bodies' vertical motion, as the engine's contact would
            foreach (var body in new[] { a, b }.Select(go => go.GetComponent<Rigidbody2D>()).Where(r => r != null))
                body.velocity = new Vector2(body.velocity.x, 0);
            Engine.Collide(a, b);
        }
        else Engine.Trigger(a, b, words[0] == "enter");
    }

    static void Show()
    {
        Console.WriteLine("screen:");
        foreach (GameObject go in Engine.ActiveObjects())
        {
            foreach (var text in go.GetComponents<Text>()) Console.WriteLine("text " + go.name + ": " + text.text);
            foreach (var image in go.GetComponents<Image>().Where(i => i.enabled)) Console.WriteLine("image " + go.name + ": fill " + image.fillAmount.ToString("0.00"));
            foreach (var button in go.GetComponents<Button>()) Console.WriteLine("button " + go.name);
            foreach (var toggle in go.GetComponents<Toggle>()) Console.WriteLine("toggle " + go.name + ": " + (toggle.isOn ? "on" : "off"));
        }
        var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        if (player != null)
            Console.WriteLine("player: " + player.currentPlayerState + " at " + (Vector2)player.transform.position
                + " turned " + Math.Round(player.playerSprites.transform.rotation.eulerAngles.z)
                + " board " + Math.Round(player.skateBoard.transform.rotation.eulerAngles.z));
        if (ScoreManager.instance != null) Console.WriteLine("score: " + ScoreManager.instance.totalScore);
        if (Camera.main != null) Console.WriteLine("camera: " + (Vector2)Camera.main.transform.position);
        foreach (string label in Engine.Labels) Console.WriteLine("label: " + label);
    }
}
