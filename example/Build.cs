// Helpers for the scene builders: plain objects, UI, placeholder art and wiring (Unity's editor part).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>The live GeneralObj's script, as the scene's buttons reach it.</summary>
    public static GeneralScr G() { return GameObject.Find("GeneralObj").GetComponent<GeneralScr>(); }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static GameObject UI(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static GameObject Img(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = UI(name, parent, x, y);
        go.AddComponent<Image>().sprite = Blank();
        return go;
    }

    public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var t = UI(name, parent, x, y).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>A button with an image; its click runs the action, as a wired onClick would.</summary>
    public static GameObject Btn(string name, Transform parent, Action click, bool pressScale = true)
    {
        GameObject go = Img(name, parent);
        go.AddComponent<Button>().onClick.AddListener(() => click());
        if (pressScale) go.AddComponent<ButtonScr>();
        return go;
    }

    /// <summary>
    /// A button wired by a persistent call, as a prefab's button is: Instantiate copies it and points
    /// a target inside the copied hierarchy at the copy (listeners added as lambdas are not copied).
    /// </summary>
    public static GameObject PBtn(string name, Transform parent, UnityEngine.Object target, string method)
    {
        GameObject go = Img(name, parent);
        go.AddComponent<Button>().onClick.AddPersistentListener(target, method);
        go.AddComponent<ButtonScr>();
        return go;
    }

    public static GameObject Canvas() { return UI("Canvas", null); }

    /// <summary>An inactive holder that keeps prefabs out of the live scene.</summary>
    public static Transform Holder(string name, Transform parent = null)
    {
        GameObject h = Obj(name, parent);
        h.SetActive(false);
        return h.transform;
    }

    public static Sprite Blank() { return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)); }
    public static Sprite[] Blanks(int n) { var s = new Sprite[n]; for (int i = 0; i < n; i++) s[i] = Blank(); return s; }

    /// <summary>A silent clip with a name and a length.</summary>
    public static AudioClip Clip(string name, float length = 1f)
    {
        if (!clips.TryGetValue(name, out AudioClip c)) clips[name] = c = AudioClip.Create(name, length);
        return c;
    }

    /// <summary>A prefab that ends through AnimEnd at its clip's end (effects, particles).</summary>
    public static GameObject Effect(string name, Transform holder, float length = 0.5f)
    {
        GameObject go = Obj(name, holder);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        go.AddComponent<AnimEnd>();
        var a = go.AddComponent<Animation>();
        a.EventTime = length; a.EventMethod = "AnimationEnd";
        return go;
    }

    /// <summary>A UI particle that ends through AnimEnd.</summary>
    public static GameObject UIEffect(string name, Transform holder, float length = 0.5f)
    {
        GameObject go = Img(name, holder);
        go.AddComponent<AnimEnd>();
        var a = go.AddComponent<Animation>();
        a.EventTime = length; a.EventMethod = "AnimationEnd";
        return go;
    }
}
