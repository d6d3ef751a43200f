// Plays the editor's part: builds the scenes, runs the frames and turns typed lines into clicks and drags.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The step that every command advances; wait splits its time into frames of this length.
    /// </summary>
    const float frame = 1 / 60f;

    /// <summary>Sets the screen and loads the menu, as starting the game does.</summary>
    public static void Open()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        // Must be set before Load, which calls build directly to create the scene's objects.
        Engine.build = Build;
        // Load only constructs the objects; their Start runs at the next Engine.Frame, which Main
        // and the tests call right after.
        Engine.Load("Menu");
    }

    /// <summary>What the scene files would hold; sprites are blank placeholders with a name.</summary>
    static void Build(string scene)
    {
        if (scene == "Game")
        {
            // Constructing any MonoBehaviour adds it to Engine.live, so no reference needs to be
            // kept here.
            new GM { bottle = new Rigidbody2D(), force = 10 };
        }
        else
        {
            new MM
            {
                bottleImages = Enumerable.Range(1, 3).Select(i => new Sprite { name = "bottle" + i }).ToArray(),
                prices = new[] { 0, 200, 500 },
                regimePrices = new[] { 300, 500, 1000 },
                bottleImg = new Image { sprite = new Sprite { name = "bottle1" } },
                costTxt = new Text(),
                buyPnl = new GameObject(),
                moneyTxt = new Text(),
                playBtn = new GameObject(),
                buyRegimeBtns = Enumerable.Range(0, 3).Select(_ => new GameObject()).ToArray(),
                loadingPnl = new GameObject { activeSelf = false },
                CheatsPnl = new GameObject(),
            };
            new LANRIDORFlurry();
            new GBNHZshow();
        }
        // Built in both scenes, so Show finds a SimpleSwipe whichever scene is loaded.
        new Swipe();
        new SimpleSwipe();
    }

    public static void Main()
    {
        Open();
        // This first frame runs each script's Start before Show reads the screen.
        Engine.Frame(frame);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // An empty line leaves w empty, so w[0] throws and the catch reports the line.
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w[0] == "down" || w[0] == "move" || w[0] == "up")
                {
                    Input.mousePosition = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                    // move leaves both flags false; Engine.Frame clears them after the frame, so a
                    // press lasts one frame.
                    Input.buttonDown = w[0] == "down";
                    Input.buttonUp = w[0] == "up";
                    Engine.Frame(frame);
                }
                else if (w[0] == "wait")
                {
                    // A partial frame still runs a whole one, so wait 0.02 runs two frames.
                    for (var t = float.Parse(w[1]); t > 0; t -= frame)
                    {
                        Engine.Frame(frame);
                    }
                }
                else
                {
                    // A button's OnClick: the MM method of that name, with its argument.
                    var m = typeof(MM).GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    // Convert.ChangeType turns each following word into its parameter's type, so
                    // "BuyARegime 1" passes the int 1; an unknown name leaves m null, and that
                    // throw is caught below.
                    m.Invoke(MM.Inst, m.GetParameters().Select((p, i) => Convert.ChangeType(w[i + 1], p.ParameterType)).ToArray());
                    Engine.Frame(frame);
                }
            }
            catch (Exception)
            {
                // continue skips Show, but changes made by the invoked method before it threw are
                // kept.
                Console.WriteLine("can't use: " + line);
                continue;
            }
            Show();
        }
    }

    /// <summary>Prints on one line what the screen shows.</summary>
    static void Show()
    {
        var mm = MM.Inst;
        var ss = MonoBehaviour.FindObjectOfType<SimpleSwipe>();
        // A null MM selects the game's line, which is read from GM; parts that are off print as
        // empty text between the bars.
        var screen = mm == null
            ? $"bottle velocity ({GM.Inst.bottle.velocity.x}, {GM.Inst.bottle.velocity.y}) | canSwipe {GM.Inst.canSwipe}"
            : $"money {mm.moneyTxt.text} | {mm.bottleImg.sprite.name} | {(mm.buyPnl.activeSelf ? "buy for " + mm.costTxt.text : "")}"
                + $"{(mm.playBtn.activeSelf ? "play" : "")} | regime buttons:{string.Concat(mm.buyRegimeBtns.Select((b, i) => b.activeSelf ? " " + i : ""))}"
                + (mm.loadingPnl.activeSelf ? " | loading" : "");
        Console.WriteLine($"{screen} | dx {ss.dx} dy {ss.dy}");
    }
}
