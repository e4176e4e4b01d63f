/*
 * Runs the game as a console program. Command-line options become environment variables, which
 * ReadSettings copies into StandIn settings; Boot then adds earlier players through PlayFab,
 * registers both scenes and loads one. Each input line is echoed and run as a command. Input
 * commands set the mouse position and button state, notify every TouchSurface and advance Engine
 * frames, so the game has reacted before the next line is read. click and call find objects by
 * name or path and invoke a button, or a permitted method through reflection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: takes the stand-ins' settings, registers and loads the game's scene, runs the
/// frame loop and reads the player's typed commands from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// A drag or move is spread over 12 frames.
    /// </summary>
    private const int k_DragFrames = 12;

    /// <summary>
    /// Returns 2 on an unknown option before anything loads, and 0 when input ends or a quit is
    /// requested. An option given last gets a null value, which removes that environment variable.
    /// </summary>
    public static int Main(string[] i_Args)
    {
        string scene = GameScene.k_Name;
        for (int i = 0; i < i_Args.Length; i++)
        {
            string value = i + 1 < i_Args.Length ? i_Args[i + 1] : null;
            switch (i_Args[i])
            {
                case "--data": Environment.SetEnvironmentVariable("BOWLING_DATA", value); i++; break;
                case "--platform": Environment.SetEnvironmentVariable("BOWLING_PLATFORM", value); i++; break;
                case "--remote": Environment.SetEnvironmentVariable("BOWLING_REMOTE_SETTINGS", value); i++; break;
                case "--facebook": Environment.SetEnvironmentVariable("BOWLING_FACEBOOK_ACCOUNT", value); i++; break;
                case "--googleplay": Environment.SetEnvironmentVariable("BOWLING_GOOGLEPLAY_ACCOUNT", value); i++; break;
                case "--gamecenter": Environment.SetEnvironmentVariable("BOWLING_GAMECENTER_ACCOUNT", value); i++; break;
                case "--players": Environment.SetEnvironmentVariable("BOWLING_PLAYERS", value); i++; break;
                case "--seed": Environment.SetEnvironmentVariable("BOWLING_SEED", value); i++; break;
                // Takes no value, so the next argument is not skipped.
                case "--prototypes": scene = PrototypeScene.k_Name; break;
                default: Console.WriteLine("Unknown option " + i_Args[i]); return 2;
            }
        }
        ReadSettings();
        Boot(scene);
        string line = null;
        // Each line is echoed with "> " before its output.
        while (!Engine.IsQuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Execute(line));
        }
        return 0;
    }

    /// <summary>The stand-ins' settings from the environment (the options above set it too).</summary>
    public static void ReadSettings()
    {
        // An unset variable keeps DataPath's current value.
        StandIn.DataPath = Environment.GetEnvironmentVariable("BOWLING_DATA") ?? StandIn.DataPath;
        // Any value other than "iphone", including none, selects Android.
        StandIn.Platform = Environment.GetEnvironmentVariable("BOWLING_PLATFORM") == "iphone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
        StandIn.RemoteSettingsFile = Environment.GetEnvironmentVariable("BOWLING_REMOTE_SETTINGS");
        StandIn.FacebookAccount = Environment.GetEnvironmentVariable("BOWLING_FACEBOOK_ACCOUNT");
        StandIn.GooglePlayAccount = Environment.GetEnvironmentVariable("BOWLING_GOOGLEPLAY_ACCOUNT");
        StandIn.GameCenterAccount = Environment.GetEnvironmentVariable("BOWLING_GAMECENTER_ACCOUNT");
        // Random is reseeded only for a parseable seed.
        if (int.TryParse(Environment.GetEnvironmentVariable("BOWLING_SEED"), out int seed))
        {
            UnityEngine.Random.InitState(seed);
        }
    }

    /// <summary>Registers the scenes and loads one, then runs its first frame.</summary>
    public static void Boot(string i_Scene = GameScene.k_Name)
    {
        // Reset comes first so players are added and scenes registered into fresh engine state.
        Engine.Reset();
        // Other players of the title (NAME:BEST,...), there before this player comes.
        foreach (string player in (Environment.GetEnvironmentVariable("BOWLING_PLAYERS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            // An entry such as "A:120" gives name A and best 120. An entry without a colon or with
            // a non-number best throws here, uncaught.
            AddPlayer(player.Split(':')[0], int.Parse(player.Split(':')[1]));
        }
        SceneManager.Register(GameScene.k_Name, GameScene.Build);
        SceneManager.Register(PrototypeScene.k_Name, PrototypeScene.Build);
        SceneManager.LoadScene(i_Scene);
        Engine.Frame();
    }

    /// <summary>
    /// Another player of the title, through the game's own custom-ID login: a display name and a
    /// best, then the session is left.
    /// </summary>
    public static void AddPlayer(string i_Name, int i_Best)
    {
        // The callback sets the name and statistic after login. Running 0.1 s gives the login and
        // callback time to happen before the credentials are cleared for the next player.
        new PlayFabHelper().LoginPlayFab(i_Name, i_Result =>
        {
            PlayFabHelper.UpdateDisplayName(i_Name);
            new PlayFabHelper().UpdatePlayerStatistics(SocialManager.k_LeaderboardName, i_Best);
        }, null);
        Engine.RunSeconds(0.1f);
        PlayFab.PlayFabClientAPI.ForgetAllCredentials();
    }

    /// <summary>Runs one typed command and returns what it printed for the player.</summary>
    public static string Execute(string i_Line)
    {
        // Arguments are split on single spaces. A missing argument throws
        // IndexOutOfRangeException, which becomes "Bad command"; "tap 100", for example, lacks
        // words[2].
        string[] words = i_Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        try
        {
            switch (words[0])
            {
                case "tap":
                    press(number(words[1]), number(words[2]));
                    release();
                    return string.Empty;
                case "drag":
                    drag(number(words[1]), number(words[2]), number(words[3]), number(words[4]));
                    return string.Empty;
                case "press":
                    press(number(words[1]), number(words[2]));
                    return string.Empty;
                case "move":
                    // Starts from wherever the mouse already is, so a move follows a press or an
                    // earlier move.
                    move(Input.mousePosition.x, Input.mousePosition.y, number(words[1]), number(words[2]));
                    return string.Empty;
                case "release":
                    release();
                    return string.Empty;
                case "key":
                    // An unknown key name throws ArgumentException, which is reported as a bad
                    // command.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Engine.Frame();
                    return string.Empty;
                case "wait":
                    Engine.RunSeconds(number(words[1]));
                    return string.Empty;
                case "click":
                    return click(string.Join(" ", words.Skip(1)));
                case "call":
                    return call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                case "screen":
                    return ScreenReport.Describe();
                case "quit":
                    Application.Quit();
                    return string.Empty;
                default:
                    return "Unknown command: " + words[0] + Environment.NewLine;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException || e is TargetInvocationException)
        {
            return "Bad command: " + i_Line + " (" + (e.InnerException ?? e).Message + ")" + Environment.NewLine;
        }
    }

    private static float number(string i_Text)
    {
        // Invariant culture makes "1.5" parse the same in every locale.
        return float.Parse(i_Text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Every TouchSurface gets OnDown whatever the point, and one frame runs so the press is seen.
    /// </summary>
    private static void press(float i_X, float i_Y)
    {
        Input.SetMousePosition(new Vector3(i_X, i_Y, 0f));
        Input.PressMouse(0);
        foreach (TouchSurface surface in UnityEngine.Object.FindObjectsOfType<TouchSurface>())
        {
            surface.OnDown.Invoke();
        }
        Engine.Frame();
    }

    /// <summary>
    /// Mirrors press: releases the button, sends OnUp to every TouchSurface and runs one frame.
    /// </summary>
    private static void release()
    {
        Input.ReleaseMouse(0);
        foreach (TouchSurface surface in UnityEngine.Object.FindObjectsOfType<TouchSurface>())
        {
            surface.OnUp.Invoke();
        }
        Engine.Frame();
    }

    private static void drag(float i_X1, float i_Y1, float i_X2, float i_Y2)
    {
        press(i_X1, i_Y1);
        move(i_X1, i_Y1, i_X2, i_Y2);
        release();
    }

    /// <summary>Moves the held touch to X2 Y2 over a few frames.</summary>
    private static void move(float i_X1, float i_Y1, float i_X2, float i_Y2)
    {
        // t runs from 1/12 to 1, so the first frame has already moved and the last lands exactly
        // on the target; from (0, 0) to (120, 0) the steps are 10 each.
        for (int i = 1; i <= k_DragFrames; i++)
        {
            float t = (float)i / k_DragFrames;
            Input.SetMousePosition(new Vector3(i_X1 + (i_X2 - i_X1) * t, i_Y1 + (i_Y2 - i_Y1) * t, 0f));
            Engine.Frame();
        }
    }

    /// <summary>Finds a live object by name or by a path of names, active or not.</summary>
    public static GameObject Find(string i_Name, Func<Transform, bool> i_Filter = null)
    {
        // "A/B/C" matches an object named C whose parent is B and grandparent A; the path need not
        // reach the root. Active matches come before inactive ones, and among those the discovery
        // order is kept; null is returned when nothing matches.
        string[] path = i_Name.Split('/');
        return UnityEngine.Object.FindObjectsOfType<Transform>(true)
            .Where(t => t.name == path[path.Length - 1] && matchesPath(t, path) && (i_Filter == null || i_Filter(t)))
            .OrderByDescending(t => t.gameObject.activeInHierarchy)
            .Select(t => t.gameObject)
            .FirstOrDefault();
    }

    /// <summary>
    /// Walks up from the leaf, one name per parent; running out of parents before the path ends
    /// fails the match.
    /// </summary>
    private static bool matchesPath(Transform i_Transform, string[] i_Path)
    {
        Transform current = i_Transform;
        for (int i = i_Path.Length - 1; i >= 0; i--)
        {
            if (current == null || current.name != i_Path[i])
            {
                return false;
            }
            current = current.parent;
        }
        return true;
    }

    private static string click(string i_Name)
    {
        // The filter keeps a same-named object without a Button from shadowing the button.
        GameObject target = Find(i_Name, t => t.GetComponent<Button>() != null);
        Button button = target != null ? target.GetComponent<Button>() : null;
        if (button == null)
        {
            return "No button named " + i_Name + Environment.NewLine;
        }
        // A button is clicked only if active in the hierarchy, enabled and interactable; otherwise
        // it is refused with a message.
        if (!target.activeInHierarchy || !button.enabled || !button.interactable)
        {
            return i_Name + " can't be clicked now" + Environment.NewLine;
        }
        button.onClick.Invoke();
        Engine.Frame();
        return string.Empty;
    }

    /// <summary>The game's public calls that no screen and no script makes.</summary>
    private static readonly string[] k_UncalledMethods = { "LevelManager.ResetPrevLevel", "DataManager.Clear", "DataManager.GetDataTypesInt", "DataManager.GetDataTypesString", "DataManager.GetAvatars", "GameManager.Remember", "LoginHandler.LogOut" };

    /// <summary>An editor button ([ContextMenu] or EasyEditor's [Inspector]) or one of the uncalled public calls.</summary>
    private static bool isCallable(MethodInfo i_Method)
    {
        // Matched by the declaring type's short name, so an inherited method counts under its base
        // class's name.
        return i_Method.IsDefined(typeof(ContextMenu)) || i_Method.IsDefined(typeof(EasyEditor.InspectorAttribute))
            || k_UncalledMethods.Contains(i_Method.DeclaringType.Name + "." + i_Method.Name);
    }

    /// <summary>Calls an editor button or one of the game's uncalled public calls on the object.</summary>
    private static string call(string i_Name, string i_Method, string i_Argument)
    {
        // Two words go to a method of two parameters (GameManager.Remember KEY VALUE) if there is one.
        string[] words = i_Argument == null ? new string[0] : i_Argument.Split(' ', 2);
        // Object names take priority: a static class of the same name is used only when no object
        // is found. The static method must then take no parameter for no argument, or exactly one.
        GameObject target = Find(i_Name);
        Type staticClass = typeof(GameManager).Assembly.GetType(i_Name);
        MethodInfo staticMethod = staticClass?.GetMethod(i_Method, BindingFlags.Static | BindingFlags.Public);
        if (target == null && staticMethod != null && isCallable(staticMethod) && staticMethod.GetParameters().Length == (i_Argument == null ? 0 : 1))
        {
            // A static class of the game (e.g. LoginHandler LogOut), as code the scene runs would call it.
            return invoke(staticMethod, null, words, i_Argument);
        }
        if (target == null)
        {
            return (staticClass != null ? "No method " + i_Method + " on " : "No object named ") + i_Name + Environment.NewLine;
        }
        // Scripts are tried in component order, and the first with a matching method wins.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // Methods with more parameters are tried first. A method matches if it has two
            // parameters for two words, or if its required parameters fit the words and it has a
            // parameter when any words were given. "a b c" splits into "a" and "b c", so M(x, y)
            // gets those two and M(s) would get the whole text.
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == i_Method && isCallable(m)).OrderByDescending(m => m.GetParameters().Length)
                .FirstOrDefault(m => m.GetParameters().Length == 2 && words.Length == 2
                    || m.GetParameters().Count(p => !p.IsOptional) <= words.Length && m.GetParameters().Length >= Math.Min(words.Length, 1));
            if (method != null)
            {
                return invoke(method, script, words, i_Argument);
            }
        }
        return "No method " + i_Method + " on " + i_Name + Environment.NewLine;
    }

    /// <summary>Calls the method with the typed words (optional parameters left at their defaults), runs a frame and prints the result.</summary>
    private static string invoke(MethodInfo i_Method, object i_Target, string[] i_Words, string i_Argument)
    {
        // A generic method takes the typed text as it is: a string.
        if (i_Method.IsGenericMethodDefinition)
        {
            // Every type parameter becomes string.
            i_Method = i_Method.MakeGenericMethod(i_Method.GetGenericArguments().Select(t => typeof(string)).ToArray());
        }
        // Two words are passed separately only to a two-parameter method; otherwise the whole
        // argument is one value, or there are none.
        string[] values = i_Method.GetParameters().Length == 2 && i_Words.Length == 2 ? i_Words : i_Argument == null ? new string[0] : new[] { i_Argument };
        // Parameters beyond the typed values get their declared defaults.
        object[] arguments = i_Method.GetParameters().Select((p, i) => i < values.Length ? convert(values[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = i_Method.Invoke(i_Target, arguments);
        Engine.Frame();
        // Strings are excluded because a string is itself enumerable; other collections print
        // space-separated.
        if (result is System.Collections.IEnumerable items && !(result is string))
        {
            result = string.Join(" ", items.Cast<object>());
        }
        // A null or void result prints nothing.
        return result != null ? result + Environment.NewLine : string.Empty;
    }

    private static object convert(string i_Value, Type i_Type)
    {
        // Enums parse by member name; other types convert with invariant culture, and failures
        // surface as exceptions that Execute reports.
        if (i_Type.IsEnum)
        {
            return Enum.Parse(i_Type, i_Value);
        }
        return Convert.ChangeType(i_Value, i_Type, CultureInfo.InvariantCulture);
    }
}
