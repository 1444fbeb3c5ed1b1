/*
 * Represents one board cell as a UI button. SetValues stores the cell's state and places its
 * RectTransform on the grid, spaced by the controller's cellOffSet. Clicks enter through
 * OnButtonClick, which locks every cell for 0.1 s through the controller's shared canClick, and
 * then reach OnButtonTrigger. That method handles hitting a mine, clicking an uncovered number,
 * the first click that places the mines, toggling flags while adjusting minesFoundCount, and
 * uncovering. OnButtonTriggerFix runs the same logic with flag mode briefly switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class MineCell : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside and must be set before SetValues, since sizing and positioning read
    /// cellOffSet from it.
    /// </summary>
    [HideInInspector]
    public GameController gameController;

    public CellStatus cellStatus;
    public bool isThereMine;
    public int minesInArea;
    public GameObject cell;
    public int posY;
    public int posX;
    public Text minesInAreaText;
    /// <summary>
    /// Reset to false by SetValues. SaveSystem stores it and restores it with the rest of the cell.
    /// </summary>
    public bool wasInPool;
    public bool wasChecked;

    public enum CellStatus
    {
        COVER, UNCOVER, FLAG,
    }

    public void SetValues(CellStatus cellStatus, bool isThereMine, int minesInArea, GameObject cell, int posY, int posX)
    {
        this.cellStatus = cellStatus;
        this.isThereMine = isThereMine;
        this.minesInArea = minesInArea;
        this.cell = cell;
        this.posY = posY;
        this.posX = posX;

        // Both calls depend on gameController already being set.
        SetSize();
        SetPosition();

        wasInPool = false;
        wasChecked = false;
    }

    private void SetSize()
    {
        cell.GetComponent<RectTransform>().sizeDelta = new Vector2(gameController.cellOffSet, gameController.cellOffSet);
    }

    private void SetPosition()
    {
        // Example: with cellOffSet 50, posY 2 and posX 3 give anchoredPosition (150, -100),
        // because rows grow downward. The object is named "2|3".
        float posX = this.posX * gameController.cellOffSet;
        float posY = this.posY * -gameController.cellOffSet;

        cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);

        cell.name = string.Format("{0}|{1}", this.posY, this.posX);
    }

    /// <summary>
    /// Forces a dig even in flag mode: placeFlag is cleared for the call and restored afterwards
    /// only if it was true.
    /// </summary>
    public void OnButtonTriggerFix()
    {
        if (gameController.placeFlag == true)
        {
            gameController.placeFlag = false;
            OnButtonTrigger();
            gameController.placeFlag = true;
        }
        else
        {
            OnButtonTrigger();
        }
    }

    private IEnumerator ClickDelay()
    {
        // canClick lives on the controller, so the 0.1 s lock blocks clicks on every cell, not
        // just this one.
        gameController.canClick = false;
        yield return new WaitForSeconds(0.1f);        
        gameController.canClick = true;
    }

    public void OnButtonClick()
    {
        if(gameController.canClick == false)
        {
            return;
        }
        else
        {
            // The lock is started before the trigger runs, so any click arriving during the
            // trigger is already rejected.
            StartCoroutine(ClickDelay());
            OnButtonTrigger();
        }
    }

    public void OnButtonTrigger()
    {
        if (gameController.gameFinish == true)
        {
            return;
        }
        // A finished game ignores every trigger, including the recursive one below.
        Debug.Log("Trigger");
        // A mine ends the game only in dig mode and only while it is not flagged; in flag mode the
        // tap falls through to flagging.
        if (isThereMine == true && gameController.placeFlag == false && cellStatus != CellStatus.FLAG)
        {
            Debug.Log("Boom");
            //Zvuk vybuchnutia narazenej mine
            SoundController.i.PlaySound("bomba_vybuch");

            gameController.gameWon = false;
            gameController.GameFinish();
            return;
        }
        // An uncovered cell with no adjacent mines does nothing. An uncovered number is passed to
        // ClickedOnNumber and then continues through the rest of the method.
        if (cellStatus == CellStatus.UNCOVER)
        {
            if (minesInArea == 0)
            {
                Debug.Log("Can't click");
                return;
            }
            gameController.ClickedOnNumber(posY, posX, minesInArea);
        }
        if (gameController.placeFlag == false)
        {
            //Zvuk normalneho klikania
            SoundController.i.PlaySound("UI_click");
        }
        else if (gameController.placeFlag == true)
        {
            //Zvuk klikania vo forme flag
            SoundController.i.PlaySound("vlajka_klik");
        }
        // firstClick is static and is cleared before mines are spawned around this position. The
        // recursive call then takes the normal flag or dig path instead of spawning again.
        if (GameController.firstClick == true)
        {
            GameController.firstClick = false;
            gameController.SpawnMines(posY, posX);
            gameController.GetMinesInAreaNumber();
            OnButtonTrigger();
        }
        else if (gameController.placeFlag == true)
        {
            if (cellStatus == CellStatus.UNCOVER)
            {
                return;
            }
            else if (cellStatus == CellStatus.COVER)
            {
                // Flagging a mine lowers minesFoundCount and flagging a safe cell raises it.
                // Unflagging reverses the change, so flagging and then unflagging the same cell
                // leaves the count where it was.
                if (isThereMine == true)
                {
                    gameController.minesFoundCount--;
                }
                else
                {
                    gameController.minesFoundCount++;
                }
                cellStatus = CellStatus.FLAG;
                gameController.OnCellChanged(posY, posX);
            }
            else if (cellStatus == CellStatus.FLAG)
            {
                if (isThereMine == false)
                {
                    gameController.minesFoundCount--;
                }
                else
                {
                    gameController.minesFoundCount++;
                }
                cellStatus = CellStatus.COVER;
                gameController.OnCellChanged(posY, posX);
            }
            // Runs after either a flag or an unflag, but not for uncovered cells, which return
            // early.
            gameController.GetFlaggedCellNumber();
        }
        else if (gameController.placeFlag == false)
        {
            // In dig mode, flagged cells are protected from being uncovered.
            if (cellStatus == CellStatus.FLAG)
            {
                return;
            }
            cellStatus = CellStatus.UNCOVER;
            gameController.OnCellChanged(posY, posX);
        }
    }
}
