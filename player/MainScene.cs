/*
 * Builds the whole scene the game runs in, in code. It makes one object named Main that holds the
 * nine game scripts, and four top-level screen objects, of which only the menu starts active.
 * Named children under those screens carry the Image or Text components that are stored into the
 * scripts' fields. Sound and music entries get clips named after them, and the language flags are
 * sprites named after their language. Last, a Cell object is built and registered in Resources
 * under "Cell", so it serves as a prefab rather than a live object. Program passes Build to
 * SceneManager.LoadScene, which clears the old scene before calling it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that the game's editor scene would hold: one object with the nine scripts, the
/// four screens with what the scripts' fields point at, and the Cell prefab in Resources.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        // All nine scripts share this one object, and their Awake and Start run on the first frame
        // the loop runs after Build, not here.
        var main = new GameObject("Main");
        main.AddComponent<CommonScript>();
        var soundController = main.AddComponent<SoundController>();
        var skinController = main.AddComponent<SkinController>();
        var menuController = main.AddComponent<MenuController>();
        var gameController = main.AddComponent<GameController>();
        var sceneController = main.AddComponent<SceneController>();
        main.AddComponent<SaveSystem>();
        var texts = main.AddComponent<Texts>();
        var resolutionController = main.AddComponent<ResolutionController>();

        // Each effect gets a clip of its own name at volume 0.4 and pitch 1, and the single music
        // track loops at 0.05.
        soundController.sounds = new[] { "UI_click", "bomba_vybuch", "vlajka_klik", "result_win", "result_fail", "play_button_whoosh" }
            .Select(name => new Sounds { name = name, clip = new AudioClip { name = name }, volume = 0.4f, pitch = 1f }).ToArray();
        soundController.musics = new[] { new Music { name = "hudba_loop", clip = new AudioClip { name = "hudba_loop" }, volume = 0.05f, pitch = 1f, loop = true } };

        GameObject menu = sceneController.menuScene = Screen("Menu", true);
        GameObject game = sceneController.gameScene = Screen("GameScreen", false);
        GameObject instructions = sceneController.instructionsScene = Screen("Instructions", false);
        GameObject exitPopUp = sceneController.exitPopUp = Screen("ExitPopUp", false);

        menuController.worldSizeText = Add<Text>(menu, "WorldSize");
        menuController.savedGameObject = Add<Image>(menu, "SavedGame").gameObject;
        menuController.minesSpawnRateText = Add<Text>(menu, "MinesSpawnRate");
        skinController.skinnable = new Skinnable();
        // Every public field of Skinnable gets an Image child named after the field. Names
        // starting with exit_ go under the exit pop-up, except exit_button, which stays on the
        // menu with all the others, such as sound_button.
        foreach (FieldInfo field in typeof(Skinnable).GetFields())
            field.SetValue(skinController.skinnable, Add<Image>(field.Name.StartsWith("exit_") && field.Name != "exit_button" ? exitPopUp : menu, field.Name));

        texts.instructionsTitle = Add<Text>(instructions, "Title");
        texts.instructionsText = Add<Text>(instructions, "Text");
        // The chained assignments make Texts and MenuController hold the very same two labels, so
        // text written by either script shows on one label.
        texts.exitTitle = menuController.quittext = Add<Text>(exitPopUp, "Title");
        texts.exitText = menuController.exitText = Add<Text>(exitPopUp, "Text");
        texts.currentLanguageFlag = Add<Image>(menu, "LanguageFlag");
        texts.engFlag = new Sprite { name = "English" };
        texts.deFlag = new Sprite { name = "German" };
        texts.frFlag = new Sprite { name = "French" };
        texts.spFlag = new Sprite { name = "Spanish" };
        texts.ptFlag = new Sprite { name = "Portuguese" };
        texts.itFlag = new Sprite { name = "Italian" };
        texts.ruFlag = new Sprite { name = "Russian" };

        resolutionController.gameBody = game;
        gameController.minesCountText = Add<Text>(game, "MinesCount");
        gameController.timerText = Add<Text>(game, "Timer");
        gameController.minesInfoBackground = Add<Image>(game, "MinesInfo").gameObject;
        gameController.timerInfoBackground = Add<Image>(game, "TimerInfo").gameObject;
        gameController.backgroundGameObject = Add<Image>(game, "Background").gameObject;
        gameController.bombGameObject = Add<Image>(game, "Bomb").gameObject;
        gameController.smileCellGameObject = Add<Image>(game, "Face").gameObject;
        gameController.changerGameObject = Add<Image>(game, "Mode").gameObject;
        gameController.changerGameObject.AddComponent<Button>();
        gameController.hintGameObject = Add<Image>(game, "Hint").gameObject;
        gameController.backToMenuGameObject = Add<Image>(game, "BackToMenu").gameObject;
        gameController.mineFieldGameObject = Add<RectTransform>(game, "MineField").gameObject;
        gameController.cellToUncover = new List<MineCell>();
        gameController.cellsWithMine = new List<MineCell>();

        var cell = new GameObject("Cell");
        cell.AddComponent<Image>();
        cell.AddComponent<Button>();
        cell.AddComponent<MineCell>().minesInAreaText = Add<Text>(cell, "MinesInArea");
        // Registering takes Cell and its MinesInArea child out of the live objects, so the frame
        // loop and FindObjectOfType skip it. Copies made by Instantiate get their minesInAreaText
        // pointed at the copy's own child.
        Resources.Add("Cell", cell);
    }

    static GameObject Screen(string name, bool active)
    {
        var screen = new GameObject(name);
        screen.SetActive(active);
        return screen;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        // A new GameObject here already holds a RectTransform, so asking for RectTransform, as
        // MineField does, returns that one instead of adding a second.
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }
}
