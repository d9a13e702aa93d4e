// Small builders for what a scene file holds: objects, their components and the references between them.
// UI objects are placed in canvas units (the 1080 x 1920 screen) from the screen's centre, the canvas at the
// origin; world objects in world units, the camera (orthographic size 5) looking at the origin.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Baikoh.Example
{
    /// <summary>
    /// Builders share one rule: parent null puts the object at the scene root, and active false
    /// deactivates it only after it is placed.
    /// </summary>
    static class B
    {
        // A plain (world) object; parent null puts it at the scene root.
        public static GameObject Go(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays false, the position set next is relative to parent.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0f);
            if (!active) go.SetActive(false);
            return go;
        }

        // A UI object (RectTransform) at an anchored position.
        public static RectTransform Ui(string name, Transform parent, float x = 0f, float y = 0f, bool active = true)
        {
            // Created with a RectTransform from the start, so the cast below always holds.
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rt = (RectTransform)go.transform;
            if (parent != null) rt.SetParent(parent, false);
            rt.anchoredPosition = new Vector2(x, y);
            if (!active) go.SetActive(false);
            return rt;
        }

        public static T Ui<T>(string name, Transform parent, float x = 0f, float y = 0f, bool active = true) where T : Component
        {
            return Ui(name, parent, x, y, active).gameObject.AddComponent<T>();
        }

        public static Image Img(string name, Transform parent, float x = 0f, float y = 0f, bool active = true)
        {
            return Ui<Image>(name, parent, x, y, active);
        }

        public static TextMeshProUGUI Txt(string name, Transform parent, string text, float x = 0f, float y = 0f, bool active = true)
        {
            TextMeshProUGUI t = Ui<TextMeshProUGUI>(name, parent, x, y, active);
            t.text = text;
            return t;
        }

        // An Image with a Button wired to an action, and a TMP label child "Text" when a label is given.
        public static Button Btn(string name, Transform parent, string label, UnityAction onClick, float x = 0f, float y = 0f, bool active = true)
        {
            Image img = Img(name, parent, x, y, active);
            Button b = img.gameObject.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            if (label != null) Txt("Text", img.transform, label);
            return b;
        }

        // A picture the scene file gives an Image (missing art: a blank placeholder with the art's name).
        public static Sprite Art(string name)
        {
            // The true argument allows a non-public parameterless constructor; the sprite has no
            // texture, only the name that show prints for an Image.
            Sprite s = (Sprite)Activator.CreateInstance(typeof(Sprite), true);
            s.name = name;
            return s;
        }

        // The scene's EventTrigger: pointer down, up and exit call the given methods.
        public static void On(GameObject go, UnityAction down, UnityAction up, UnityAction exit = null)
        {
            EventTrigger t = go.AddComponent<EventTrigger>();
            Trigger(t, EventTriggerType.PointerDown, down);
            Trigger(t, EventTriggerType.PointerUp, up);
            Trigger(t, EventTriggerType.PointerExit, exit);
        }

        public static void Trigger(EventTrigger t, EventTriggerType id, UnityAction call)
        {
            // A null call adds no entry, so On without exit leaves PointerExit unhandled.
            if (call == null) return;
            EventTrigger.Entry e = new EventTrigger.Entry { eventID = id };
            // The entry's callback receives the event data; the wrapper drops it.
            e.callback.AddListener(_ => call());
            t.triggers.Add(e);
        }

        // The device back key's handler, one in each scene.
        public static void BackKey()
        {
            Go("AndroidBackBtn").AddComponent<AndroidBackBtn>();
        }

        // The scene's camera, "Main Camera" tagged MainCamera.
        public static Camera Cam()
        {
            GameObject go = Go("Main Camera");
            go.tag = "MainCamera";
            // Every builder places objects at z 0, so the camera stands 10 units in front of them.
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera c = go.AddComponent<Camera>();
            c.orthographic = true;
            // Orthographic size 5 is half the view's height, so the camera sees world y from -5 to
            // 5.
            c.orthographicSize = 5f;
            return c;
        }

        public static RectTransform Canvas(string name = "Canvas")
        {
            RectTransform rt = Ui(name, null);
            rt.gameObject.AddComponent<Canvas>();
            return rt;
        }

        // The banner every menu scene holds (PhraseAnimationController on the camera), with its text.
        public static void Banner(Camera cam, Transform canvas, string text)
        {
            // The holder stands 400 above a banner at 700, so at canvas y 1100 it is past the 960
            // half-height and out of view.
            Image holder = Img("PhraseHolder", Ui("Banner", canvas, 0f, 700f), 0f, 400f); // slides down to 0 to show
            Txt("PhraseTxt", holder.transform, text);
            cam.gameObject.AddComponent<PhraseAnimationController>().PhraseHolder = holder.gameObject;
        }

        // Creates a child object for each named reference field of c and sets the field (Set).
        public static void Fill(Component c, Transform parent, params string[] fields)
        {
            foreach (string f in fields)
            {
                // An unknown name throws instead of being skipped, so a renamed field fails at
                // build time.
                FieldInfo fi = c.GetType().GetField(f, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (fi == null) throw new ArgumentException(c.GetType().Name + " has no field " + f);
                Set(c, fi, parent, true);
            }
        }

        // Sets the reference field fi of c to a new child object of parent named after it: a GameObject or
        // RectTransform field gets a UI object, any other component field gets that component on it.
        public static void Set(Component c, FieldInfo fi, Transform parent, bool active)
        {
            // The child is named after the field, which is the name Find and show report.
            RectTransform rt = Ui(fi.Name, parent, 0f, 0f, active);
            Type t = fi.FieldType;
            // A Transform or RectTransform field takes the RectTransform itself; any other type
            // goes to AddComponent, so it must be a Component type.
            fi.SetValue(c, t == typeof(GameObject) ? rt.gameObject : t == typeof(RectTransform) || t == typeof(Transform) ? rt : rt.gameObject.AddComponent(t));
        }
    }
}
