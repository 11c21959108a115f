// The host's scene builder: for each scene the plainest objects that the scripts look up or that
// carry them, with the fields that the engine's scene files would set. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { "Init", Init },
        { "00.InitGame", InitGame },
        { "01.Title", Title },
    };

    /// <summary>The builder of a scene, or null where the host has no such scene.</summary>
    public static Action Get(string name)
    {
        return builders.TryGetValue(name, out Action build) ? build : null;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>A GUITexture with its inset in the units that its script scales.</summary>
    static GUITexture Gui(string name, float x, float y, float width, float height)
    {
        var gui = Make<GUITexture>(name);
        gui.pixelInset = new Rect(x, y, width, height);
        return gui;
    }

    static void Init()
    {
        Make<InitScript>("InitScript");
        Make<StoreKitScript>("StoreKitObject");
    }

    static void InitGame()
    {
        Make<AdScript>("AdScript");
        Make<LobiScript>("LobiScript");
        Make<SNSScript>("SNSScript");
        Gui("GUI_defaultTitle", 0, 0, 288, 512);
        Gui("GUI_Loading", 0, 0, 0, 0);
        Gui("background_loading", 0, 0, 288, 512);
        Make<AudioSource>("BGM_Title");
        Make<AudioSource>("SE_Menu");
        Make<InitGameScript>("InitGameScript");
    }

    static void Title()
    {
        Gui("GUI_background", 0, 0, 340, 512);
        Gui("GUI_Title", 24, 330, 240, 80);
        Gui("GUI_Title2", -120, 300, 240, 30);
        Gui("GUI_logoTrial", -30, 280, 60, 20);
        // The buttons' x and y are screen pixels; TitleScript scales only their size.
        Gui("GUI_btnPlay", 188, 560, 100, 40);
        Gui("GUI_btnHighscore", 188, 450, 100, 40);
        Gui("GUI_btnHelp", 188, 340, 100, 40);
        Gui("GUI_btnOption", 188, 230, 100, 40);
        Gui("GUI_btnMoreGames", 0, 40, 60, 30);
        Make<TitleScript>("TitleScript");
    }
}
