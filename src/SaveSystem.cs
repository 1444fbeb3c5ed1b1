/*
 * Writes the current board and game state to PlayerPrefs under keys prefixed with the selected
 * board size, so each size keeps its own slot. SaveGame stores every cell field under a key
 * holding its row and column, then stores the timer, hint and counter values, and finally marks
 * that size as saved in CommonScript. LoadGame reads the same keys back into the existing
 * mineField and rebuilds cellsWithMine. It relies on the field already being sized to fieldHeight
 * by fieldWidth, as OnPlay ensures by calling RestartGame first.
 */
using UnityEngine;

public class SaveSystem : MonoBehaviour
{
    private GameController gameController;
    private MenuController menuController;

    /// <summary>
    /// References are looked up once and reused by both methods.
    /// </summary>
    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        menuController = FindObjectOfType<MenuController>();
    }

    public void SaveGame()
    {
        Debug.Log("Saving...");
        // The side length (9, 14 or 18) forms the key prefix, e.g. "worldSize_9_cellStatus[2,3]"
        // for row 2, column 3.
        int worldSize = menuController.GetWorldSize();

        for (int i = 0; i < gameController.fieldHeight; i++)
        {
            for (int j = 0; j < gameController.fieldWidth; j++)
            {
                // The status is stored as its enum name and parsed back in LoadGame.
                PlayerPrefs.SetString(string.Format("worldSize_{0}_cellStatus[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].cellStatus.ToString());
                // Booleans are stored as 1 or 0 because PlayerPrefs has no bool type.
                PlayerPrefs.SetInt(string.Format("worldSize_{0}_isThereMine[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].isThereMine == true? 1 : 0);
                PlayerPrefs.SetInt(string.Format("worldSize_{0}_minesInArea[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].minesInArea);
                PlayerPrefs.SetInt(string.Format("worldSize_{0}_posY[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].posY);
                PlayerPrefs.SetInt(string.Format("worldSize_{0}_posX[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].posX);
                PlayerPrefs.SetString(string.Format("worldSize_{0}_minesInAreaText[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].minesInAreaText.text);
                PlayerPrefs.SetInt(string.Format("worldSize_{0}_wasInPool[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].wasInPool == true? 1 : 0);
                PlayerPrefs.SetInt(string.Format("worldSize_{0}_wasChecked[{1},{2}]", worldSize, i, j), gameController.mineField[i, j].wasChecked == true? 1 : 0);                
            }
        }

        // firstClick is static on GameController, and saving it lets a not-yet-started board stay
        // unstarted after loading.
        PlayerPrefs.SetInt(string.Format("worldSize_{0}_firstClick", worldSize), GameController.firstClick == true? 1 : 0);
        PlayerPrefs.SetInt(string.Format("worldSize_{0}_canUseHint", worldSize), gameController.canUseHint == true ? 1 : 0);
        PlayerPrefs.SetFloat(string.Format("worldSize_{0}_time", worldSize), gameController.time);
        PlayerPrefs.SetFloat(string.Format("worldSize_{0}_minutes", worldSize), gameController.minutes);
        PlayerPrefs.SetFloat(string.Format("worldSize_{0}_seconds", worldSize), gameController.seconds);
        PlayerPrefs.SetString(string.Format("worldSize_{0}_minesCountText", worldSize), gameController.minesCountText.text);
        PlayerPrefs.SetInt(string.Format("worldSize_{0}_minesFoundCount", worldSize), gameController.minesFoundCount);

        //Nastavenie gameControl bool jadra spec. worldSize
        if (worldSize == 9)
        {
            CommonScript.i._9x9gameIsSaved = true;
        }
        else if(worldSize == 14)
        {
            CommonScript.i._14x14gameIsSaved = true;
        }
        else if (worldSize == 18)
        {
            CommonScript.i._18x18gameIsSaved = true;
        }

        //Nastavenie gameSaved bool v CommonScripte
        CommonScript.i.SetGameSaveStatus(true);

        Debug.Log("Saved!");
    }

    //Nacitanie hry v konkretnej world size config
    public void LoadGame(int worldSize)
    {
        Debug.Log("Loading...");

        // The loops use the current field dimensions, which must match the size whose keys are
        // being read.
        for (int i = 0; i < gameController.fieldHeight; i++)
        {
            for (int j = 0; j < gameController.fieldWidth; j++)
            {
                // A missing key makes Enum.Parse throw, so this must only run for a size that has
                // actually been saved.
                gameController.mineField[i, j].cellStatus = (MineCell.CellStatus)System.Enum.Parse(typeof(MineCell.CellStatus), PlayerPrefs.GetString(string.Format("worldSize_{0}_cellStatus[{1},{2}]", worldSize, i, j)));
                // A missing int key reads as 0 and therefore becomes false.
                gameController.mineField[i, j].isThereMine = PlayerPrefs.GetInt(string.Format("worldSize_{0}_isThereMine[{1},{2}]", worldSize, i, j)) == 0 ? false : true;
                gameController.mineField[i, j].minesInArea = PlayerPrefs.GetInt(string.Format("worldSize_{0}_minesInArea[{1},{2}]", worldSize, i, j));
                gameController.mineField[i, j].posY = PlayerPrefs.GetInt(string.Format("worldSize_{0}_posY[{1},{2}]", worldSize, i, j));
                gameController.mineField[i, j].posX = PlayerPrefs.GetInt(string.Format("worldSize_{0}_posX[{1},{2}]", worldSize, i, j));
                gameController.mineField[i, j].minesInAreaText.text = PlayerPrefs.GetString(string.Format("worldSize_{0}_minesInAreaText[{1},{2}]", worldSize, i, j));
                gameController.mineField[i, j].wasInPool = PlayerPrefs.GetInt(string.Format("worldSize_{0}_wasInPool[{1},{2}]", worldSize, i, j)) == 0 ? false : true;
                gameController.mineField[i, j].wasChecked = PlayerPrefs.GetInt(string.Format("worldSize_{0}_wasChecked[{1},{2}]", worldSize, i, j)) == 0 ? false : true;

                if (gameController.mineField[i, j].isThereMine == true)
                {
                    // Mined cells are appended, not replaced, so whatever cellsWithMine already
                    // holds stays in the list.
                    gameController.cellsWithMine.Add(gameController.mineField[i, j]);
                } 
            }
        }

        // Restores the static first-click state, which decides whether the next click spawns new
        // mines.
        GameController.firstClick = PlayerPrefs.GetInt(string.Format("worldSize_{0}_firstClick", worldSize)) == 0 ? false : true;
        gameController.canUseHint = PlayerPrefs.GetInt(string.Format("worldSize_{0}_canUseHint", worldSize)) == 0 ? false : true;
        gameController.time = PlayerPrefs.GetFloat(string.Format("worldSize_{0}_time", worldSize));
        gameController.minutes = PlayerPrefs.GetFloat(string.Format("worldSize_{0}_minutes", worldSize));
        gameController.seconds = PlayerPrefs.GetFloat(string.Format("worldSize_{0}_seconds", worldSize));
        gameController.minesCountText.text = PlayerPrefs.GetString(string.Format("worldSize_{0}_minesCountText", worldSize));
        gameController.minesFoundCount = PlayerPrefs.GetInt(string.Format("worldSize_{0}_minesFoundCount", worldSize));

        Debug.Log("Loaded!");
    }
}
