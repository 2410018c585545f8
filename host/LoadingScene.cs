// Scene 2 "LoadingScene" (loaded additively): LoadingAnimation_CS with its camera, the warp animator, the car
// loading animation with its text and the menu-from-game animation and text, as the Unity scene holds them.
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static class LoadingScene
{
    public static void Build()
    {
        // The camera is switched on only when coming from a level, which takes its camera away with it.
        GameObject cam = Obj("LoadingCamera");
        cam.Add<Camera>();
        cam.SetActive(false);

        GameObject canvas = Obj("LoadingCanvas", (GameObject)null, true);
        canvas.Add<Canvas>();

        GameObject warp = Obj("Warp", canvas, true);
        warp.Add<Image>().sprite = Asset<Sprite>("Warp");
        Animator warpAnimator = warp.Add<Animator>();
        warp.SetActive(false);

        // Slides in from below to the centre.
        GameObject car = Obj("CarLoading", canvas, true);
        car.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -600);
        car.Add<Image>().sprite = Asset<Sprite>("CarLoading");
        Label(car, "CarLoadingText");
        car.SetActive(false);

        GameObject fromGame = Obj("MenuFromGame", canvas, true);
        fromGame.Add<Image>().sprite = Asset<Sprite>("MenuFromGame");
        Text fromGameText = Label(fromGame, "MenuFromGameText");
        fromGame.SetActive(false);

        Obj("LoadingAnimation").Add<LoadingAnimation_CS>("_mainCamera", cam.GetComponent<Camera>(), "_animator", warpAnimator,
            "_carLoadingAnimation", car.GetComponent<RectTransform>(), "_menuFromGameAnimation", fromGame,
            "_menuFromGameLoadingText", fromGameText);
    }

    static Text Label(GameObject parent, string name)
    {
        Text text = Obj(name, parent, true).Add<Text>();
        text.color = Color.white;
        return text;
    }
}
