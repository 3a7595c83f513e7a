// Stand-in for the device's screen and touch: a text console that reads one command a line.
//   show [path] | click path | send path method [arg] | type path text | drag from to
//   wait seconds | focus true|false | quit
using System;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Internal
{
    public static class Shell
    {
        public static void Run(TextReader input)
        {
            string line;
            while (!Loop.QuitRequested && (line = input.ReadLine()) != null)
                Execute(line);
            Loop.Quit();
        }

        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            Loop.Log("> " + line.Trim());
            string verb = words[0], path = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : null;
            GameObject target = path == null ? null : Loop.Resolve(path);
            switch (verb)
            {
                case "show":
                    foreach (GameObject g in path == null ? Loop.SceneObjects() : target == null ? new GameObject[0] : Loop.Tree(target))
                        if (g.activeInHierarchy) Loop.Log(Describe(g));
                    return;
                case "wait": Loop.Wait(float.Parse(path ?? "0", System.Globalization.CultureInfo.InvariantCulture)); return;
                case "focus": Loop.Focus(path == "true"); return;
                case "quit": Loop.Quit(); return;
            }
            if (target == null) { Loop.Log("no object " + path); return; }
            try { Act(verb, path, rest, target); }
            catch (Exception e) { Loop.Log("Exception: " + e); }
            Loop.RunFrame();
        }

        static void Act(string verb, string path, string rest, GameObject target)
        {
            switch (verb)
            {
                case "click":
                    // Only the named object's own components get the click here, where Unity's
                    // event system passes it up to the nearest parent with a handler; the Button
                    // here is no click handler, so its interactable check and onClick are run
                    // directly.
                    Button button = target.components.OfType<Button>().FirstOrDefault();
                    if (button != null && button.interactable) button.onClick.Invoke();
                    PointerEventData click = new PointerEventData(null);
                    foreach (IPointerClickHandler h in target.components.OfType<IPointerClickHandler>().ToArray()) h.OnPointerClick(click);
                    break;
                case "send":
                    string[] call = (rest ?? "").Split(' ', 2);
                    Component receiver = target.components.FirstOrDefault(c => Loop.Has(c, call[0]));
                    if (receiver == null) Loop.Log("no method " + call[0] + " on " + path);
                    else Loop.Call(receiver, call[0], call.Length > 1 ? call[1] : null);
                    break;
                case "type":
                    InputField input = target.components.OfType<InputField>().FirstOrDefault();
                    if (input != null) input.text = rest ?? "";
                    break;
                case "drag":
                    GameObject to = Loop.Resolve(rest ?? "");
                    PointerEventData e = new PointerEventData(null) { pointerDrag = target };
                    foreach (IBeginDragHandler h in target.components.OfType<IBeginDragHandler>().ToArray()) h.OnBeginDrag(e);
                    foreach (IDragHandler h in target.components.OfType<IDragHandler>().ToArray()) h.OnDrag(e);
                    if (to != null) foreach (IDropHandler h in to.components.OfType<IDropHandler>().ToArray()) h.OnDrop(e);
                    foreach (IEndDragHandler h in target.components.OfType<IEndDragHandler>().ToArray()) h.OnEndDrag(e);
                    break;
                default: Loop.Log("unknown command " + verb); break;
            }
        }

        static string Describe(GameObject g)
        {
            string line = Loop.PathOf(g);
            foreach (Component c in g.components)
            {
                if (c is Text t) line += " [text \"" + t.text + "\"]";
                else if (c is InputField i) line += " [input \"" + i.text + "\"]";
                else if (c is Image im && im.overrideSprite != null) line += " [image " + im.overrideSprite.name + "]";
                else if (c is Button b) line += b.interactable ? " [button]" : " [button off]";
            }
            return line;
        }
    }
}
