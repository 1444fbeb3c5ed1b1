using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game as the player program does: MainScene, the stand-in's player loop, and the
/// player's own commands. PlayerPrefs is kept in a temporary file; boards are dealt from one seed.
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
        Random.InitState(7);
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
    public static MenuController Menu => Find<MenuController>();
    public static Skinnable Images => Find<SkinController>().skinnable;
    public static MineCell[] Cells => Game.mineField.Cast<MineCell>().ToArray();
    public static MineCell[] Mines => Cells.Where(c => c.isThereMine).ToArray();
    public static MineCell[] Around(MineCell cell) =>
        Cells.Where(c => c != cell && System.Math.Abs(c.posY - cell.posY) <= 1 && System.Math.Abs(c.posX - cell.posX) <= 1).ToArray();
    public static MineCell CoveredSafe => Cells.First(c => c.cellStatus == MineCell.CellStatus.COVER && !c.isThereMine);
    public static string Tap(MineCell cell) => $"tap {cell.posY} {cell.posX}";

    /// <summary>
    /// The name of the sprite shown, without its skin folder, as the screen shows it.
    /// </summary>
    public static string Look(Component c) => Path.GetFileName(c.GetComponent<Image>().overrideSprite.name);
    public static string Look(GameObject o) => Look(o.transform);
    public static float Alpha => Game.hintGameObject.GetComponent<Image>().color.a;
}
