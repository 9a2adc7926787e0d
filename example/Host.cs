/*
 * Drives the game from text commands. Run splits a line into words and hands the first word to
 * Command. It then advances the engine one frame unless the command was wait. Commands act as the
 * player or the editor would: they click buttons with the blocking checks a raycast meets, call
 * public methods and set public fields or properties through reflection. The show command prints
 * the object tree with what each part displays. Objects are addressed by GameObject name.
 * FindPrefix splits multi-word names off the front of the arguments. Exceptions from a command are
 * caught in Run and printed, so a failing command is reported rather than thrown to the caller.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays Unity's part for the user: runs one command a line, then a frame, and prints what the
    /// screen would show.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Every command's results and errors are written here; Program passes Console.Out.
        /// </summary>
        private readonly TextWriter _output;
        /// <summary>
        /// Set by the Application.quitting handler registered in the constructor. Program checks it
        /// before reading each line and stops once it is true.
        /// </summary>
        public bool Quit;

        public Host(TextWriter output)
        {
            _output = output;
            Application.quitting += () => Quit = true;
        }

        public void Run(string line)
        {
            // Empty entries are dropped, so extra spaces between words do no harm. A blank line
            // yields no words, runs no command, and still gets a frame below.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Engine.Install();
            try
            {
                if (words.Length > 0) Command(words[0], words.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps an exception thrown by the called method in an outer
                // one. The inner message is printed when there is one, so a method that throws
                // inside Call shows its own message.
                _output.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }

            // wait is the only command that gets no frame after it.
            if (words.Length == 0 || words[0] != "wait") Engine.Frame();
        }

        private void Command(string command, string[] args)
        {
            GameObject target;
            switch (command)
            {
                case "click":
                    // click, enter, exit and show take the whole rest of the line as one name, so
                    // a name with spaces needs no prefix search.
                    Click(Find(string.Join(" ", args)));
                    break;
                case "press":
                case "release":
                    // press and release only set the state of mouse button 0; no object is
                    // addressed.
                    Input.SetMouseButton(0, command == "press");
                    break;
                case "enter":
                    target = Find(string.Join(" ", args));
                    // Handlers run only on an active object, and each IPointerEnterHandler on it
                    // receives a fresh, empty PointerEventData.
                    if (target.activeInHierarchy)
                        foreach (var handler in target.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(new PointerEventData());
                    break;
                case "exit":
                    target = Find(string.Join(" ", args));
                    if (target.activeInHierarchy)
                        foreach (var handler in target.GetComponents<IPointerExitHandler>()) handler.OnPointerExit(new PointerEventData());
                    break;
                case "key":
                    // Key names parse case-insensitively, so escape and Escape both work. An
                    // unknown name throws and is reported by Run.
                    Input.PressKey(Enum.Parse<KeyCode>(args[0], true));
                    break;
                case "call":
                    // call, set and get split the object name off the front of the arguments, and
                    // the remaining words name the method and its arguments.
                    target = FindPrefix(ref args);
                    Call(target, args[0], args.Skip(1).ToArray());
                    break;
                case "set":
                    target = FindPrefix(ref args);
                    // One word after the object sets a Slider or dropdown value; two words set a
                    // named public field or property. For example, set SoundVolume 0.5 moves the
                    // slider.
                    if (args.Length == 1) SetValue(target, args[0]);
                    else SetMember(target, args[0], args[1]);
                    break;
                case "pref":
                    // int.Parse here uses the current culture, unlike the invariant float parse
                    // for wait.
                    PlayerPrefs.SetInt(args[0], int.Parse(args[1]));
                    break;
                case "wait":
                    Engine.Wait(float.Parse(args[0], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    if (args.Length > 0) Show(Find(string.Join(" ", args)).transform, 0);
                    else
                    {
                        // With no name, prints the screen state and then each root object.
                        // FindObjectsOfType is called here without the include-inactive flag that
                        // Find passes.
                        _output.WriteLine($"Screen {Screen.width}x{Screen.height} {(Screen.fullScreen ? "full screen" : "windowed")}");
                        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                            if (go.transform.parent == null) Show(go.transform, 0);
                    }

                    break;
                case "get":
                    target = FindPrefix(ref args);
                    // Member reads the current value, and Describe renders lists in brackets.
                    _output.WriteLine(Describe(Member(target, args[0], out _, out _)));
                    break;
                case "prefs":
                    foreach (var pref in PlayerPrefs.All()) _output.WriteLine(pref.Key + " = " + pref.Value);
                    break;
                default:
                    _output.WriteLine("Unknown command: " + command);
                    break;
            }
        }

        /// <summary>The first active object of that name, else any.</summary>
        public static GameObject Find(string name)
        {
            // Inactive objects are searched too, so an inactive object can still be found and then
            // set or called. With no match, Run prints the ArgumentException.
            var all = UnityEngine.Object.FindObjectsOfType<GameObject>(true).Where(go => go.name == name).ToArray();
            if (all.Length == 0) throw new ArgumentException("No object named " + name);
            return all.FirstOrDefault(go => go.activeInHierarchy) ?? all[0];
        }

        /// <summary>The longest run of leading words that names an object; args keeps the rest.</summary>
        private static GameObject FindPrefix(ref string[] args)
        {
            // n starts one short of the full length, so at least one word always remains for the
            // member or method name. With a single argument the loop never runs and the error
            // below is thrown. For example, [SoundVolume, value, 0.5] first tries "SoundVolume
            // value", then matches SoundVolume at n = 1 and leaves [value, 0.5].
            for (int n = args.Length - 1; n > 0; n--)
            {
                var name = string.Join(" ", args.Take(n));
                if (UnityEngine.Object.FindObjectsOfType<GameObject>(true).Any(go => go.name == name))
                {
                    args = args.Skip(n).ToArray();
                    // Find repeats the search so that the active-first choice also applies to the
                    // prefix.
                    return Find(name);
                }
            }

            throw new ArgumentException("No object named " + string.Join(" ", args));
        }

        /// <summary>The EventSystem's click: an interactable, active button that nothing above blocks.</summary>
        private void Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            // A missing Button, a non-interactable one or an inactive object blocks at once, and
            // the loop below is skipped.
            var blocked = button == null || !button.interactable || !go.activeInHierarchy;
            // Walks from the object itself up to the root and stops at the first blocker. A
            // blocker is a CanvasGroup that blocks no raycasts or is not interactable, or a
            // disabled GraphicRaycaster. For example, a panel made by Scene's Hidden blocks every
            // button under it, and FinishPanel blocks itself while its raycaster is disabled.
            for (var t = go.transform; t != null && !blocked; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                var raycaster = t.GetComponent<GraphicRaycaster>();
                blocked = group != null && (!group.blocksRaycasts || !group.interactable) || raycaster != null && !raycaster.enabled;
            }

            // A blocked click only prints a line; no listener runs.
            if (blocked) _output.WriteLine(go.name + " can't be clicked");
            else button.onClick.Invoke();
        }

        /// <summary>A public method of the object or a component on it, as a listener wired in the scene calls it.</summary>
        private static void Call(GameObject go, string method, string[] args)
        {
            // The GameObject is tried first, then its components in order, and within each the
            // public methods of that name in reflection order. The first method whose arguments
            // fit is invoked, and the search ends there.
            foreach (var target in Targets(go))
            {
                foreach (var info in target.GetType().GetMethods().Where(m => m.Name == method))
                {
                    var parameters = info.GetParameters();
                    // An overload is skipped when there are more words than parameters or fewer
                    // than its required ones. Omitted optional parameters take their declared
                    // defaults.
                    if (args.Length > parameters.Length || args.Length < parameters.Count(p => !p.IsOptional)) continue;
                    var values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                    // A word that Parse cannot convert rules out this overload. For example, the
                    // word 3 passes over a bool overload and can still match an int one.
                    if (values.Contains(Invalid)) continue;
                    info.Invoke(target, values);
                    return;
                }
            }

            throw new ArgumentException("No method " + method + " fits on " + go.name);
        }

        private static void SetValue(GameObject go, string value)
        {
            var slider = go.GetComponent<Slider>();
            // A Slider on the object takes precedence; otherwise the object's TMP_Dropdown takes
            // the integer as its index.
            if (slider != null) slider.value = (float)Parse(value, typeof(float));
            else go.GetComponent<TMP_Dropdown>().value = int.Parse(value);
        }

        /// <summary>A public field or property, as the editor's inspector sets it.</summary>
        private static void SetMember(GameObject go, string name, string value)
        {
            // Member locates the owner and also reads the current value, which is discarded here,
            // so the getter runs before the write.
            Member(go, name, out var member, out var owner);
            var type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
            var parsed = Parse(value, type);
            // The sentinel is compared by reference, so a parsed false or 0 is not taken for a
            // failure.
            if (parsed == Invalid) throw new ArgumentException(value + " is no " + type.Name);
            if (member is FieldInfo field) field.SetValue(owner, parsed);
            else ((PropertyInfo)member).SetValue(owner, parsed);
        }

        private static object Member(GameObject go, string name, out MemberInfo member, out object target)
        {
            foreach (var owner in Targets(go))
            {
                target = owner;
                // On each owner a public field is looked up before a property of the same name.
                // The first owner that has either wins.
                member = (MemberInfo)target.GetType().GetField(name) ?? target.GetType().GetProperty(name);
                if (member == null) continue;
                return member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
            }

            throw new ArgumentException("No member " + name + " on " + go.name);
        }

        private static object[] Targets(GameObject go)
        {
            // The GameObject comes first, so its own members and methods shadow same-named ones on
            // its components.
            return new object[] { go }.Concat(go.GetComponents<Component>()).ToArray();
        }

        /// <summary>
        /// A unique sentinel for a failed parse, distinct from every real value including null.
        /// </summary>
        private static readonly object Invalid = new object();

        /// <summary>
        /// Only string, enum, int, float and bool convert. Any other type yields Invalid, so
        /// members and parameters of other types cannot be reached from a command. Enum names match
        /// case-insensitively. Floats use the invariant culture, so 0.5 always means one half,
        /// while ints use the current culture.
        /// </summary>
        private static object Parse(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.TryParse(type, text, true, out var e) ? e : Invalid;
            if (type == typeof(int)) return int.TryParse(text, out var i) ? i : Invalid;
            if (type == typeof(float)) return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : Invalid;
            if (type == typeof(bool)) return bool.TryParse(text, out var b) ? b : Invalid;
            return Invalid;
        }

        private static string Describe(object value)
        {
            // A string is an IEnumerable of chars, so it is tested first and printed as text. null
            // and other non-lists go through Convert.ToString.
            if (value is string || !(value is IEnumerable list)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            // Lists recurse, so a list holding the int array {1, 2} prints as [[1, 2]].
            return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        }

        /// <summary>Each active object under the transform, with what it shows.</summary>
        private void Show(Transform transform, int depth)
        {
            var go = transform.gameObject;
            var line = new string(' ', depth * 2) + go.name;
            // An inactive object is printed with the marker only when it is where Show started.
            // Below that, it and its whole subtree are left out.
            if (!go.activeInHierarchy)
            {
                if (depth == 0) _output.WriteLine(line + " (inactive)");
                return;
            }

            // Each matched component appends a fragment, in component order. A Button appears only
            // when it is not interactable, and components of other types add nothing.
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Image image:
                        line += $" [image {image.sprite?.name ?? "none"} {image.color}{(image.enabled ? "" : " off")}]";
                        break;
                    case TextMeshProUGUI text:
                        line += $" \"{text.text}\"{(text.enabled ? "" : " off")}";
                        break;
                    case CanvasGroup group:
                        line += $" alpha={group.alpha.ToString("0.##", CultureInfo.InvariantCulture)}";
                        break;
                    case Button button when !button.interactable:
                        line += " (not interactable)";
                        break;
                    case AudioSource source:
                        line += $" [audio {source.clip?.name ?? "none"} {(source.isPlaying ? "playing" : "stopped")}{(source.loop ? " loop" : "")}{(source.mute ? " muted" : "")} volume={source.volume.ToString("0.##", CultureInfo.InvariantCulture)} one-shots={source.oneShots.Count}{(source.oneShots.Count > 0 ? " last=" + source.oneShots[^1].clip.name : "")}]";
                        break;
                }
            }

            // Only the x scale is printed, and only when the scale differs from one; a half-size
            // object prints scale=0.5.
            if (transform.localScale != Vector3.one) line += " scale=" + transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
            _output.WriteLine(line);
            // Each level of depth indents the line by two more spaces.
            foreach (Transform child in transform) Show(child, depth + 1);
        }
    }
}
