using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game as the player program does: MainScene, the stand-in's player loop, and the
/// player's own commands. PlayerPrefs is kept in a temporary file.
/// </summary>
static class Play
{
    static Play() => System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());

    /// <summary>
    /// Loads the scene and runs its first frame; wipe starts from no stored choices.
    /// </summary>
    public static void Start(bool wipe = true)
    {
        if (wipe) PlayerPrefs.DeleteAll();
        Application.quitRequested = false;
        SceneManager.LoadScene(MainScene.Build);
        PlayerLoop.RunFrame(0.02f);
    }

    /// <summary>
    /// Each command in a frame of its own, then frames enough for a flood to spread and a tap's
    /// 0.1 s lock to pass.
    /// </summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            PlayerLoop.RunFrame(0.001f, Player.Run(command));
            for (int i = 0; i < 60; i++) PlayerLoop.RunFrame(0.002f);
        }
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static GameController Game => Find<GameController>();
    public static MineCell[] Cells => Game.mineField.Cast<MineCell>().ToArray();

    /// <summary>
    /// The cell's sprite name without its skin folder, as the board shows it.
    /// </summary>
    public static string Look(MineCell cell) => Path.GetFileName(cell.GetComponent<UnityEngine.UI.Image>().sprite.name);
    public static string Tap(MineCell cell) => $"tap {cell.posY} {cell.posX}";
}
