// Stands in for the touch screen and Unity's player loop: typed commands tap the game's buttons
// (calling the public methods that buttons, sliders and keys call, through a button a user could
// touch), type on the on-screen keyboard, push server events, run frames in simulated time (Wait)
// and print the screen as a tree of the active objects with their places, labels and sprites. The
// player reads them from the keyboard or a file; tests call Run and Wait directly.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Interprets one text command at a time and drives the simulated engine with it. Each command word
/// goes to a handler that finds scripts by reflection over the active object tree (Find, Collect,
/// Named) and calls their public methods, sets slider values or pushes server events. Game time
/// moves only through Frame, which steps the engine by a fixed 1/30 s, so a command's effects show
/// after a later wait. Show and Log keep counters of what they already printed, so each call
/// reports only what is new. A failing command is caught and printed, and the next line still runs.
/// </summary>
public class Commands
{
    /// <summary>
    /// The engine always advances by this fixed step, whether frames are paced in real time or run
    /// as fast as possible.
    /// </summary>
    public const float FrameSeconds = 1f / 30f;

    public const string Help =
        "tap Type[#n].Method [arg...]  call a public method of the active Type (#n: the n-th active one, from 0);\n" +
        "                              a GameObject/UILabel argument is the object of that name under it; a\n" +
        "                              hidden button, or one whose collider is off, takes no touch\n" +
        "type TEXT                     type TEXT on the open on-screen keyboard and press done\n" +
        "key escape                    press the back key for one frame\n" +
        "slide Type[#n].field VALUE    move that slider to VALUE (0-1); the slider tells Type's OnChange... method\n" +
        "push EVENT [JSON]             server push (EVENT: route or Config name, e.g. onUserList or EVT_USERLIST);\n" +
        "                              without JSON the next body of that event in the replies file\n" +
        "wait SECONDS                  run frames for that long\n" +
        "show [PATH]                   active objects (of PATH, e.g. GroupPopup/PopupInfo[40]) with places @x,y,\n" +
        "                              rot z angles, labels \"text\", sprites [name], tints #rrggbb(aa), <texture>s,\n" +
        "                              sliders =value; then what was played, vibrated, drawn, opened and\n" +
        "                              requested of Facebook\n" +
        "log                           frames the server received since the last log\n" +
        "pause | resume                the app goes to the background / comes back\n" +
        "drop                          the server drops every connection, as a lost network does\n" +
        "link URL                      the Facebook app link the game was opened from (its ?promoCode= is checked\n" +
        "                              at the next lobby refresh)\n" +
        "run FILE                      run the commands of FILE (one a line, # comments)\n" +
        "quit | help\n" +
        "(started as: Player [replies.json] [--commands FILE]; a redirected stdin is read the same way)";

    /// <summary>
    /// Serves pushes, connection drops and the log of received frames.
    /// </summary>
    readonly GameServer.Server server;
    readonly bool realTime;
    readonly TextWriter output;
    /// <summary>
    /// Measures the time since the last frame ended, for real-time pacing in Frame.
    /// </summary>
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// How many sounds, URLs, requests, vibrations and server frames earlier Show and Log calls
    /// already printed, so the next call prints only those that came after.
    /// </summary>
    int soundsShown, urlsShown, requestsShown, vibrationsShown, framesLogged;

    // realTime: a frame takes 1/30 s of real time (the player); otherwise frames run as fast as a
    // short sleep each lets socket replies arrive (tests).
    public Commands(GameServer.Server server, bool realTime = false, TextWriter output = null)
    {
        this.server = server;
        this.realTime = realTime;
        // Without a writer, output goes to the console.
        this.output = output ?? Console.Out;
    }

    // Runs one command line; false after quit.
    public bool Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' do nothing and keep the loop going, which lets
        // command files carry comments.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        // Splits only at the first run of whitespace: "push onUserList {\"a\": 1}" gives the
        // command "push" and the rest, JSON spaces and all.
        string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        try
        {
            switch (words[0])
            {
                case "tap": Tap(rest); break;
                case "type":
                    if (Engine.Keyboard == null)
                    {
                        output.WriteLine("no keyboard is open");
                    }
                    Engine.Type(rest);
                    break;
                case "key":
                    // Key names parse case-insensitively, so "escape" matches KeyCode.Escape.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "slide": Slide(rest); break;
                case "push": Push(rest); break;
                // The invariant culture makes "0.5" read the same on every machine locale.
                case "wait": Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "show": Show(rest); break;
                case "log": Log(); break;
                case "pause": Engine.SendApplicationPause(true); break;
                case "resume": Engine.SendApplicationPause(false); break;
                case "drop": server.DropConnections(); break;
                case "link": Facebook.Unity.FB.AppLinkUrl = rest; break;
                case "run":
                    // Each line is echoed with "> " and run through this same method, so nested
                    // run commands work. A quit inside the file stops the whole chain.
                    foreach (string fileLine in File.ReadAllLines(rest))
                    {
                        output.WriteLine("> " + fileLine);
                        if (!Run(fileLine))
                        {
                            return false;
                        }
                    }
                    break;
                case "quit":
                    Engine.SendApplicationQuit();
                    return false;
                case "help": output.WriteLine(Help); break;
                default: output.WriteLine("unknown command (help lists them)"); break;
            }
        }
        catch (Exception e)
        {
            // Methods called through MethodInfo.Invoke wrap the game's exception, so it is
            // unwrapped to report the game's own error and stack.
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
        // Also returns false when the game itself asked to quit during this command, not only
        // after the quit command.
        return !Engine.QuitRequested;
    }

    // One frame of 1/30 s.
    public void Frame()
    {
        // The step is taken first, so sleeping never delays the frame's own work.
        Engine.Step(FrameSeconds);
        if (realTime)
        {
            // The budget counts from the end of the previous frame, including any command run in
            // between. If 10 ms have passed, (int)(33.33 - 10) = 23 ms of sleep follows; past 33
            // ms there is no sleep.
            int left = (int)(FrameSeconds * 1000 - clock.ElapsedMilliseconds);
            if (left > 0)
            {
                Thread.Sleep(left);
            }
        }
        else
        {
            // A short sleep gives the socket threads a chance to deliver replies before the next
            // frame.
            Thread.Sleep(2);
        }
        // Restarted after sleeping, so the next frame's budget starts from here.
        clock.Restart();
    }

    public void Wait(float seconds)
    {
        // Rounds up to whole frames: 0.05 s / (1/30 s) = 1.5, so two frames run. It stops early
        // once the game requests quit.
        for (int i = (int)Math.Ceiling(seconds / FrameSeconds); i > 0 && !Engine.QuitRequested; i--)
        {
            Frame();
        }
    }

    void Tap(string rest)
    {
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The last dot splits the target from the method, so "GameManager#1.OnClickFold" gives the
        // spec "GameManager#1" and the method "OnClickFold".
        int dot = words[0].LastIndexOf('.');
        Component target = Find(words[0].Substring(0, dot));
        string name = words[0].Substring(dot + 1);
        string[] args = words.Skip(1).ToArray();
        // Overloads are told apart only by argument count. The first public method with that name
        // and count is used.
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new ArgumentException(target.GetType().Name + " has no public " + name + " taking " + args.Length + " argument(s)");
        }
        // The method is reached through its button, where the scene links one (Scenes.Clicks).
        if (Scenes.Clicks.TryGetValue(target.GetType().Name + "." + name, out string fields))
        {
            // Each listed field may hold a GameObject or a component, and either gives the object
            // that receives the touch.
            GameObject[] buttons = fields.Split(' ').Select(f => target.GetType().GetField(f).GetValue(target))
                .Select(b => b as GameObject ?? ((Component)b).gameObject).ToArray();
            // The method runs if at least one of its buttons can take a touch. When none can, the
            // first button's reason is printed and nothing is called.
            if (!buttons.Any(b => Touchable(b) == null))
            {
                output.WriteLine(buttons[0].name + " takes no touch: " + Touchable(buttons[0]));
                return;
            }
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[args.Length];
        // Each argument that names an object is a touch on that object too, so a hidden or
        // switched-off one stops the call before anything is invoked.
        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Argument(target, args[i], ps[i].ParameterType);
            GameObject touched = values[i] as GameObject ?? (values[i] as Component)?.gameObject;
            string why = touched != null ? Touchable(touched) : null;
            if (why != null)
            {
                output.WriteLine(touched.name + " takes no touch: " + why);
                return;
            }
        }
        method.Invoke(target, values);
    }

    // Why a touch on the object reaches nothing (hidden, or its collider off), or null.
    static string Touchable(GameObject go)
    {
        BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
        // Hidden counts through the parents (activeInHierarchy). A missing collider does not block
        // the touch; only one present and disabled does.
        return !go.activeInHierarchy ? "it is hidden" : collider != null && !collider.enabled ? "its collider is off" : null;
    }

    // A GameObject or component argument is the object of that name under the target (else anywhere).
    static object Argument(Component target, string arg, Type type)
    {
        // Plain values such as numbers and strings convert from the text with the invariant
        // culture.
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        // The search looks first in the target's own subtree, then depth-first through every root,
        // and takes the first object with that name.
        GameObject found = Named(target.gameObject, arg) ?? Engine.Roots.Select(r => Named(r, arg)).FirstOrDefault(g => g != null);
        if (found == null)
        {
            throw new ArgumentException("no object named " + arg);
        }
        // For a component type, the result is that component on the found object, which may be
        // null if the object lacks it.
        return type == typeof(GameObject) ? found : (object)found.GetComponent(type);
    }

    static GameObject Named(GameObject go, string name)
    {
        if (go.name == name)
        {
            return go;
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject found = Named(go.transform.GetChild(i).gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    void Slide(string rest)
    {
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int dot = words[0].LastIndexOf('.');
        Component target = Find(words[0].Substring(0, dot));
        // The field is read by name from the target. Setting the slider's value property makes its
        // change notification run.
        object slider = target.GetType().GetField(words[0].Substring(dot + 1)).GetValue(target);
        // The slider tells its script's OnChange… method (linked by the scene builder).
        slider.GetType().GetProperty("value").SetValue(slider, float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    // "Type" or "Type#n": the (n-th) active and enabled component of that type, in tree order.
    public static Component Find(string spec)
    {
        string[] parts = spec.Split('#');
        // The name is looked up first in the game's assembly, then in the UI library's, and must
        // be the full type name.
        Type type = typeof(PumpJackManager).Assembly.GetType(parts[0]) ?? typeof(UILabel).Assembly.GetType(parts[0]);
        if (type == null)
        {
            throw new ArgumentException("no type " + parts[0]);
        }
        // Without '#', the first match is used; "#2" picks the third in depth-first order from the
        // roots.
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        var found = new List<Component>();
        foreach (GameObject root in Engine.Roots)
        {
            Collect(root, type, found);
        }
        if (n >= found.Count)
        {
            throw new ArgumentException("no active " + spec + " (" + found.Count + " active)");
        }
        return found[n];
    }

    static void Collect(GameObject go, Type type, List<Component> found)
    {
        // An inactive object hides its whole subtree, so its children are never collected even if
        // they are active.
        if (!go.activeSelf)
        {
            return;
        }
        Component c = go.GetComponent(type);
        // A disabled script does not count, but its children are still searched.
        if (c != null && (!(c is Behaviour b) || b.enabled))
        {
            found.Add(c);
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Collect(go.transform.GetChild(i).gameObject, type, found);
        }
    }

    void Push(string rest)
    {
        string[] words = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        // A public field of Config with that name supplies the route string. Any other word is
        // used as the route itself.
        FieldInfo constant = typeof(Config).GetField(words[0]);
        string route = constant != null ? (string)constant.GetValue(null) : words[0];
        if (words.Length > 1)
        {
            server.Push(route, words[1]);
        }
        else if (server.PushEvent(route) == null)
        {
            output.WriteLine("no " + route + " body in the replies file");
        }
    }

    void Log()
    {
        List<string> frames = server.Received;
        // Only frames added since the last call are printed, and the count is then saved.
        foreach (string frame in frames.Skip(framesLogged))
        {
            output.WriteLine(frame);
        }
        framesLogged = frames.Count;
    }

    void Show(string path)
    {
        output.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
        if (path.Length > 0)
        {
            // A path that matches nothing prints a notice and skips the sound and URL summary
            // lines.
            GameObject go = ByPath(path);
            if (go == null)
            {
                output.WriteLine("no object " + path);
                return;
            }
            Print(go, 0);
        }
        else
        {
            foreach (GameObject root in Engine.Roots)
            {
                Print(root, 0);
            }
        }
        // Sounds, URLs and requests print only their new entries, and vibrations as the number
        // since the last show. Drawn GUI labels print in full each time.
        output.WriteLine("played: " + string.Join(", ", Engine.Sounds.Skip(soundsShown)));
        output.WriteLine("vibrated: " + (Engine.Vibrations - vibrationsShown));
        output.WriteLine("drawn: " + string.Join(", ", Engine.GuiLabels));
        output.WriteLine("opened: " + string.Join(", ", Engine.OpenedURLs.Skip(urlsShown)));
        output.WriteLine("requested: " + string.Join(", ", Engine.AppRequests.Skip(requestsShown)));
        soundsShown = Engine.Sounds.Count;
        vibrationsShown = Engine.Vibrations;
        urlsShown = Engine.OpenedURLs.Count;
        requestsShown = Engine.AppRequests.Count;
    }

    // "A/B/C" from a root, or any object of that name.
    static GameObject ByPath(string path)
    {
        string[] names = path.Split('/');
        // The first name must be a root. The rest are looked up one level at a time among the
        // children.
        GameObject go = Engine.Roots.FirstOrDefault(r => r.name == names[0]);
        if (go == null)
        {
            // A single name that is not a root falls back to a depth-first search of every root. A
            // longer path with an unknown first name finds nothing.
            return names.Length == 1 ? Engine.Roots.Select(r => Named(r, path)).FirstOrDefault(g => g != null) : null;
        }
        foreach (string name in names.Skip(1))
        {
            Transform child = go.transform.FindChild(name);
            if (child == null)
            {
                return null;
            }
            go = child.gameObject;
        }
        return go;
    }

    static string Number(float v)
    {
        // Up to two decimals with no trailing zeros: 2 prints "2" and 1.5 prints "1.5".
        return v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    }

    static string Hex(float v)
    {
        // Clamped to 0–1 and scaled to a byte: 0.5 gives 127.5, rounded to even as 128, printed
        // "80".
        return ((int)Math.Round(Math.Clamp(v, 0f, 1f) * 255)).ToString("x2");
    }

    void Print(GameObject go, int depth)
    {
        // Scaled to nothing, an object is as hidden as an inactive one.
        Vector3 scale = go.transform.localScale;
        // Only the object's own active flag is checked, because an inactive parent already ends
        // the walk above it.
        if (!go.activeSelf || scale.x == 0f || scale.y == 0f)
        {
            return;
        }
        string line = new string(' ', depth * 2) + go.name;
        Vector3 at = go.transform.localPosition;
        // Places at the origin are left out to keep the tree short.
        if (at.x != 0f || at.y != 0f)
        {
            line += " @" + Number(at.x) + "," + Number(at.y);
        }
        // The z angle of the rotation, from 0 to 360 degrees.
        Quaternion r = go.transform.localRotation;
        // For a turn about z, atan2(z, w) is half the angle in radians, and times 360/π gives
        // degrees. A −90° turn gives −90, then (−90 + 360) % 360 = 270.
        double angle = (Math.Atan2(r.z, r.w) * 360.0 / Math.PI % 360.0 + 360.0) % 360.0;
        // Rounding to one decimal first makes 359.96 count as 360, and so as no rotation.
        if (Math.Round(angle, 1) % 360.0 != 0.0)
        {
            line += " rot " + Number((float)angle);
        }
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            line += " \"" + (label.text ?? "").Replace("\n", "\\n") + "\"";
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            line += " [" + sprite.spriteName + "]";
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        // Pure opaque white is the default and is not printed. Any channel below 1 prints the
        // tint.
        if (widget != null && (widget.color.r < 1f || widget.color.g < 1f || widget.color.b < 1f || widget.color.a < 1f))
        {
            // A tint other than white, as #rrggbb or #rrggbbaa.
            Color c = widget.color;
            // The alpha pair is added only when alpha is below 1, so an opaque red prints
            // "#ff0000".
            line += " #" + Hex(c.r) + Hex(c.g) + Hex(c.b) + (c.a < 1f ? Hex(c.a) : "");
        }
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null && texture.mainTexture != null)
        {
            line += " <texture>";
        }
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            line += " =" + Number(slider.value);
        }
        output.WriteLine(line);
        // Children are printed two spaces deeper, in the order of the transform's children.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
