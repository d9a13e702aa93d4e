// The example's commands: wait, tap, swipe, type, back, show, quit. Taps and swipes do the
// event system's part for UI objects (pointer handlers, bubbling to the nearest parent that handles the
// event, as Unity does for a touch) and the touch screen's part for objects in the world (Input touches at
// their screen point, which the game's own touch code raycasts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Baikoh.Example
{
    class Commands
    {
        const int SwipeSteps = 6;
        readonly TextWriter o;

        public Commands(TextWriter output) { o = output; }

        // Runs one command line; false ends the run.
        public bool Run(string line)
        {
            line = line.Trim();
            // Null separators split on any whitespace, and runs of spaces collapse.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            float s;
            switch (w[0])
            {
                case "wait":
                    // Invariant culture makes "0.5" parse in any locale; negative values are
                    // rejected. At 60 frames a second, 0.5 rounds to 30 frames.
                    if (w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s) && s >= 0f) Frames((int)Math.Round(s * EngineHost.FrameRate));
                    else o.WriteLine("error: usage: wait SECONDS");
                    break;
                case "tap":
                    if (w.Length < 2) { o.WriteLine("error: usage: tap NAME"); break; }
                    // The line is trimmed and starts with "tap", so cutting 3 characters keeps a
                    // name with spaces whole.
                    Tap(line.Substring(3).Trim());
                    break;
                case "swipe":
                    if (w.Length != 3) { o.WriteLine("error: usage: swipe NAME NAME"); break; }
                    Swipe(w[1], w[2]);
                    break;
                case "type": // the phone's keyboard: TEXT typed into the input field NAME
                    if (w.Length < 3) { o.WriteLine("error: usage: type NAME TEXT"); break; }
                    // The text is everything after NAME, inner spaces kept. Searching from index 4
                    // skips the command word, e.g. "type Field hello world" gives "hello world".
                    Type(w[1], line.Substring(line.IndexOf(w[1], 4, StringComparison.Ordinal) + w[1].Length).Trim());
                    break;
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    Frames(1);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                default:
                    o.WriteLine("error: unknown command: " + w[0]);
                    break;
            }
            // A command that makes the game quit also ends the run.
            return !EngineHost.QuitRequested;
        }

        static void Frames(int n)
        {
            // Stepping stops as soon as a quit is requested.
            for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame();
        }

        // ---- finding objects ----

        static string PathOf(Transform t)
        {
            string p = t.name;
            for (t = t.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }

        // Where show puts an object: "(x, y)".
        static string At(GameObject go)
        {
            Vector3 p = go.transform.position;
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", p.x, p.y);
        }

        // The active object in view whose whole path is NAME, else the first whose path ends with /NAME; a copy
        // answers to its original's name too (Unity names it NAME(Clone)). NAME (x, y): the one show puts there.
        GameObject Find(string name)
        {
            GameObject any = null, found = null;
            // A trailing "(x, y)" with no spaces inside each number selects by position; the name
            // before it may contain spaces.
            Match at = Regex.Match(name, @"^(.+) (\(\S+, \S+\))$");
            string path = at.Success ? at.Groups[1].Value : name;
            foreach (GameObject go in EngineHost.AllObjects(false))
            {
                // Every "(Clone)" is stripped for q, so both the copy's own path and its
                // original's answer.
                string p = PathOf(go.transform), q = p.Replace("(Clone)", "");
                bool whole = p == path || q == path;
                if (!whole && !p.EndsWith("/" + path, StringComparison.Ordinal) && !q.EndsWith("/" + path, StringComparison.Ordinal)) continue;
                // The position is compared as text, so it must match At's two-decimal,
                // invariant-culture form exactly.
                if (at.Success && At(go) != at.Groups[2].Value) continue;
                // Any match, even one out of view, is remembered, so the error can tell "off
                // screen" from "no active object".
                if (any == null) any = go;
                if (!InView(go)) continue;
                // A whole-path match in view wins at once; among suffix matches the first one in
                // view is kept.
                if (whole) return go;
                if (found == null) found = go;
            }
            if (any == null) o.WriteLine("error: no active object " + name);
            else if (found == null) o.WriteLine("error: " + name + " is off screen");
            return found;
        }

        static bool IsUi(GameObject go) { return go.transform is RectTransform; }

        // UI positions are canvas units with the origin at the screen's centre (the builders' convention,
        // Host/Build.cs); world positions go through the camera.
        static Vector2 ScreenPoint(GameObject go)
        {
            // Example: a UI object at canvas (0, -1100) lands at screen (540, -140), below the
            // screen, so InView rejects it.
            if (IsUi(go)) return (Vector2)go.transform.position + new Vector2(Screen.width / 2f, Screen.height / 2f);
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        // A finger can reach it: placed on the screen (menus slide their parts off it), not scaled to nothing.
        static bool InView(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
            Vector2 p = ScreenPoint(go);
            return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
        }

        // Shown: in view and not faded out by a CanvasGroup.
        static bool OnScreen(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.alpha <= 0f) return false;
            return InView(go);
        }

        // A CanvasGroup up the chain that is not interactable or lets raycasts through blocks the touch, and so
        // does an object whose graphics are all left out of raycasts.
        static bool Blocked(GameObject go)
        {
            Graphic[] gs = go.GetComponents<Graphic>();
            // The length check matters: TrueForAll is true on an empty array, so an object with no
            // Graphic would otherwise count as blocked.
            if (gs.Length > 0 && Array.TrueForAll(gs, g => !g.raycastTarget)) return true;
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (!g.interactable || !g.blocksRaycasts) return true;
            return false;
        }

        // ---- the event system's part ----

        static bool Handles<T>(Component c) where T : class
        {
            Behaviour b = c as Behaviour;
            // A disabled Behaviour handles nothing; components that are not Behaviours are judged
            // by type alone.
            if (b != null && !b.enabled) return false;
            return c is T;
        }

        // The object itself or its nearest parent with a component handling T.
        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (Handles<T>(c)) return t.gameObject;
            return null;
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null) return;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!Handles<T>(c)) continue;
                // Each handler runs in its own Call, so one handler's exception does not stop the
                // rest.
                Call(() => call(c as T));
            }
        }

        // The game's code called from the host: an exception is reported as one from a script's Update.
        static void Call(Action call)
        {
            try { call(); }
            catch (Exception e) { EngineHost.ScriptException(e); }
        }

        static PointerEventData Pointer(Vector2 at)
        {
            return new PointerEventData { position = at };
        }

        // The pointer leaves go and its parents, except those that are also above (or are) still.
        static void Exit(GameObject go, GameObject still, PointerEventData e)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (!Within(still, t)) Send<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(e));
        }

        static bool Within(GameObject go, Transform t)
        {
            for (Transform u = go == null ? null : go.transform; u != null; u = u.parent)
                if (u == t) return true;
            return false;
        }

        void Tap(string name)
        {
            GameObject go = Find(name);
            if (go == null) return;
            if (!IsUi(go)) { Touch(ScreenPoint(go), ScreenPoint(go), 0); return; }
            if (Blocked(go)) { o.WriteLine("error: " + name + " is blocked"); return; }
            PointerEventData e = Pointer(ScreenPoint(go));
            // The press goes to the nearest pointer-down handler before any frame passes.
            GameObject press = HandlerOf<IPointerDownHandler>(go);
            Send<IPointerDownHandler>(press, h => h.OnPointerDown(e));
            // With no pointer-down handler, up and click go to the nearest click handler instead.
            if (press == null) press = HandlerOf<IPointerClickHandler>(go);
            // One frame between down and up, so the game sees the press held.
            Frames(1);
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
            // Click only when the pressed object is also go's nearest click handler.
            if (press != null && press == HandlerOf<IPointerClickHandler>(go)) Send<IPointerClickHandler>(press, h => h.OnPointerClick(e));
            Exit(go, null, e);
        }

        void Type(string name, string text)
        {
            GameObject go = Find(name);
            TMP_InputField field = go == null ? null : go.GetComponent<TMP_InputField>();
            if (go != null && field == null) o.WriteLine("error: " + name + " is no input field");
            if (field == null) return;
            Call(() => field.text = text);
            Call(() => field.onEndEdit.Invoke(text));
            Frames(1);
        }

        void Swipe(string from, string to)
        {
            // The second lookup runs only if the first succeeded, so a failed swipe prints one
            // error.
            GameObject a = Find(from), b = a == null ? null : Find(to);
            if (b == null) return;
            if (!IsUi(a)) { Touch(ScreenPoint(a), ScreenPoint(b), SwipeSteps); return; }
            if (Blocked(a)) { o.WriteLine("error: " + from + " is blocked"); return; }
            Vector2 pa = ScreenPoint(a), pb = ScreenPoint(b);
            PointerEventData e = Pointer(pa);
            GameObject press = HandlerOf<IPointerDownHandler>(a), drag = HandlerOf<IDragHandler>(a);
            Send<IPointerDownHandler>(press, h => h.OnPointerDown(e));
            if (press == null) press = HandlerOf<IPointerClickHandler>(a);
            // The same finger also goes to the touch screen, so both the UI events and the game's
            // own touch code see it.
            EngineHost.SetTouch(TouchPhase.Began, pa); // the same finger is on the touch screen too
            Frames(1);
            for (int i = 1; i <= SwipeSteps; i++)
            {
                // Six steps of i/6 end exactly on pb. Example: from (0, 0) to (600, 0), each step
                // moves (100, 0).
                Vector2 p = Vector2.Lerp(pa, pb, (float)i / SwipeSteps);
                e.delta = p - e.position;
                e.position = p;
                // Begin-drag comes with the first move, after delta and position are set.
                if (i == 1) Send<IBeginDragHandler>(drag, h => h.OnBeginDrag(e));
                Send<IDragHandler>(drag, h => h.OnDrag(e));
                EngineHost.SetTouch(TouchPhase.Moved, p);
                Frames(1);
            }
            e.delta = Vector2.zero;
            EngineHost.SetTouch(TouchPhase.Ended, pb);
            // The finger leaves a's chain, except the parts shared with b, before it is lifted.
            Exit(a, b, e);
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
            // A drag handler suppresses the click; otherwise the release must land on the pressed
            // object's click handler.
            if (drag == null && press != null && press == HandlerOf<IPointerClickHandler>(b)) Send<IPointerClickHandler>(press, h => h.OnPointerClick(e));
            Send<IEndDragHandler>(drag, h => h.OnEndDrag(e));
            Exit(b, null, e);
            Frames(1);
            // Touches are cleared only after a frame has seen the Ended phase.
            EngineHost.ClearTouches();
        }

        // ---- the touch screen's part: a finger down at one point, moved over a few frames, lifted ----

        static void Touch(Vector2 from, Vector2 to, int steps)
        {
            EngineHost.SetTouch(TouchPhase.Began, from);
            Frames(1);
            // With zero steps, as a tap has, the finger goes straight from Began to Ended.
            for (int i = 1; i <= steps; i++)
            {
                EngineHost.SetTouch(TouchPhase.Moved, Vector2.Lerp(from, to, (float)i / steps));
                Frames(1);
            }
            EngineHost.SetTouch(TouchPhase.Ended, to);
            Frames(1);
            EngineHost.ClearTouches();
        }

        // ---- show: the scene, the texts and set pictures on screen, the tiles on the board ----

        void Show()
        {
            Scene scene = SceneManager.GetActiveScene();
            o.WriteLine("scene " + scene.buildIndex + " " + scene.name);
            List<GameObject> all = EngineHost.AllObjects(false);
            foreach (GameObject go in all)
            {
                if (!OnScreen(go)) continue;
                foreach (TMP_Text t in go.GetComponents<TMP_Text>()) Line(go, t.enabled, t.text);
                foreach (Text t in go.GetComponents<Text>()) Line(go, t.enabled, t.text);
                // An Image whose sprite was never set prints nothing.
                foreach (Image i in go.GetComponents<Image>()) // a picture the game set: a state icon, a flag, a check mark
                    if (i.enabled && i.sprite != null) o.WriteLine("image " + PathOf(go.transform) + " " + i.sprite.name);
            }
            // Tiles print whether or not they are on screen; this pass does not check OnScreen.
            foreach (GameObject go in all)
            {
                bool op = go.GetComponent<OpTileScript>() != null; // a tile of the opponent's board (versus)
                if (go.GetComponent<letterProperties>() == null && !op) continue;
                // GetComponentInChildren checks the tile itself before its children.
                SpriteRenderer face = go.GetComponentInChildren<SpriteRenderer>(); // what the tile draws: the letter, a trap, pressed
                string drawn = face != null && face.sprite != null ? " " + face.sprite.name : "";
                changeTileset ts = go.GetComponent<changeTileset>();
                if (ts != null && ts.SpyFaceInstance != null && go.GetComponent<letterProperties>().IsSpy) // a spy: its face over the letter (a consonant's is the prefab's own)
                {
                    Sprite spy = ts.SpyFaceInstance.GetComponent<SpriteRenderer>().sprite;
                    // The spawned face's sprite is preferred; SpyFace's name is used when the
                    // instance has none.
                    drawn = " " + (spy != null ? spy.name : ts.SpyFace.name);
                }
                o.WriteLine((op ? "optile " : "tile ") + go.name + " " + At(go) + drawn);
            }
        }

        void Line(GameObject go, bool enabled, string text)
        {
            // Newlines are escaped and carriage returns dropped, so each text stays on one output
            // line.
            if (enabled && !string.IsNullOrEmpty(text)) o.WriteLine(PathOf(go.transform) + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
        }
    }
}
