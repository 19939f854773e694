/*
 * Starts a scene change by building an overlay canvas object named Fader with Fader, CanvasGroup
 * and Image components, handing it the scene, colour and speed, and calling InitiateFader.
 */
using UnityEngine;
using UnityEngine.UI;
public static class Initiate
{
    private static bool areWeFading = false;

    public static void Fade(string scene, Color col, float multiplier)
    {
        // Calls during a fade are dropped, not queued; until DoneFading runs, every later Fade is
        // ignored.
        if (areWeFading)
        {
            return;
        }
        GameObject init = new GameObject();
        init.name = "Fader";
        Canvas myCanvas = init.AddComponent<Canvas>();
        myCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        init.AddComponent<Fader>();
        init.AddComponent<CanvasGroup>();
        init.AddComponent<Image>();
        Fader fader = init.GetComponent<Fader>();
        fader.fadeDamp = multiplier;
        fader.fadeScene = scene;
        fader.fadeColor = col;
        fader.start = true;
        areWeFading = true;
        fader.InitiateFader();
    }

    public static void DoneFading()
    {
        areWeFading = false;
    }
}
