/*
 * Runs one mine-sweeping board built from Unity UI objects. RestartGame sizes a square grid from
 * MenuController, fills it with MineCell objects made from a Resources prefab, and skins
 * everything from SkinController's equipped skin. SpawnMines places mines away from one given
 * cell, and GetMinesInAreaNumber then stores each cell's neighbour count. Opening a cell goes
 * through OnCellChanged: numbered cells just show their count, while empty ones start
 * straight-line walks that queue more empty cells in cellToUncover, and Update keeps draining that
 * queue frame by frame and adds diagonal reveals. ClickedOnNumber opens the neighbours of a number
 * once enough flags surround it, and GameFinish, Hint and Timer handle the end state, a one-off
 * mine preview and the elapsed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// mineField, cellsWithMine and cellToUncover are shared by all the methods below. Each MineCell
/// gets this controller in its gameController field in InitializeGameWorld.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// RestartGame sets this and fieldWidth from the same GetWorldSize call, so the grid is square
    /// after a restart. The bound checks below compare y and x against either size, and they depend
    /// on the two being equal.
    /// </summary>
    public int fieldHeight;
    public int fieldWidth;
    /// <summary>
    /// Derived in RestartGame as 900 divided by fieldWidth, e.g. 900 / 10 = 90 for a 10-wide board.
    /// </summary>
    public float cellOffSet;

    /// <summary>
    /// Kept as a float because it holds Mathf.Floor of size times rate. It is cast to int wherever
    /// it is shown or used as a count.
    /// </summary>
    private float minesNumber;
    /// <summary>
    /// Fraction of all cells that become mines, read from MenuController on each restart.
    /// </summary>
    private float minesSpawnRate;
    

    public bool gameFinish = false;
    /// <summary>
    /// null while a game is running. GameFinish treats true as a win and false as a loss, and
    /// changes no sprites while it is still null.
    /// </summary>
    public bool? gameWon = null;
    public bool canUseHint;
    public bool canClick = true;
    /// <summary>
    /// Static, so one value is shared by every GameController instance. RestartGame sets it back to
    /// true.
    /// </summary>
    public static bool firstClick = true;

    public bool placeFlag; // Check what to place mine or flag
    public GameObject mineFieldGameObject; // GameWorld is where Pre-spanwed
    public MineCell[,] mineField; // 2d Array where we store our data Class 

    // Storages //
    public List<MineCell> cellToUncover;
    public List<MineCell> cellsWithMine; // stores mines.

    // Logic
    public int minesFoundCount = 0;
    /// <summary>
    /// SpawnMines sets this to the mine total. GetFlaggedCellNumber later recounts it from the
    /// board.
    /// </summary>
    public int flagPlacedCount = 0;

    // Timer
    public float time;
    /// <summary>
    /// Timer subtracts 60 from time each time it passes 60, so minutes holds whole minutes and time
    /// holds the seconds within the current minute.
    /// </summary>
    public float minutes;
    /// <summary>
    /// A copy of time that Timer truncates to an int for display.
    /// </summary>
    public float seconds;

    [Header("Texts")]
    public Text minesCountText;
    /// <summary>
    /// Shows elapsed time as " mm:ss", written by Timer every frame until the game finishes.
    /// </summary>
    public Text timerText;

    [Space]
    [Header("----------------------------------------------------------")]

    // Skin Media
    public GameObject minesInfoBackground;
    public GameObject timerInfoBackground;
    public GameObject backgroundGameObject;
    public GameObject bombGameObject;
    public GameObject smileCellGameObject;
    public GameObject changerGameObject;
    public GameObject hintGameObject;
    public GameObject backToMenuGameObject;

    [Space]
    [Header("----------------------------------------------------------")]

    private SkinController skinController;
    private MenuController menuController;

    private int count;

    private void Awake()
    {
        // Both controllers are looked up once here. Every later read of the board size, mine rate
        // or skin sprites goes through these two fields.
        skinController = FindObjectOfType<SkinController>();
        menuController = FindObjectOfType<MenuController>();
    }
  
    /// <summary>
    /// Removes the previous board so RestartGame can build a new one. It iterates the old
    /// mineField, so it must run before the sizes change.
    /// </summary>
    private void DestroyCells()
    { 
        // With no child cells under mineFieldGameObject there is nothing to destroy, as on the
        // first restart, so the method returns early.
        if (mineFieldGameObject.transform.childCount == 0) return;

        // Empties the mine list so the next SpawnMines starts from zero mines and Hint sees an
        // empty list until then.
        cellsWithMine.RemoveRange(0, cellsWithMine.Count);

        // Unity removes destroyed objects at the end of the frame. InitializeGameWorld then
        // replaces mineField with a new array.
        foreach (var cell in mineField) Destroy(cell.gameObject);
    }

    /// <summary>
    /// Re-applies skin sprites to the current mineField. Uncovered cells get bt_off, flagged cells
    /// get bomb_selector, covered cells keep the sprite they already have, and every cell's number
    /// color is set again.
    /// </summary>
    public void LoadGame()
    {
        // The mine total comes from the saved board, not from the density the menu shows now.
        minesNumber = cellsWithMine.Count;

        // Walks every cell of the 2D array in one loop, since foreach over a multidimensional
        // array visits all elements.
        foreach (var cell in mineField)
        {
            if (cell.cellStatus == MineCell.CellStatus.UNCOVER)
            {
                cell.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            }
            else if(cell.cellStatus == MineCell.CellStatus.FLAG)
            {
                cell.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb_selector;
            }

            ChangeNumberColor(cell);
        }

        // The hint button is drawn at half opacity once its single use is spent, and at full
        // opacity otherwise.
        if (!canUseHint)
        {
            hintGameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, .5f);
        }
        else
        {
            hintGameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
            
    }

    public void OnRestartPressed()
    {
        // Plays the click sound before rebuilding, so the sound is not tied to any object that the
        // restart destroys.
        SoundController.i.PlaySound("UI_click");
        RestartGame();
    }

    /// <summary>
    /// Resets the state flags, reads the size and mine rate, builds and skins a fresh grid, and
    /// shows the expected mine count. No mines are placed here: cellsWithMine stays empty until
    /// SpawnMines runs.
    /// </summary>
    public void RestartGame()
    {
        // Must come first, while fieldWidth and fieldHeight still describe the old mineField that
        // DestroyCells iterates.
        DestroyCells();

        // Bool Stuff //

        gameFinish = false;
        placeFlag = false;
        gameWon = null;
        firstClick = true;
        canUseHint = true;

        //Setup World

        time = 0;
        minutes = 0;

        // Both sides come from the same call, which is what keeps the mixed width and height bound
        // checks in this class consistent.
        fieldWidth = menuController.GetWorldSize();
        fieldHeight = menuController.GetWorldSize();

        minesSpawnRate = menuController.GetMinesSpawnRate();
        // The float literal keeps the division fractional, e.g. 900f / 16 = 56.25 instead of the
        // integer result 56.
        cellOffSet = 900f / fieldWidth;

        // Restart game //

        InitializeGameWorld();        
        
        InitializeSkin();

        // Setup Texts
        minesNumber = Mathf.Floor(fieldHeight * fieldWidth * minesSpawnRate);
        // Shows the floored count before any click, e.g. a 10×10 board at rate 0.15 gives
        // floor(15) = 15, shown as "15 ".
        minesCountText.text = minesNumber.ToString() + " ";
    }

    /// <summary>
    /// Assigns every HUD sprite from currentlyEquipedSkin and resets the hint button to full
    /// opacity.
    /// </summary>
    public void InitializeSkin()
    {
        minesInfoBackground.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.info_bg;
        timerInfoBackground.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.info_bg;

        backgroundGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.background;
        bombGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.ico_bomb;

        changerGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_select_shovel_on;
        SpriteState saveSpriteState = new SpriteState() { pressedSprite = skinController.currentlyEquipedSkin.bt_select_shovel_off };
        changerGameObject.GetComponent<Button>().spriteState = saveSpriteState;

        smileCellGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.game_new;

        hintGameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        hintGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.hint;

        backToMenuGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_menu;

        // Auto Changers
        changerGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_select_flag_on;
        // The later assignments are the ones that stay: the changer shows bt_select_flag_on, the
        // same sprite WhatToPlace uses for dig mode (placeFlag false), which RestartGame sets.
        saveSpriteState.pressedSprite = skinController.currentlyEquipedSkin.bt_select_shovel_off;
        changerGameObject.GetComponent<Button>().spriteState = saveSpriteState;
    }

    /// <summary>
    /// Creates one cell per grid position from the "Cell" prefab in Resources, parented under
    /// mineFieldGameObject. Cells are created row by row, y outer and x inner, and each starts
    /// covered, mine-free, with a count of 0 and its own y and x.
    /// </summary>
    private void InitializeGameWorld()
    {
        mineField = new MineCell[fieldWidth, fieldHeight];

        for (int y = 0; y < fieldHeight; y++)
        {
            for (int x = 0; x < fieldWidth; x++)
            {

                GameObject tempCell = Instantiate(Resources.Load("Cell") as GameObject, mineFieldGameObject.transform);
                mineField[y, x] = tempCell.GetComponent<MineCell>();
                // Gives the cell a reference back to this controller, set before SetValues runs.
                mineField[y, x].gameController = this;
                mineField[y, x].SetValues(MineCell.CellStatus.COVER, false, 0, tempCell, y, x);

                // Every new cell starts with the covered sprite of the current skin.
                mineField[y, x].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_on;
               
            }
        }
    }

    /// <summary>
    /// Switches between flag mode and dig mode. The changer shows bt_select_flag_off while flagging
    /// and bt_select_flag_on while digging.
    /// </summary>
    public void WhatToPlace()
    {
        SoundController.i.PlaySound("UI_click");

        placeFlag = !placeFlag;
        if(placeFlag)
            changerGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_select_flag_off;
        else
            changerGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_select_flag_on;
    }

    public void Hint()
    {
        Debug.Log((!canUseHint).ToString() + " " + (cellsWithMine.Count == 0).ToString());
        // Refused before the first click has placed any mines, after one use, and once the game is
        // over. canUseHint is set back to true only in RestartGame.
        if (!canUseHint || cellsWithMine.Count == 0 || gameFinish) return;

        SoundController.i.PlaySound("UI_click");

        // Cleared before the coroutine starts, so a second press during the one-second preview is
        // refused by the check above.
        canUseHint = false;
        hintGameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, .5f);

        StartCoroutine(ShowMines());
    }

    IEnumerator ShowMines()
    {
        // Every mine shows the bomb sprite during the preview, whatever its status.
        foreach (var mC in cellsWithMine)
        {
            mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb;
        }

        // After one second, covered and flagged mines get their normal sprites back, unless the
        // game ended meanwhile and shows its own mines. Any other mine keeps the bomb sprite.
        yield return new WaitForSeconds(1f);
        if (gameFinish) yield break;

        foreach (var mC in cellsWithMine)
        {
            if (mC.cellStatus == MineCell.CellStatus.COVER)
            {
                mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_on;
            }
            else if (mC.cellStatus == MineCell.CellStatus.FLAG)
            {
                mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb_selector;
            }

        }
    }
    /// <summary>
    /// Places the mines so that none lands on the cell at (posY, posX). It recomputes the total
    /// from the current size and rate and resets both counters and the counter text to that total.
    /// </summary>
    public void SpawnMines(int posY, int posX)
    {
        Debug.Log("Spawning...");
        minesNumber = Mathf.Floor(fieldHeight * fieldWidth * minesSpawnRate);
        flagPlacedCount = (int)minesNumber;
        minesFoundCount = (int)minesNumber;
        minesCountText.text = minesFoundCount.ToString() + " ";

        int x, y;
        // When a pick hits an existing mine or the excluded cell, i-- repeats that iteration, so
        // exactly minesNumber distinct cells end up mined. This needs at least that many other
        // cells, or the retries go on.
        for (int i = 0; i < minesNumber; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so each pick lies in
            // 0..size-1.
            y = UnityEngine.Random.Range(0, fieldHeight);
            x = UnityEngine.Random.Range(0, fieldHeight);

            // Example: after a first click at (2,3), a random pick of (2,3) is rejected and drawn
            // again.
            if (mineField[y, x].isThereMine || (posY == y && posX == x))
            {
                i--;
                Debug.Log("Match!!: " + y + "|" + x);
            }
            else
            {
                mineField[y, x].isThereMine = true;
                cellsWithMine.Add(mineField[y, x]);
            }
        }
    }
    /// <summary>
    /// Stores each cell's neighbour-mine count. It must run after SpawnMines, because the counts
    /// read isThereMine, and mine cells get 0.
    /// </summary>
    public void GetMinesInAreaNumber()
    {
        for (int y = 0; y < fieldHeight; y++)
        {
            for (int x = 0; x < fieldWidth; x++)
            {
                
                mineField[y, x].minesInArea = CheckMinesInArea(y,x);
            }
        }
    }

    /// <summary>
    /// Ends the game. gameFinish is set first, which stops Timer and makes a running hint preview
    /// exit without restoring sprites.
    /// </summary>
    public void GameFinish()
    {
        gameFinish = true;
        // Win: plays the win sound, shows game_win, and reveals every mine with the bomb sprite.
        if (gameWon == true)
        {
            SoundController.i.PlaySound("result_win");

            smileCellGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.game_win;
            foreach (var mC in cellsWithMine)
            {
                mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb;
            }
            Debug.Log("Congrats");
        }
        else if(gameWon == false)
        {
            // Loss: shows game_over and marks the mines on the board.
            smileCellGameObject.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.game_over;
            ShowMines();
            // Flagged mines keep bomb_selector and covered mines get bomb_hit. Uncovered mines
            // keep the sprite they already have.
            foreach (var mC in cellsWithMine)
            {
                if (mC.cellStatus == MineCell.CellStatus.FLAG)
                {
                    mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb_selector;
                }
                else if (mC.cellStatus == MineCell.CellStatus.COVER)
                {
                    mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb_hit;
                }
            }

            // Flags placed on safe cells are marked with bomb_x.
            foreach (var mC in mineField)
            {
                if (mC.cellStatus == MineCell.CellStatus.FLAG && !mC.isThereMine)
                {
                    mC.cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb_x;
                }
            }
        }
    }

    /// <summary>
    /// Counts mines among the up to eight neighbours, skipping positions off the board. Example:
    /// the corner (0,0) checks only (1,0), (0,1) and (1,1).
    /// </summary>
    private int CheckMinesInArea(int posY, int posX)
    {
        // Mine cells return 0, because a mine shows no count of its own.
        if (mineField[posY, posX].isThereMine) return 0;
        
        int number = 0;

        // Checking Diagonals + Left Corner Check
        if (posY > 0 && posX > 0 && mineField[posY - 1, posX - 1].isThereMine) number++;
        if (posX > 0 && mineField[posY, posX - 1].isThereMine) number++;
        if (posX > 0 && posY < fieldWidth - 1 && mineField[posY + 1, posX - 1].isThereMine) number++;
        if (posY < fieldWidth - 1 && mineField[posY + 1, posX].isThereMine) number++;
        if (posX < fieldHeight - 1 && posY < fieldWidth - 1 && mineField[posY + 1, posX + 1].isThereMine) number++;
        if (posX < fieldHeight - 1 && mineField[posY, posX + 1].isThereMine) number++;
        if (posX < fieldHeight - 1 && posY > 0 && mineField[posY - 1, posX + 1].isThereMine) number++;
        if (posY > 0 && mineField[posY - 1, posX].isThereMine) number++;

        return number;
    }

    /// <summary>
    /// Opens the neighbours of a number once its flags account for all of its mines. Each flagged
    /// mine lowers the count by 1. Example: a 2 with two flagged mines reaches 0 and opens the
    /// rest; with one flagged mine it stays 1 and nothing opens.
    /// </summary>
    public void ClickedOnNumber(int posY, int posX, int minesInArea)
    {
        // Every neighbour check below is guarded by the board edge, so border cells test only the
        // neighbours that exist.
        if (posY > 0 && posX > 0)
        {
            if (mineField[posY - 1, posX - 1].isThereMine && mineField[posY - 1, posX - 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY - 1, posX - 1].isThereMine && mineField[posY - 1, posX - 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                // A flag on a safe neighbour sets the -1 marker, which later flagged mines only
                // lower, and which ends the game as a loss below.
                minesInArea = -1;
            }

        }
        if (posX > 0)
        {
            if (mineField[posY, posX - 1].isThereMine && mineField[posY, posX - 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY, posX - 1].isThereMine && mineField[posY, posX - 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }

        }
        if (posX > 0 && posY < fieldWidth - 1)
        {
            if (mineField[posY + 1, posX - 1].isThereMine && mineField[posY + 1, posX - 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY + 1, posX - 1].isThereMine && mineField[posY + 1, posX - 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }

        }
        if (posY < fieldWidth - 1)
        {
            if (mineField[posY + 1, posX].isThereMine && mineField[posY + 1, posX].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY + 1, posX].isThereMine && mineField[posY + 1, posX].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }

        }
        if (posX < fieldHeight - 1 && posY < fieldWidth - 1)
        {
            if (mineField[posY + 1, posX + 1].isThereMine && mineField[posY + 1, posX + 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY + 1, posX + 1].isThereMine && mineField[posY + 1, posX + 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }

        }
        if (posX < fieldHeight - 1)
        {
            if (mineField[posY, posX + 1].isThereMine && mineField[posY, posX + 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY, posX + 1].isThereMine && mineField[posY, posX + 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }

        }
        if (posX < fieldHeight - 1 && posY > 0)
        {
            if (mineField[posY - 1, posX + 1].isThereMine && mineField[posY - 1, posX + 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY - 1, posX + 1].isThereMine && mineField[posY - 1, posX + 1].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }

        }
        if (posY > 0)
        {
            if (mineField[posY - 1, posX].isThereMine && mineField[posY - 1, posX].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea--;
            }
            else if (!mineField[posY - 1, posX].isThereMine && mineField[posY - 1, posX].cellStatus == MineCell.CellStatus.FLAG)
            {
                minesInArea = -1;
            }
        }
        // At zero, every covered, mine-free neighbour is opened through its own
        // OnButtonTriggerFix. Flagged and already-uncovered cells are left alone.
        if (minesInArea == 0)
        {
            // Left Corner Destroyer
            if (posY > 0 && posX > 0 && !mineField[posY - 1, posX - 1].isThereMine && mineField[posY - 1, posX - 1].cellStatus == MineCell.CellStatus.COVER)
            { 
                mineField[posY - 1, posX - 1].OnButtonTriggerFix(); 
            }

            // Up Dest
            if (posY > 0 && !mineField[posY - 1, posX].isThereMine && mineField[posY - 1, posX].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY - 1, posX].OnButtonTriggerFix(); 
            }

            // Right Corner Destroyer
            if (posY > 0 && posX < fieldWidth - 1 && !mineField[posY - 1, posX + 1].isThereMine && mineField[posY - 1, posX + 1].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY - 1, posX + 1].OnButtonTriggerFix(); 
            }

            // Right Dest
            if (posX < fieldWidth - 1 && !mineField[posY, posX + 1].isThereMine && mineField[posY, posX + 1].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY, posX + 1].OnButtonTriggerFix(); 
            }

            // Right Corner Destroyer
            if (posY < fieldHeight - 1 && posX < fieldWidth - 1 && !mineField[posY + 1, posX + 1].isThereMine && mineField[posY + 1, posX + 1].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY + 1, posX + 1].OnButtonTriggerFix(); 
            }

            // Down Dest
            if (posY < fieldHeight - 1 && !mineField[posY + 1, posX].isThereMine && mineField[posY + 1, posX].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY + 1, posX].OnButtonTriggerFix(); 
            }

            // Left Corner Destroyer
            if (posX > 0 && posY < fieldHeight - 1 && !mineField[posY + 1, posX - 1].isThereMine && mineField[posY + 1, posX - 1].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY + 1, posX - 1].OnButtonTriggerFix(); 
            }

            // Left Dest
            if (posX > 0 && !mineField[posY, posX - 1].isThereMine && mineField[posY, posX - 1].cellStatus == MineCell.CellStatus.COVER) 
            { 
                mineField[posY, posX - 1].OnButtonTriggerFix(); 
            }
        }
        else if(minesInArea < 0)
        {
            // A negative result means at least one flag sits on a safe neighbour. That loses the
            // game with the fail sound.
            SoundController.i.PlaySound("result_fail");

            gameWon = false;
            GameFinish();
        }else Debug.Log("Cant click");
    }

    /// <summary>
    /// Updates a cell after its state has changed. In flag mode it redraws the flag or the covered
    /// sprite and tests for a win. In dig mode it reveals the cell and starts the flood from it.
    /// </summary>
    public void OnCellChanged(int posY, int posX)
    {
        if (placeFlag == true)
        {
            if (mineField[posY, posX].cellStatus == MineCell.CellStatus.FLAG)
            {
                mineField[posY, posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bomb_selector;
            }
            else if (mineField[posY, posX].cellStatus == MineCell.CellStatus.COVER)
            {
                mineField[posY, posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_on;
            }

            // In this class only SpawnMines assigns minesFoundCount, so this win test depends on
            // whatever lowers it to 0.
            if (minesFoundCount == 0)
            {
                gameWon = true;
                GameFinish();
            }
        }
        else
        {
            // Numbered cell: the count is shown with its skin color on the uncovered sprite.
            if (mineField[posY, posX].minesInArea > 0)
            {
                mineField[posY, posX].minesInAreaText.text = mineField[posY, posX].minesInArea.ToString();
                ChangeNumberColor(mineField[posY, posX]);

                mineField[posY, posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            }
            else
            {
                mineField[posY, posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
                Debug.Log("Cheking Corrners");
                // An empty cell also reveals the numbered cells on its diagonals, which the
                // straight walks never reach.
                CheckCornerOnClick(posY, posX);
            }

            // For a numbered cell the walks stop at once, because each of them returns when its
            // starting cell has a count.
            CheckSurroundings(posY, posX);
        }
    }

    /// <summary>
    /// Cells show colored digits only for the skins named "sk1" and "sk5", with one color for each
    /// count from 1 to 8. For those skins, a count of 0 leaves the color unchanged. Every other
    /// skin uses one fixed color for all counts.
    /// </summary>
    void ChangeNumberColor(MineCell cell)
    {
        if(skinController.currentlyEquipedSkin.name == "sk1" || skinController.currentlyEquipedSkin.name == "sk5")
        {
            switch (cell.minesInArea)
            {
                case 1:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(0f, .30980392f, 1f);
                    break;

                case 2:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(0f, .5058824f, 0f);
                    break;

                case 3:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(.92941177f, .10980392f, .14117648f);
                    break;

                case 4:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(.69411767f, 0f, .14117648f);
                    break;

                case 5:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(.9254902f, 0f, .54901963f);
                    break;

                case 6:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(.6156863f, 0f, .54901963f);
                    break;

                case 7:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(.70980394f, .32156864f, 0f);
                    break;

                case 8:
                    cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(1f, .34117648f, 0f);
                    break;
            }
        }
        else
        {
            cell.cell.transform.GetChild(0).GetComponent<Text>().color = new Color(255, 255, 255);
        }
    }

    /// <summary>
    /// Starts the four straight walks from a cell. An uncovered numbered cell returns early, and a
    /// covered numbered cell reaches the walks but each of them stops right away.
    /// </summary>
    private void CheckSurroundings(int _posY, int _posX)
    {
        if (mineField[_posY, _posX].minesInArea > 0 && mineField[_posY, _posX].cellStatus != MineCell.CellStatus.COVER)
            return;

        CheckUp(_posY, _posX);
        CheckRight(_posY, _posX);
        CheckDown(_posY, _posX);
        CheckLeft(_posY, _posX);
    }
    /// <summary>
    /// Adds the frame time and rolls whole minutes over. Example: time 59.9 plus 0.2 becomes 60.1,
    /// so time drops to 0.1 and minutes goes up by 1.
    /// </summary>
    private void Timer()
    {
        if (gameFinish == true) return;

        time += Time.deltaTime;

        if(time >= 60)
        {
            time -= 60;
            minutes++;
        }

        seconds = time;

        // Both parts are zero-padded to two digits, e.g. minutes 3 and seconds 5.7 display as "
        // 03:05".
        timerText.text = " " + minutes.ToString("F0").PadLeft(2, '0') + ":" + ((int)seconds).ToString().PadLeft(2, '0');
    }

    private void Update()
    {
        // CheatCodes
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Pressing R wipes every PlayerPrefs key, not just the keys of this game.
            PlayerPrefs.DeleteAll();
        }
        
        Timer();

        // ----Update from list-------------------//
        try
        {
            // Drains the flood queue. When CheckSurroundings adds new cells, the List enumerator
            // throws on its next step, the empty catch ends this frame's pass, and the next frame
            // starts the loop again. Cells whose wasChecked is already set are skipped then.
            foreach (var mC in cellToUncover)
            {
                if (mC == null) { cellToUncover.Remove(mC); }

                if (!mC.wasChecked)
                {
                    mC.wasChecked = true;
                    CheckSurroundings(mC.posY, mC.posX);
                }

                // Queued empty cells also get their enclosed diagonal numbers revealed, and this
                // happens on every pass.
                if (mC.minesInArea == 0)
                {
                    CheckCorners(mC.posY, mC.posX);
                }
            }
        
    }
        catch { }
}
    /// <summary>
    /// Reveals the numbered cells on the four diagonals of a clicked empty cell. Straight
    /// neighbours are left to the walks, and empty diagonals are not opened here.
    /// </summary>
    void CheckCornerOnClick(int posY, int posX)
    {
        try
        {
            if (posY > 0 && posX > 0)
            {
                if (mineField[posY - 1, posX - 1].minesInArea > 0) UncoverNumber(posY - 1, posX - 1);
            }

            if (posX > 0 && posY < fieldWidth - 1)
            {
                if (mineField[posY + 1, posX - 1].minesInArea > 0) UncoverNumber(posY + 1, posX - 1);
            }

            if (posX < fieldHeight - 1 && posY < fieldWidth - 1)
            {
                if (mineField[posY + 1, posX + 1].minesInArea > 0) UncoverNumber(posY + 1, posX + 1);
            }

            if (posX < fieldHeight - 1 && posY > 0)
            {
                if (mineField[posY - 1, posX + 1].minesInArea > 0) UncoverNumber(posY - 1, posX + 1);
            }
        }
        catch { Debug.Log("IDK"); }
    }

    /// <summary>
    /// Reveals a diagonal number that sits between two uncovered orthogonal numbers. Example: if
    /// the cells above and to the left of an empty cell both show numbers, the walks stop at them
    /// and never reach the upper-left cell, so it is uncovered here.
    /// </summary>
    void CheckCorners(int posY, int posX)
    {
        try
        {
            // Only the upper corners are tried here, and only when the cell above is an uncovered
            // number.
            if (posY > 0)
            {
                if (mineField[posY - 1, posX].minesInArea > 0 && mineField[posY - 1, posX].cellStatus == MineCell.CellStatus.UNCOVER)
                {
                    if (posX > 0)
                    {
                        if (mineField[posY, posX - 1].minesInArea > 0 && mineField[posY, posX - 1].cellStatus == MineCell.CellStatus.UNCOVER)
                        {
                            UncoverNumber(posY - 1, posX - 1);
                        }
                    }
                    if (posX < fieldWidth - 1)
                    {
                        if (mineField[posY, posX + 1].minesInArea > 0 && mineField[posY, posX + 1].cellStatus == MineCell.CellStatus.UNCOVER)
                        {
                            UncoverNumber(posY - 1, posX + 1);
                        }
                    }
                }
            }
            // The same test for the two lower corners, anchored on the cell below.
            if (posY < fieldWidth - 1)
            {
                if (mineField[posY + 1, posX].minesInArea > 0 && mineField[posY + 1, posX].cellStatus == MineCell.CellStatus.UNCOVER)
                {
                    if (posX > 0)
                    {
                        if (mineField[posY, posX - 1].minesInArea > 0 && mineField[posY, posX - 1].cellStatus == MineCell.CellStatus.UNCOVER)
                        {
                            UncoverNumber(posY + 1, posX - 1);
                        }
                    }
                    if (posX < fieldWidth - 1)
                    {
                        if (mineField[posY, posX + 1].minesInArea > 0 && mineField[posY, posX + 1].cellStatus == MineCell.CellStatus.UNCOVER)
                        {
                            UncoverNumber(posY + 1, posX + 1);
                        }
                    }
                }
            }
        }
        catch { Debug.Log("World was tooo big"); }
    }

    /// <summary>
    /// wasChecked makes repeated calls for the same cell a no-op, and a flagged cell keeps its flag.
    /// </summary>
    void UncoverNumber(int posY, int posX)
    {
        if (mineField[posY, posX].wasChecked || mineField[posY, posX].cellStatus == MineCell.CellStatus.FLAG)
        {
            return;
        }
        // An empty cell is marked checked before OnButtonTrigger, so any later call for the same
        // cell returns at the first check.
        if (mineField[posY, posX].minesInArea == 0)
        {
            mineField[posY, posX].wasChecked = true;


            Debug.Log("AA " + mineField[posY, posX]);
            mineField[posY, posX].OnButtonTrigger();
        }
        else
        {
            // A numbered cell is shown directly and wasChecked is not set, so calling it again
            // repeats the same drawing.
            mineField[posY, posX].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[posY, posX].minesInAreaText.text = mineField[posY, posX].minesInArea.ToString();
            ChangeNumberColor(mineField[posY, posX]);

            mineField[posY, posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;

        }

    }

    /// <summary>
    /// Walks straight up from an empty cell, uncovering empty cells and queueing them, until it
    /// meets a mine, an uncovered cell, a number, or the top edge. Example: going up through 0, 0,
    /// 2 uncovers both zeros and the 2, then stops.
    /// </summary>
    private void CheckUp(int _posY, int _posX)
    {
        // A mine directly above ends the walk without touching anything.
        if (_posY > 0 && mineField[_posY - 1, _posX].isThereMine) return;
        // The walk spreads only from empty cells, and an already uncovered cell above means that
        // direction is done.
        if (mineField[_posY, _posX].minesInArea > 0 || _posY > 0 && mineField[_posY - 1, _posX].cellStatus == MineCell.CellStatus.UNCOVER)
        {
            return;
        }
        // A flag is stepped over without changing it, and the walk goes on from the flagged cell's
        // position.
        if (_posY > 0 && mineField[_posY - 1, _posX].cellStatus == MineCell.CellStatus.FLAG)
        {
            CheckUp(_posY - 1, _posX);
            return;
        }

        // An empty cell is uncovered, queued once through wasInPool for Update, and the walk
        // continues from it.
        if (_posY > 0 && mineField[_posY - 1, _posX].minesInArea == 0)
        {
            mineField[_posY - 1, _posX].cellStatus = MineCell.CellStatus.UNCOVER;

            mineField[_posY - 1, _posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;

            if (!mineField[_posY - 1, _posX].wasInPool) { cellToUncover.Add(mineField[_posY - 1, _posX]); mineField[_posY - 1, _posX].wasInPool = true; };
            CheckUp(_posY - 1, _posX);
            return;
        }
        else if (_posY > 0 && mineField[_posY - 1, _posX].minesInArea > 0)
        {
            // A numbered cell is uncovered with its count shown, and the walk ends here because it
            // does not recurse.
            mineField[_posY - 1, _posX].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY - 1, _posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            ChangeNumberColor(mineField[_posY - 1, _posX]);

            mineField[_posY - 1, _posX].minesInAreaText.text = mineField[_posY - 1, _posX].minesInArea.ToString();
        }
    }

    /// <summary>
    /// The same walk as CheckUp, going toward larger x and bounded by fieldWidth.
    /// </summary>
    private void CheckRight(int _posY, int _posX)
    {
        if (_posX < fieldWidth - 1 && mineField[_posY, _posX + 1].isThereMine) return;
        if (mineField[_posY, _posX].minesInArea > 0 || _posX < fieldWidth - 1 && mineField[_posY, _posX + 1].cellStatus == MineCell.CellStatus.UNCOVER)
        {
            return;
        }
        if (_posX < fieldWidth - 1 && mineField[_posY, _posX + 1].cellStatus == MineCell.CellStatus.FLAG)
        {
            CheckRight(_posY, _posX + 1);
            return;
        }

        if (_posX < fieldWidth - 1 && mineField[_posY, _posX + 1].minesInArea == 0)
        {
            mineField[_posY, _posX + 1].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY, _posX + 1].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            if (!mineField[_posY, _posX + 1].wasInPool) { cellToUncover.Add(mineField[_posY, _posX + 1]); mineField[_posY, _posX + 1].wasInPool = true; }
            CheckRight(_posY, _posX + 1);
            return;
        }
        else if (_posX < fieldWidth - 1 && mineField[_posY, _posX + 1].minesInArea > 0)
        {
            // A numbered cell ends the walk after showing its count.
            mineField[_posY, _posX + 1].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY, _posX + 1].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            ChangeNumberColor(mineField[_posY, _posX + 1]);

            mineField[_posY, _posX + 1].minesInAreaText.text = mineField[_posY, _posX + 1].minesInArea.ToString();
        }
    }

    /// <summary>
    /// The same walk as CheckUp, going toward larger y and bounded by fieldHeight.
    /// </summary>
    private void CheckDown(int _posY, int _posX)
    {
        // Negative rows are refused before any array access.
        if (_posY < 0) return;
        if (_posY < fieldHeight - 1 && mineField[_posY + 1, _posX].isThereMine) return;
        if (mineField[_posY, _posX].minesInArea > 0 || _posY > fieldHeight - 1 && mineField[_posY + 1, _posX].cellStatus == MineCell.CellStatus.UNCOVER)
        {
            return;
        }
        if (_posY < fieldHeight - 1 && mineField[_posY + 1, _posX].cellStatus == MineCell.CellStatus.FLAG)
        {
            CheckDown(_posY + 1, _posX);
            return;
        }

        if (_posY < fieldHeight - 1 && mineField[_posY + 1, _posX].minesInArea == 0)
        {
            mineField[_posY + 1, _posX].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY + 1, _posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            if (!mineField[_posY + 1, _posX].wasInPool) { cellToUncover.Add(mineField[_posY + 1, _posX]); mineField[_posY + 1, _posX].wasInPool = true; }
            CheckDown(_posY + 1, _posX);
            return;
        }
        else if (_posY < fieldHeight - 1 && mineField[_posY + 1, _posX].minesInArea > 0)
        {
            // A numbered cell ends the walk after showing its count.
            mineField[_posY + 1, _posX].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY + 1, _posX].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            ChangeNumberColor(mineField[_posY + 1, _posX]);

            mineField[_posY + 1, _posX].minesInAreaText.text = mineField[_posY + 1, _posX].minesInArea.ToString();
        }
    }

    /// <summary>
    /// The same walk as CheckUp, going toward smaller x and stopping at column 0.
    /// </summary>
    private void CheckLeft(int _posY, int _posX)
    {
        if (_posX > 0 && mineField[_posY, _posX - 1].isThereMine) return;
        if (mineField[_posY, _posX].minesInArea > 0 || _posX > 0 && mineField[_posY, _posX - 1].cellStatus == MineCell.CellStatus.UNCOVER)
        {
            return;
        }
        if (_posX > 0 && mineField[_posY, _posX - 1].cellStatus == MineCell.CellStatus.FLAG)
        {
            CheckLeft(_posY, _posX - 1);
            return;
        }

        if (_posX > 0 && mineField[_posY, _posX - 1].minesInArea == 0)
        {
            mineField[_posY, _posX - 1].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY, _posX - 1].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            if (!mineField[_posY, _posX - 1].wasInPool) { cellToUncover.Add(mineField[_posY, _posX - 1]); mineField[_posY, _posX - 1].wasInPool = true; }
            CheckLeft(_posY, _posX - 1);
            return;
        }
        else if (_posX > 0 && mineField[_posY, _posX - 1].minesInArea > 0)
        {
            // A numbered cell ends the walk after showing its count.
            mineField[_posY, _posX - 1].cellStatus = MineCell.CellStatus.UNCOVER;
            mineField[_posY, _posX - 1].cell.GetComponent<Image>().sprite = skinController.currentlyEquipedSkin.bt_off;
            ChangeNumberColor(mineField[_posY, _posX - 1]);

            mineField[_posY, _posX - 1].minesInAreaText.text = mineField[_posY, _posX - 1].minesInArea.ToString();
        }
    }

    /// <summary>
    /// Recounts every flag on the board and shows the mines left as the total minus the flags.
    /// Example: 15 mines with 4 flags shows "11 ", and more flags than mines shows a negative
    /// number.
    /// </summary>
    public void GetFlaggedCellNumber()
    {
        flagPlacedCount = 0;
        foreach (var mC in mineField)
        {
            if (mC.cellStatus == MineCell.CellStatus.FLAG) flagPlacedCount++;
        }
        Debug.Log((int)minesNumber + " " + flagPlacedCount);
        minesCountText.text = ((int)minesNumber - flagPlacedCount).ToString() + " ";
    }

}
