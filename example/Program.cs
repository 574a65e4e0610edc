// The start: does the Unity player's part for the game's scripts (the scene, its frames, its clicks).
using System;
using com.mitevel.games;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static LoadingMenu menu;
    public static AudioSource music;
    public static GEAnim panel;

    static void Main(string[] args)
    {
        Application.persistentDataPath = args[0];
        BuildScene();
        for (var command = ""; command != null && command != "quit"; command = Console.ReadLine())
        {
            if (command == "try" && menu.tryAgain.gameObject.activeSelf) menu.TryAgainClick();
            if (command == "more" || command == "refresh")
            {
                menu.gameObject.SetActive(true);
                menu.GetMoreData(command == "refresh");
            }
            if (command == "in") { panel.Anim_In_Move(); panel.Anim_In_Rotate(); panel.Anim_In_Scale(); panel.Anim_In_Fade(); }
            if (command == "out") { panel.Anim_Out_Move(); panel.Anim_Out_Rotate(); panel.Anim_Out_Scale(); panel.Anim_Out_Fade(); }
            if (command == "idle") { panel.Anim_Idle_ScaleLoop(0); panel.Anim_Idle_FadeLoop(0); }
            if (command == "stop") { panel.Anim_Idle_StopScaleLoop(); panel.Anim_Idle_StopFadeLoop(); }
            PlayFrames(100);
            var transform = panel.transform;
            Console.WriteLine("text: " + menu.progressText.text + " | menu shown " + menu.gameObject.activeSelf + " | try again shown " + menu.tryAgain.gameObject.activeSelf
                + " | music on " + music.isPlaying + " | panel " + transform.localPosition + " " + transform.localEulerAngles + " " + transform.localScale
                + " alpha " + panel.GetComponent<CanvasGroup>().alpha);
        }
    }

    // The scene: LoadingMenu with its UI, AudioManager, GameManager, GEAnimSystem and a GEAnim panel.
    public static void BuildScene()
    {
        var audio = new GameObject();
        music = audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
        new GameObject().AddComponent<GameManager>();
        new GameObject().AddComponent<GEAnimSystem>();
        var panelObject = new GameObject();
        panelObject.AddComponent<CanvasGroup>();
        panel = panelObject.AddComponent<GEAnim>();
        menu = new GameObject().AddComponent<LoadingMenu>();
        menu.loadingHolder = new GameObject();
        menu.loadingBar = new GameObject().AddComponent<Image>();
        menu.progressBar = new GameObject().AddComponent<Image>();
        menu.progressText = new GameObject().AddComponent<Text>();
        menu.tryAgain = new GameObject().AddComponent<Button>();
        menu.progressBar.gameObject.SetActive(false);
        menu.tryAgain.gameObject.SetActive(false);
    }

    public static void PlayFrames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            MonoBehaviour.PlayFrame();
        }
    }
}
