// What several scene set-ups repeat: objects, UI elements, blank placeholder art, silent clips,
// animator clips with their events, the canvas with the black mask, and the objects that persist
// across scenes. Set-ups hold what the scene file would hold; nothing here plays the game.
using System;
using System.Collections.Generic;
using System.Linq;
using DRADELIX;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Kit
{
    public const int Hz = 44100;

    static Transform T(UnityEngine.Object o) => (o as GameObject)?.transform ?? ((Component)o).transform;

    public static GameObject Obj(string name, UnityEngine.Object parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(T(parent), false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActiveQuiet(active);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static void SetActiveQuiet(this GameObject go, bool active)
    {
        if (!active) go.SetActive(false);
    }

    /// <summary>A UI element: a RectTransform at (x, y) from its parent's centre, w × h pixels.</summary>
    public static GameObject UI(string name, UnityEngine.Object parent, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(T(parent), false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        go.SetActiveQuiet(active);
        return go;
    }

    public static Image Img(string name, UnityEngine.Object parent, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true, bool raycast = true) =>
        UI(name, parent, x, y, w, h, active).Add<Image>(i => { i.sprite = Sprite(name); i.raycastTarget = raycast; });

    public static Button Btn(string name, UnityEngine.Object parent, float x, float y, Action onClick, float w = 120, float h = 60, bool active = true)
    {
        var go = UI(name, parent, x, y, w, h, active);
        go.Add<Image>(i => i.sprite = Sprite(name));
        var b = go.Add<Button>();
        b.onClick.AddListener(() => onClick());
        return b;
    }

    public static Text Txt(string name, UnityEngine.Object parent, float x = 0, float y = 0) =>
        UI(name, parent, x, y, 300, 50).Add<Text>(t => t.raycastTarget = false);

    public static SpriteRenderer Sr(string name, UnityEngine.Object parent, float x = 0, float y = 0, bool active = true) =>
        Obj(name, parent, x, y, active).Add<SpriteRenderer>(r => r.sprite = Sprite(name));

    static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>A blank placeholder sprite, 100 × 100 pixels (1 × 1 world units).</summary>
    public static Sprite Sprite(string name, int w = 100, int h = 100)
    {
        if (!sprites.TryGetValue(name + w + "x" + h, out var s))
            sprites[name + w + "x" + h] = s = UnityEngine.Sprite.Create(new Texture2D(w, h) { name = name }, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
        return s;
    }
    public static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => Sprite(name + i)).ToArray();

    /// <summary>An IdleAction that shows r's two idle sprites in turn, every `interval` frames from `from` to `to`.</summary>
    public static IdleAction Idle(this SpriteRenderer r, float to, float from = 0, float interval = 15) => r.gameObject.Add<IdleAction>(a =>
    {
        a.startFrame = from; a.endFrame = to; a.loopIntervalFrame = interval;
        a.actionRenderer = r; a.idleSprites = Sprites(r.name + "Idle", 2);
    });

    /// <summary>A silent clip of that length.</summary>
    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)Math.Round(seconds * Hz), 1, Hz, false);

    public static AudioSource Audio(this GameObject go, AudioClip clip = null, bool loop = false, bool playOnAwake = false) =>
        go.Add<AudioSource>(a => { a.clip = clip; a.loop = loop; a.playOnAwake = playOnAwake; });

    /// <summary>An animator state: its clip's length in seconds and its clip events as (time, method) pairs.</summary>
    public static (string state, float length, bool loop, (float time, string method)[] events) State(string name, float length = 0.5f, params (float, string)[] events) =>
        (name, length, false, events);
    /// <summary>A state whose clip loops, sending its events again each time round.</summary>
    public static (string state, float length, bool loop, (float time, string method)[] events) Looping(string name, float length, params (float, string)[] events) =>
        (name, length, true, events);
    public static (string, float, bool, (float, string)[])[] States(params string[] names) => names.Select(n => State(n)).ToArray();

    /// <summary>An animator with those states.</summary>
    public static Animator Anim(this GameObject go, params (string state, float length, bool loop, (float time, string method)[] events)[] states)
    {
        var a = go.Add<Animator>();
        foreach (var s in states)
            a.clips[s.state] = new AnimationClip { name = s.state, length = s.length, loop = s.loop, events = s.events.Select(e => new AnimationEvent(e.time, e.method)).ToList() };
        return a;
    }

    /// <summary>An animator that plays its one state on waking and calls back at the state's end.</summary>
    public static Animator OneShot(this GameObject go, string state, float length, string callback)
    {
        var a = go.Anim(State(state, length, (length, callback)));
        a.defaultState = state;
        return a;
    }

    /// <summary>A LocalizedObject that leaves en or cn active by the system language.</summary>
    public static void Localize(this GameObject go, Component en, Component cn) => go.Add<LocalizedObject>(l => { l.enObject = en.gameObject; l.cnObject = cn.gameObject; });

    public static TextAsset Data(string name) => Resources.Load<TextAsset>(name) ?? throw new Exception("no resource " + name);


    /// <summary>DataManager, AudioController, SceneController and LocalizationManager: made once, kept across loads.</summary>
    static void Persistent()
    {
        if (DataManager.Instance != null) return;
        Obj("DataManager").Add<DataManager>();
        var audio = Obj("AudioController");
        audio.Add<AudioController>(a =>
        {
            a.audioMixer = new AudioMixer { name = "Mixer" };
            a.ClickBtnSound = Obj("ClickSound", audio).Audio(Clip("click", 0.2f));
        });
        Obj("SceneController").Add<SceneController>();
        Obj("LocalizationManager").Add<LocalizationManager>(l => { l.enFont = new Font { name = "EnFont" }; l.cnFont = new Font { name = "CnFont" }; });
    }

    /// <summary>The scene's canvas ("Canvas", where the back key is sent) with its event system; the screen is 1334 × 750.</summary>
    public static GameObject Canvas()
    {
        Persistent();
        Obj("EventSystem").Add<EventSystem>();
        var canvas = UI("Canvas", null, Screen.width / 2, Screen.height / 2, Screen.width, Screen.height);
        return canvas;
    }

    /// <summary>The full-screen fade; its Show and Hide clips call back when they end. The scene starts covered.</summary>
    public static UI_BlackMaskPanel Mask(GameObject canvas)
    {
        var go = Img("BlackMask", canvas, 0, 0, Screen.width, Screen.height, raycast: false).gameObject;
        var anim = go.Anim(State("Show", 0.3f, (0.3f, "ShowEventCall")), State("Hide", 0.3f, (0.3f, "HideEventCall")));
        return go.Add<UI_BlackMaskPanel>(m => m.anim = anim);
    }

    public static Camera MainCamera()
    {
        var go = Obj("Main Camera", null, 0, 0);
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.tag = "MainCamera";
        return go.Add<Camera>(c => c.orthographicSize = 3.75f);
    }

    /// <summary>The quit panel that the back key opens.</summary>
    public static UI_QuitPanel QuitPanel(GameObject canvas)
    {
        var panel = Img("QuitPanel", canvas, 0, 0, Screen.width, Screen.height, active: false).gameObject.Add<UI_QuitPanel>();
        Btn("QuitOk", panel, -100, -100, panel.OnQuitClick);
        Btn("QuitCancel", panel, 100, -100, panel.OnCancelClick);
        return panel;
    }
}
