/*
 * Turns the console into the player's hands: Step parses each line into simulated time, a
 * reflective call on a live behaviour, a collider touch that stands for driving, or a listing of
 * the active objects. Main keeps going after a failed command and prints the inner exception's
 * message, so a reflective call shows the game's own error rather than the invocation wrapper.
 * Boot and Step are public, so tests drive the game through exactly the path that typed input
 * takes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the host's part. It registers the scenes, loads scene 0, then reads typed commands
/// from standard input and runs one frame after each.
/// </summary>
public static class Program
{
    const string Commands = @"wait S        S seconds of frames, 50 frames a second
click M [N]   a button press: calls public method M (with int N) on a live behaviour that has it
drive         the active car drives into the checkpoint
coin          the active car drives through a coin
show          each active object: name, position, rotation, text, whether a button can be pressed, sprite
quit";

    public static void Main()
    {
        Boot();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            try { Step(line); }
            catch (Exception e) { Console.WriteLine("Error: " + (e.InnerException ?? e).Message); }
        }
    }

    public static void Boot()
    {
        Scenes.Register();
        Application.LoadLevel(0);
        Engine.Frame();
    }

    public static void Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // S is multiplied by 50 and truncated, so "wait 1.5" runs 75 frames. With the
                // frame Step adds at the end, that is 76 frames, or 1.52 s when Time.timeScale is
                // 1.
                for (int i = (int)(float.Parse(words[1]) * 50); i > 0; i--) Engine.Frame();
                break;
            case "click":
                // Any extra words must be integers, boxed for Invoke; a word that is not a number
                // throws FormatException, which Main reports.
                Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
                break;
            case "drive":
                Touch(Object.FindObjectOfType<CheckpointsCounter>().gameObject);
                break;
            case "coin":
                var coin = new GameObject("Coin") { tag = "Coin" };
                coin.AddComponent<BoxCollider>();
                Touch(coin);
                break;
            case "show":
                foreach (var t in Object.FindObjectsOfType<Transform>())
                {
                    Text text = t.GetComponent<Text>();
                    Button button = t.GetComponent<Button>();
                    Image image = t.GetComponent<Image>();
                    Console.WriteLine(t.name + " " + t.position + " " + t.rotation.eulerAngles
                        + (text ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "")
                        + (button ? (button.interactable ? " [can press]" : " [locked]") : "")
                        + (image && image.sprite ? " " + image.sprite.name : ""));
                }
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
        Engine.Frame();
    }

    static void Click(string method, object[] args)
    {
        // The first active behaviour whose type has a public method of that name wins. If the type
        // has overloads of that name, GetMethod throws AmbiguousMatchException.
        var target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
        if (target == null) Console.WriteLine("Nothing here has " + method);
        else target.GetType().GetMethod(method).Invoke(target, args);
    }

    // OnTriggerEnter reaches the behaviours on both objects, each with the other's collider.
    static void Touch(GameObject other)
    {
        // Outside the level scene there is no active PlayerScript, so this line throws
        // NullReferenceException, which Main prints.
        Collider car = Object.FindObjectOfType<PlayerScript>().GetComponent<Collider>(), touched = other.GetComponent<Collider>();
        if (!car.enabled || !touched.enabled) return;
        car.gameObject.SendMessage("OnTriggerEnter", touched);
        other.SendMessage("OnTriggerEnter", car);
    }
}
