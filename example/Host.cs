// The host's part, as Unity's player would do it: runs frames, moves the turning reels past their
// position triggers, and turns typed commands into clicks, drags, typing and values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeVan;

namespace SlotMakerHost
{
    /// <summary>
    /// Static state shared by all commands: Start makes the server and the scene assets, Run parses
    /// a command and acts on an object, and Frames steps the engine and turns the reels. Scenes
    /// fills pointerHandlers while it builds a scene.
    /// </summary>
    public static class Host
    {
        public static StudioServer.StudioServer server;
        /// <summary>The pointer enter and exit handlers that a scene's Inspector wires to an object.</summary>
        public static Dictionary<GameObject, (Action enter, Action exit)> pointerHandlers = new Dictionary<GameObject, (Action, Action)>();
        /// <summary>
        /// Last reel position sent for each rotor, from 0 to 19. A rotor that stops and spins again
        /// carries on from where it stopped, and a rotor not seen before starts at 0.
        /// </summary>
        static Dictionary<BBRotorController, int> reelPositions = new Dictionary<BBRotorController, int>();

        /// <summary>A fresh start of the game: the server stand-in on a free port, new data assets, scene 0.</summary>
        public static void Start()
        {
            server?.Dispose();
            // Port 0 makes the system choose a free loopback port; the listener stops at once so
            // the server can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new StudioServer.StudioServer(port, Path.Combine(Application.persistentDataPath, "StudioServer"));
            server.Start();
            Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + port);
            // Register replaces the data assets on every call, so each Start begins with blank
            // slot data.
            Scenes.Register();
            SceneManager.LoadScene(0);
            Frames(5);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Frame();
                // The list is taken before any message is sent, so the loop keeps a fixed set of
                // rotors even if a handler changes the scene.
                foreach (BBRotorController rotor in EngineHost.SceneObjects().Select(g => g.GetComponent<BBRotorController>()).Where(r => r != null).ToList())
                {
                    // Only a turning reel advances. BaseSceneChooseSlot builds every animator
                    // disabled, so reels stay still until something enables them.
                    if (rotor._ani.enabled && rotor._ani.speed > 0)
                    {
                        // A rotor seen for the first time gets 0, then one more each frame,
                        // wrapping after 19: (19 + 1) % 20 = 0.
                        int next = reelPositions[rotor] = reelPositions.TryGetValue(rotor, out int p) ? (p + 1) % 20 : 0;
                        Collider receiver = rotor.GetComponentInChildren<BBPosReceiverTrigger>().GetComponent<Collider>();
                        // Reel/Pos_0 to Reel/Pos_19 are the triggers Scenes builds under each
                        // rotor; the receiver's collider is passed as a physics contact would pass
                        // it.
                        rotor.transform.Find("Reel/Pos_" + next).gameObject.SendMessage("OnTriggerEnter", receiver);
                    }
                }
            }
        }

        /// <summary>An active object by name, or by a path below one ("Parent/Child").</summary>
        public static GameObject Find(string name)
        {
            // Splits into at most two parts: "Canvas/Panel/Button" gives "Canvas" and
            // "Panel/Button", and Transform.Find walks the second part.
            string[] parts = name.Split('/', 2);
            GameObject go = GameObject.Find(parts[0]);
            Transform t = go == null || parts.Length == 1 ? go?.transform : go.transform.Find(parts[1]);
            // A child that is inactive, or sits under an inactive parent, gives null just as a
            // missing one does.
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        /// <summary>
        /// Scene, key and acted commands end with five frames so their effects show; wait, prefs,
        /// show, a blank line and an unresolved object return without those frames.
        /// </summary>
        public static void Run(string line)
        {
            // A quoted run is one word without its quotes, so click "Button A" gives click and
            // Button A; otherwise each word is a run of non-space characters.
            List<string> args = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            if (args.Count == 0)
            {
                return;
            }
            string rest = string.Join(" ", args.Skip(1));
            string last = args.Last();
            // The name is every word between the command and the last word: slide
            // SliderPayValueGot (1) 3 names SliderPayValueGot (1) with the value 3. For type, and
            // for two words, the name is the second word alone.
            string target = args.Count > 2 && args[0] != "type" ? string.Join(" ", args.Skip(1).Take(args.Count - 2)) : args.Count > 1 ? args[1] : string.Empty;
            switch (args[0])
            {
                case "scene":
                    if (int.TryParse(rest, out int index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(rest);
                    break;
                case "key":
                    Input.SetKeyUp(Enum.Parse<KeyCode>(rest, true));
                    break;
                case "wait":
                    // Seconds are turned into frames and rounded: wait 1 with a frameTime of 0.02
                    // runs 50 frames, in place of the usual five.
                    Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / EngineHost.frameTime));
                    return;
                case "prefs":
                    // A non-null GetString result is printed; otherwise the float read is printed,
                    // with the int read as its default. An absent key prints (none).
                    Console.WriteLine(rest + " = " + (PlayerPrefs.HasKey(rest) ? PlayerPrefs.GetString(rest, null) ?? PlayerPrefs.GetFloat(rest, PlayerPrefs.GetInt(rest)).ToString(CultureInfo.InvariantCulture) : "(none)"));
                    return;
                case "show":
                    Console.WriteLine(Show(Find(rest) ?? EngineHost.SceneObjects().FirstOrDefault(g => g.name == rest), rest));
                    return;
                default:
                    string name = args[0] == "click" || args[0] == "enter" || args[0] == "exit" ? rest : target;
                    // Only drag falls back to a sprite name: drag cherry trash picks the palette
                    // image showing cherry, since every palette image is named propImage.
                    GameObject go = Find(name) ?? (args[0] == "drag" ? PaletteSymbol(name) : null);
                    if (go == null)
                    {
                        Console.WriteLine("No active object named " + name);
                        return;
                    }
                    // type sends every word after the name; drag with only an object sends null, a
                    // drop onto nothing; every other command sends the last word.
                    Act(args[0], go, args[0] == "type" ? string.Join(" ", args.Skip(2)) : args[0] == "drag" && args.Count == 2 ? null : last);
                    break;
            }
            Frames(5);
        }

        static void Act(string command, GameObject go, string value)
        {
            Selectable control = go.GetComponent<Selectable>();
            // A Selectable that is not interactable refuses every command but click and drag.
            if (command != "click" && command != "drag" && control != null && !control.interactable)
            {
                Console.WriteLine(go.name + " is not interactable");
                return;
            }
            switch (command)
            {
                case "click":
                    foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
                    {
                        h.OnPointerClick(new PointerEventData { pointerEnter = go });
                    }
                    break;
                case "type":
                    InputField field = go.GetComponent<InputField>();
                    if (field.readOnly)
                    {
                        Console.WriteLine(go.name + " is read only");
                        return;
                    }
                    field.text = value;
                    break;
                case "toggle":
                    go.GetComponent<Toggle>().isOn = value == "on";
                    break;
                case "select":
                    go.GetComponent<Dropdown>().value = int.Parse(value);
                    break;
                case "slide":
                    go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "drag":
                    GameObject onto = value == null ? null : Find(value);
                    if (onto == null && value != null)
                    {
                        Console.WriteLine("No active object named " + value);
                        return;
                    }
                    PointerEventData data = new PointerEventData { pointerDrag = go, pointerEnter = go };
                    foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
                    foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
                    // The target is set only after the begin and drag events, so only the end
                    // handlers see it, or see null when the drop is onto nothing.
                    data.pointerEnter = onto;
                    foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
                    break;
                case "enter":
                case "exit":
                    if (pointerHandlers.TryGetValue(go, out var handlers))
                    {
                        (command == "enter" ? handlers.enter : handlers.exit)();
                    }
                    break;
                default:
                    Console.WriteLine("Unknown command " + command);
                    break;
            }
        }

        /// <summary>The palette symbol that shows a sprite, as a player picks the picture they see.</summary>
        static GameObject PaletteSymbol(string sprite)
        {
            // The first match in SceneObjects order wins, so cherry, which is in palettes 2 and 4,
            // resolves to whichever of those images comes first.
            return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.transform.parent != null
                && g.transform.parent.name.StartsWith("PanelToDragSpritesContainer_") && g.GetComponent<Image>()?.sprite?.name == sprite);
        }

        /// <summary>What a player would see of an object.</summary>
        public static string Show(GameObject go, string name)
        {
            if (go == null)
            {
                return "No object named " + name;
            }
            List<string> parts = new List<string> { go.name + ": active=" + go.activeInHierarchy };
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: parts.Add("text=\"" + t.text + "\" color=" + t.color); break;
                    case InputField f: parts.Add("text=\"" + f.text + "\" readOnly=" + f.readOnly); break;
                    case Toggle t: parts.Add("isOn=" + t.isOn); break;
                    case Slider s: parts.Add("value=" + s.value.ToString(CultureInfo.InvariantCulture)); break;
                    case Dropdown d: parts.Add("value=" + d.value); break;
                    case Image i: parts.Add("sprite=" + i.sprite?.name + " color=" + i.color); break;
                    case RawImage r: parts.Add("texture=" + r.texture?.name); break;
                }
                // Kept outside the switch so every Selectable, including Button, which has no case
                // of its own, reports interactable.
                if (c is Selectable sel) parts.Add("interactable=" + sel.interactable);
            }
            if (go.transform.childCount > 0)
            {
                parts.Add("children=" + string.Join(", ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)));
            }
            return string.Join(" ", parts);
        }
    }
}
