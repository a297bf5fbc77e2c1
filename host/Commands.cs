// The typed commands of the host: look at the scene, call what its buttons call, feed input, run time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each command is handled by Run without any state of its own, so commands can be sent one at
    /// a time. Those that change the scene (call, set, key and touch) finish with a single
    /// EngineLoop.Step, so the next command already sees their effect.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Run prints this text for an unknown command. Need also uses it as the message of its
        /// ArgumentException, so a command with too few words prints "error: commands: ...".
        /// </summary>
        const string Usage = "commands: scene | tree [path] | call <path or Type> <Method> [args] | set <path> <value> | key <KeyCode> | touch <x> <y> | wait <seconds> | prefs | quit";

        /// <summary>Runs one command line, writing what it shows to output. Errors are written, not thrown.</summary>
        public static void Execute(string line, TextWriter output)
        {
            // A blank line or a line that holds only a # comment gives no words, and nothing is
            // written.
            List<string> words = Split(line);
            if (words.Count == 0) return;
            try
            {
                // The first word picks the command, matched case-sensitively, and the remaining
                // words become its arguments.
                Run(words[0], words.Skip(1).ToArray(), output);
            }
            catch (TargetInvocationException e)
            {
                // Methods run through reflection have their exceptions wrapped. Writing the inner
                // exception shows the called method's own error and stack instead of the wrapper.
                output.WriteLine(e.InnerException);
            }
            catch (ArgumentException e)
            {
                // Errors raised on purpose here (missing arguments, unknown objects, no fitting
                // method) and Enum.Parse failures print as a one-line message.
                output.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                // Anything else, such as a FormatException from Number("abc") or
                // bool.Parse("yes"), is printed in full with its stack trace.
                output.WriteLine(e);
            }
        }

        static void Run(string command, string[] args, TextWriter output)
        {
            switch (command)
            {
                case "scene":
                    output.WriteLine(SceneManager.GetActiveScene().name);
                    break;
                case "tree":
                    if (args.Length == 0)
                    {
                        // Every scene root is passed in, and Tree itself skips the inactive ones.
                        foreach (GameObject root in Build.SceneRoots()) Tree(root, 0, output);
                    }
                    else
                    {
                        GameObject go = Object(args[0]);
                        // Tree prints nothing for an inactive object, so this branch still
                        // confirms that the path exists.
                        if (go.activeInHierarchy) Tree(go, 0, output);
                        else output.WriteLine(go.name + " (inactive)");
                    }
                    break;
                case "call":
                    // Words after the method name become its arguments; Call checks that their
                    // count and types fit.
                    Need(args, 2);
                    Call(args[0], args[1], args.Skip(2).ToArray(), output);
                    EngineLoop.Step();
                    break;
                case "set":
                    Need(args, 2);
                    Set(Object(args[0]), args[1]);
                    EngineLoop.Step();
                    break;
                case "key":
                    Need(args, 1);
                    // Key names are matched ignoring case, so "space" gives KeyCode.Space. An
                    // unknown name throws ArgumentException, which is reported as an error.
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                    EngineLoop.Step();
                    break;
                case "touch":
                    Need(args, 2);
                    Input.Touch(Number(args[0]), Number(args[1]));
                    EngineLoop.Step();
                    break;
                case "wait":
                    Need(args, 1);
                    // Run is given seconds of engine time, and no separate Step follows.
                    EngineLoop.Run(Number(args[0]));
                    break;
                case "prefs":
                    Prefs(output);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    output.WriteLine(Usage);
                    break;
            }
        }

        static void Need(string[] args, int count)
        {
            // Only a minimum count is checked. Extra words are ignored by the commands that take a
            // fixed number.
            if (args.Length < count) throw new ArgumentException(Usage);
        }

        static float Number(string word)
        {
            // The invariant culture keeps '.' as the decimal point on any device locale, so "0.5"
            // parses and "0,5" fails.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>Words split at spaces; "double quotes" keep spaces in one word.</summary>
        static List<string> Split(string line)
        {
            // A null word means the scanner is between words. A builder is started by the first
            // character or quote of a word, so an empty pair of quotes still yields an empty word.
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            // Example: call Panel SetName "Big Fish" gives four words, call, Panel, SetName and
            // Big Fish, and the quotes are dropped.
            foreach (char c in line ?? "")
            {
                // A word that starts with # begins a comment, to the end of the line.
                if (c == '#' && word == null && !quoted) break;
                if (c == '"')
                {
                    // A quote only toggles the mode and can sit inside a word, so ab"c d" gives
                    // abc d. An unclosed quote keeps the rest of the line as one word.
                    quoted = !quoted;
                    word = word ?? new StringBuilder();
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (word != null) words.Add(word.ToString());
                    word = null;
                }
                else
                {
                    (word = word ?? new StringBuilder()).Append(c);
                }
            }
            // The last word has no trailing space to end it, so it is added here.
            if (word != null) words.Add(word.ToString());
            return words;
        }

        static GameObject Object(string path)
        {
            // The host's own lookup is tried first. GameObject.Find is the fallback, and it only
            // finds active objects.
            GameObject go = Build.Find(path) ?? GameObject.Find(path);
            if (go == null) throw new ArgumentException("no object " + path);
            return go;
        }

        static void Tree(GameObject go, int depth, TextWriter output)
        {
            // An inactive object hides its whole subtree, children included.
            if (!go.activeInHierarchy) return;
            List<string> parts = new List<string>();
            foreach (Component c in Components(go))
            {
                // Every GameObject has a Transform, so listing it would add noise to every line.
                if (!(c is Transform)) parts.Add(Describe(c));
            }
            // Each level indents two spaces. A child with a Text reading Hi prints as two spaces,
            // its name and [Text "Hi"].
            output.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? " [" + string.Join(", ", parts) + "]" : ""));
            for (int i = 0; i < go.transform.childCount; i++) Tree(go.transform.GetChild(i).gameObject, depth + 1, output);
        }

        static Component[] Components(GameObject go)
        {
            // Inactive objects are included, and the filter keeps only components on this object
            // itself, in the order Unity returns them.
            return go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go).ToArray();
        }

        static string Describe(Component c)
        {
            string type = c.GetType().Name;
            // Newlines are escaped so that each object stays on one output line.
            if (c is Text text) return type + " \"" + text.text.Replace("\n", "\\n") + "\"";
            if (c is Toggle toggle) return type + " isOn=" + toggle.isOn;
            if (c is Slider slider) return type + " value=" + slider.value.ToString(CultureInfo.InvariantCulture);
            if (c is InputField field) return type + " \"" + field.text + "\"";
            if (c is Button button) return type + " interactable=" + button.interactable;
            return type;
        }

        static void Set(GameObject go, string value)
        {
            // If an object has several of these, InputField wins over Toggle, and Toggle wins over
            // Slider.
            InputField field = go.GetComponent<InputField>();
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            if (field != null)
            {
                field.text = value;
                // Setting text from code does not raise onEndEdit, so it is invoked here to run
                // what finishing an edit in the field would run.
                field.onEndEdit.Invoke(field.text);
            }
            else if (toggle != null) toggle.isOn = bool.Parse(value);
            else if (slider != null) slider.value = Number(value);
            else throw new ArgumentException(go.name + " has no InputField, Toggle or Slider");
        }

        /// <summary>Calls a public method of a component found by object path, or by type name (FindObjectOfType).</summary>
        static void Call(string target, string method, string[] args, TextWriter output)
        {
            // The target is tried both as an object path and as a full type name, and both may
            // match.
            GameObject go = Build.Find(target) ?? GameObject.Find(target);
            List<Component> components = go != null ? Components(go).ToList() : new List<Component>();
            Type type = FindType(target);
            if (type != null)
            {
                // FindObjectOfType only sees active objects, so a search through inactive ones
                // follows. Types that are not components get no instance and offer only static
                // methods.
                Component found = typeof(Component).IsAssignableFrom(type) ? (Component)UnityEngine.Object.FindObjectOfType(type) ?? FindInactive(type) : null;
                if (found != null) components.Add(found);
            }
            if (go == null && type == null) throw new ArgumentException("no object or component type " + target);
            // A type with no object in the scene still offers its static methods.
            List<(Type, Component)> targets = components.Select(c => (c.GetType(), c)).ToList();
            if (type != null) targets.Add((type, null));
            foreach ((Type owner, Component c) in targets)
            {
                foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                {
                    // The first method with this name whose parameters fit the words is invoked.
                    // Instance methods are skipped when there is no component to call them on.
                    if (m.Name != method || (c == null && !m.IsStatic) || !Fits(m.GetParameters(), args, out object[] values)) continue;
                    object result = m.Invoke(m.IsStatic ? null : c, values);
                    if (m.ReturnType != typeof(void))
                        output.WriteLine(result is UnityEngine.Object || result != null && result.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object) ? result : Newtonsoft.Json.JsonConvert.SerializeObject(result));
                    // Only one method is called, even if later overloads or components would also
                    // fit.
                    return;
                }
            }
            throw new ArgumentException("no public method " + method + " taking " + args.Length + " argument(s) on " + target);
        }

        static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Assembly.GetType needs the namespace-qualified name, and the first assembly
                // holding that name wins.
                Type type = assembly.GetType(name);
                if (type != null) return type;
            }
            return null;
        }

        static Component FindInactive(Type type)
        {
            foreach (GameObject root in Build.SceneRoots())
            {
                foreach (Component c in root.GetComponentsInChildren<Component>(true))
                {
                    // IsInstanceOfType also matches subclasses. The first match in scene-root and
                    // hierarchy order is returned.
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        static bool Fits(ParameterInfo[] parameters, string[] args, out object[] values)
        {
            values = new object[parameters.Length];
            // More words than parameters rule out this overload.
            if (args.Length > parameters.Length) return false;
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i >= args.Length)
                {
                    if (!parameters[i].IsOptional) return false;
                    // Trailing parameters without a word take their defaults. With M(int a, float
                    // b = 1) and the words ["3"], the values become [3, 1f].
                    values[i] = parameters[i].DefaultValue;
                    continue;
                }
                try
                {
                    values[i] = Parse(args[i], parameters[i].ParameterType);
                }
                catch (Exception)
                {
                    // Any parse failure, including an unknown object path, only rejects this
                    // overload so the next one can be tried. If none fits, the "no public method"
                    // error is reported.
                    return false;
                }
            }
            return true;
        }

        static object Parse(string word, Type type)
        {
            if (type == typeof(string)) return word;
            if (type.IsEnum) return Enum.Parse(type, word, true);
            if (type == typeof(GameObject)) return Object(word);
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = Object(word).GetComponent(type);
                if (c == null) throw new ArgumentException(word + " has no " + type.Name);
                return c;
            }
            // Other types go through Convert with the invariant culture, so "1.5" fits a float but
            // not an int.
            return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        static void Prefs(TextWriter output)
        {
            // The prefs are saved first so the file on disk shows the current values.
            PlayerPrefs.Save();
            // Without GAME_PREFS set, the path is relative to the working directory. A missing
            // file prints nothing.
            string path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "player.prefs";
            if (File.Exists(path)) output.Write(File.ReadAllText(path));
        }
    }
}
