/*
 * Turns typed commands into what a tap on the phone's screen would do, and renders the shown
 * screen as text. Run first handles the keys and focus commands that work on any screen. It then
 * maps the pair of shown screen and command to one handler, run through PlayerLoop.Press so that
 * an exception is logged rather than ending the loop. Screen reads labels, sprites and colours
 * straight off the objects the scripts hold, and for the game draws the mine field as a grid of
 * short marks. Every script is found through FindObjectOfType at the moment of use, so nothing is
 * cached between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of the phone's screen: a typed command presses a button or a key of the screen
/// that is shown, and Screen prints what is shown, read off the scene's own objects.
/// </summary>
public static class Player
{
    static SceneController Scene => UnityEngine.Object.FindObjectOfType<SceneController>();
    static MenuController Menu => UnityEngine.Object.FindObjectOfType<MenuController>();
    static GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();
    static Texts Texts => UnityEngine.Object.FindObjectOfType<Texts>();
    static SkinController Skin => UnityEngine.Object.FindObjectOfType<SkinController>();

    /// <summary>
    /// The pop-up is checked first because the menu's exit command raises it without hiding the
    /// menu, so with both active the answer is exit pop-up.
    /// </summary>
    public static string Shown =>
        Scene.exitPopUp.activeInHierarchy ? "exit pop-up"
        : Scene.gameScene.activeInHierarchy ? "game"
        : Scene.instructionsScene.activeInHierarchy ? "instructions" : "menu";

    /// <summary>
    /// Runs one command; returns the keys it presses in this frame. A command whose screen is not
    /// shown does nothing.
    /// </summary>
    public static KeyCode[] Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only tap keeps its arguments apart: "tap 3 4" gives the command tap and leaves the words
        // for the coordinates, while "size   +" collapses to "size +".
        string command = string.Join(" ", words.Take(words.FirstOrDefault() == "tap" ? 1 : words.Length));
        // These four work on any screen. esc and r come back as keys for this frame's Input, while
        // away and focus send OnApplicationFocus at once.
        switch (command)
        {
            case "esc": return new[] { KeyCode.Escape };
            case "r": return new[] { KeyCode.R };
            case "away": PlayerLoop.Focus(false); return new KeyCode[0];
            case "focus": PlayerLoop.Focus(true); return new KeyCode[0];
        }
        // A pair with no handler, such as play while the game is shown, or tap without exactly two
        // coordinates, gives null and nothing happens.
        Action press = (Shown, command) switch
        {
            ("menu", "size -") => () => Menu.SetWorldSize(-1),
            ("menu", "size +") => () => Menu.SetWorldSize(1),
            ("menu", "mines -") => () => Menu.SetMinesSpawnRate(-1),
            ("menu", "mines +") => () => Menu.SetMinesSpawnRate(1),
            ("menu", "skin -") => () => Menu.SetSkinType(-1),
            ("menu", "skin +") => () => Menu.SetSkinType(1),
            ("menu", "sound") => Menu.ToggleSoundButton,
            ("menu", "music") => Menu.ToggleMusicButton,
            ("menu", "lang") => Texts.ChangeLanguage,
            ("menu", "help") => Scene.MenuToInstructions,
            ("menu", "play") => Scene.OnPlay,
            ("menu", "exit") => () => Scene.exitPopUp.SetActive(true),
            ("instructions", "back") => Scene.InstructionsToMenu,
            ("exit pop-up", "yes") => Scene.OnQuitPressed,
            ("exit pop-up", "no") => Scene.OnNoPressed,
            ("game", "tap") when words.Length == 3 => () => Cell(words[1] + "|" + words[2])?.OnButtonClick(),
            ("game", "mode") => Game.WhatToPlace,
            ("game", "hint") => Game.Hint,
            ("game", "new") => Game.OnRestartPressed,
            ("game", "menu") => Scene.OnBackToMenu,
            _ => null,
        };
        if (press != null) PlayerLoop.Press(press);
        return new KeyCode[0];
    }

    static MineCell Cell(string name)
    {
        Transform field = Game.mineFieldGameObject.transform;
        // Searches the mine field's children by name, so tap 3 4 looks for a child named 3|4. If
        // none matches, the result is null and the click at the tap is skipped.
        return Enumerable.Range(0, field.childCount).Select(field.GetChild).FirstOrDefault(c => c.gameObject.name == name)?.GetComponent<MineCell>();
    }

    /// <summary>
    /// Drops everything up to the last slash, so a sprite named a/b/bt_on prints as bt_on, and no
    /// sprite at all prints as -.
    /// </summary>
    static string Name(Sprite sprite) => sprite == null ? "-" : sprite.name.Substring(sprite.name.LastIndexOf('/') + 1);

    public static string Screen()
    {
        var screen = new StringBuilder($"== {Shown} ==\n");
        Skinnable images = Skin.skinnable;
        switch (Shown)
        {
            case "menu":
                screen.AppendLine($"size:     < {Menu.worldSizeText.text} >{(Menu.savedGameObject.activeSelf ? "  (saved game)" : "")}");
                screen.AppendLine($"mines:    < {Menu.minesSpawnRateText.text} >");
                screen.AppendLine($"skin:     < {images.skin_skin_image.overrideSprite?.name} >");
                screen.AppendLine($"sound:    {images.sound_button.overrideSprite?.name}");
                screen.AppendLine($"music:    {images.music_button.overrideSprite?.name}");
                screen.AppendLine($"language: {Texts.currentLanguageFlag.sprite?.name}");
                break;
            case "instructions":
                screen.AppendLine(Texts.instructionsTitle.text).AppendLine(Texts.instructionsText.text);
                break;
            case "exit pop-up":
                screen.AppendLine(Texts.exitTitle.text).AppendLine(Texts.exitText.text).AppendLine($"text colour: {Texts.exitText.color}");
                break;
            case "game":
                GameController game = Game;
                Image Of(GameObject o) => o.GetComponent<Image>();
                screen.AppendLine($"mines: {game.minesCountText.text}  face: {Name(Of(game.smileCellGameObject).sprite)}  time:{game.timerText.text}"
                    + $"  mode: {Name(Of(game.changerGameObject).sprite)}  hint: {Of(game.hintGameObject).color.a.ToString(CultureInfo.InvariantCulture)}");
                // Column headers are the x indices, each right-aligned in three characters to line
                // up with the marks below; rows read mineField[y, x].
                screen.Append("   ").AppendLine(string.Concat(Enumerable.Range(0, game.fieldWidth).Select(x => x.ToString().PadLeft(3))));
                for (int y = 0; y < game.fieldHeight; y++)
                {
                    screen.Append(y.ToString().PadLeft(3));
                    for (int x = 0; x < game.fieldWidth; x++)
                        screen.Append(CellMark(game.mineField[y, x]).PadLeft(3));
                    screen.AppendLine();
                }
                break;
        }
        return screen.ToString();
    }

    /// <summary>
    /// bt_on gives #, and bt_off gives the cell's count text, or . when that text is empty. A
    /// sprite name not listed is printed whole.
    /// </summary>
    static string CellMark(MineCell cell) => Name(cell.GetComponent<Image>().sprite) switch
    {
        "bt_on" => "#",
        "bt_off" => cell.minesInAreaText.text == "" ? "." : cell.minesInAreaText.text,
        "bomb_selector" => "F",
        "bomb" => "*",
        "bomb_hit" => "X",
        "bomb_x" => "x",
        string other => other,
    };
}
