/*
 * Drives the main menu's three cyclic selectors (board size, mine rate and skin) and its sound and
 * music toggles. Each setter adds a signed step to a stored position, wraps it, updates the label
 * or enum, and persists the result through CommonScript. Start loads the game data first and then
 * replays the stored positions by passing them to the setters as steps. GetWorldSize and
 * GetMinesSpawnRate turn the chosen enums into the numbers other scripts use. CheckSave shows the
 * saved-game marker for the selected size, and the toggles flip shared flags in CommonScript
 * before telling SoundController and SkinController.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuController : MonoBehaviour
{

    /// <summary>
    /// The numeric value of this enum is the board side length that GetWorldSize returns.
    /// </summary>
    private WorldSizeConst currentWorldSize;
    private int worldSize;
    /// <summary>
    /// Index 0 to 2 into small, medium and large. It is the value persisted, not the side length.
    /// </summary>
    public int currentWorldSizePos;
    /// <summary>
    /// Marker that CheckSave switches on when the selected size has a stored game.
    /// </summary>
    public GameObject savedGameObject;

    private MinesSpawnRateConst currentMinesSpawnRate;
    /// <summary>
    /// Holds the rate as a fraction after GetMinesSpawnRate divides the enum percentage by 100.
    /// </summary>
    private float minesSpawnRate;
    public int currentMinesSpawnRatePos;
    
    private SkinTypeConst currentSkinType;
    private int skinType;
    /// <summary>
    /// Runs from 1 to 5, unlike the two 0-based positions above, so it equals the skin number.
    /// </summary>
    public int currentSkinTypePos;
    
    /// <summary>
    /// Needed by SetSkinType and both toggles, so it must be found before the first SetSkinType
    /// call in Start.
    /// </summary>
    private SkinController skinController;

    public Text worldSizeText;
    public Text minesSpawnRateText;
    public Text exitText;
    public Text quittext;

    /// <summary>
    /// Values are side lengths (9, 14, 18), which SaveSystem uses as its key prefix and as the
    /// save-slot selector.
    /// </summary>
    private enum WorldSizeConst
    {
        SMALL = 9, MEDIUM = 14, LARGE = 18,
    }

    private enum MinesSpawnRateConst
    {
        /// <summary>
        /// Values are percentages of cells that should hold mines.
        /// </summary>
        EASY = 10, MEDIUM = 20, HARD = 30,
    }

    private enum SkinTypeConst
    {
        SKIN1 = 1, SKIN2 = 2, SKIN3 = 3, SKIN4 = 4, SKIN5 = 5,
    }

    private void Start()
    {
        // Must run first so the equiped values read below are already loaded.
        CommonScript.i.InitializeGameData();
        skinController = FindObjectOfType<SkinController>();

        // The stored position is applied as a step added to the current position, e.g. a stored 2
        // on a position of 0 selects 18x18.
        SetWorldSize(CommonScript.i.equipedWorldSize);
        SetMinesSpawnRate(CommonScript.i.equipedMineSpawnRate);
        SetSkinType(CommonScript.i.equipedSkin);
    }

    //Metóda na zvolenie worldSize.
    public void SetWorldSize(int num)
    {
        //Zvuk klikania pri volbe world size worldSize
        SoundController.i.PlaySound("UI_click");

        // Wraps only the exact values 3 and -1. Example: position 2 with step +1 gives 3, which
        // becomes 0, and the label shows "9x9" with SMALL.
        currentWorldSizePos = currentWorldSizePos + num;
        if (currentWorldSizePos == 3)
        {
            currentWorldSizePos = 0;
        }
        else if (currentWorldSizePos == -1)
        {
            currentWorldSizePos = 2;
        }
        if (currentWorldSizePos == 0)
        {
            worldSizeText.text = "9x9";
            currentWorldSize = WorldSizeConst.SMALL;
        }
        else if (currentWorldSizePos == 1)
        {
            worldSizeText.text = "14x14";
            currentWorldSize = WorldSizeConst.MEDIUM;
        }
        else if (currentWorldSizePos == 2)
        {
            worldSizeText.text = "18x18";
            currentWorldSize = WorldSizeConst.LARGE;
        }
        // Refreshes the saved-game marker for the newly chosen size before the position is
        // persisted.
        CheckSave();
        CommonScript.i.SaveEquipedWorldSize(currentWorldSizePos);
    }

    // Kotrola ulozenia hry pre danu WorldSize vo formate oznacenia
    public void CheckSave()
    {
        // Reads the per-size flags that SaveSystem.SaveGame sets and that leaving an unfinished
        // game clears.
        if (currentWorldSizePos == 0)
        {
            if (CommonScript.i._9x9gameIsSaved == true)
            {
                savedGameObject.SetActive(true);
            }
            else if (CommonScript.i._9x9gameIsSaved == false)
            {
                savedGameObject.SetActive(false);
            }
        }
        else if (currentWorldSizePos == 1)
        {
            if (CommonScript.i._14x14gameIsSaved == true)
            {
                savedGameObject.SetActive(true);
            }
            else if (CommonScript.i._14x14gameIsSaved == false)
            {
                savedGameObject.SetActive(false);
            }
        }
        else if (currentWorldSizePos == 2)
        {
            // Position 2 is the 18x18 board.
            if (CommonScript.i._18x18gameIsSaved == true)
            {
                savedGameObject.SetActive(true);
            }
            else if (CommonScript.i._18x18gameIsSaved == false)
            {
                savedGameObject.SetActive(false);
            }
        }
    }
    
    //Metóda ktorá vracia worldSize.
    public int GetWorldSize()
    {
        // Casts the enum to its side length, e.g. MEDIUM gives 14. Before any SetWorldSize call
        // the field holds the enum default, which casts to 0.
        worldSize = (int)currentWorldSize;
        return worldSize;
    }

    //Metóda na zvolenie počtu mín.
    public void SetMinesSpawnRate(int num)
    {
        //Zvuk klikania pri volbe mines spawn rate
        SoundController.i.PlaySound("UI_click");

        // Uses the same wrap as the board size: -1 becomes 2 and 3 becomes 0.
        currentMinesSpawnRatePos = currentMinesSpawnRatePos + num;
        if (currentMinesSpawnRatePos == 3)
        {
            currentMinesSpawnRatePos = 0;
        }
        else if (currentMinesSpawnRatePos == -1)
        {
            currentMinesSpawnRatePos = 2;
        }
        if (currentMinesSpawnRatePos == 0)
        {
            minesSpawnRateText.text = "10%";
            currentMinesSpawnRate = MinesSpawnRateConst.EASY;
        }
        else if (currentMinesSpawnRatePos == 1)
        {
            minesSpawnRateText.text = "20%";
            currentMinesSpawnRate = MinesSpawnRateConst.MEDIUM;
        }
        else if (currentMinesSpawnRatePos == 2)
        {
            minesSpawnRateText.text = "30%";
            currentMinesSpawnRate = MinesSpawnRateConst.HARD;
        }
        // Persists the position (0 to 2), not the percentage.
        CommonScript.i.SaveEquipedMineSpawnRate(currentMinesSpawnRatePos);
    }

    //Metóda ktorá vracia MinesSpawnRate
    public float GetMinesSpawnRate()
    {
        // The int is converted to float before dividing, so MEDIUM gives 20 / 100 = 0.2f rather
        // than integer 0.
        minesSpawnRate = (int)currentMinesSpawnRate;
        minesSpawnRate = minesSpawnRate / 100;
        return minesSpawnRate;
    }

    //Metóda na nastavenie skinu.
    public void SetSkinType(int num)
    {
        //Zvuk klikania pri volbe skinu.
        SoundController.i.PlaySound("UI_click");

        currentSkinTypePos = currentSkinTypePos + num;
        // Example: position 5 with step +1 gives 6, which wraps to 1. Position 1 with step -1
        // gives 0, which wraps to 5.
        if (currentSkinTypePos == 6)
        {
            currentSkinTypePos = 1;
        }
        else if (currentSkinTypePos == 0)
        {
            currentSkinTypePos = 5;
        }
        switch (currentSkinTypePos)
        {
            case 1:
                currentSkinType = SkinTypeConst.SKIN1;
                break;

            case 2:
                currentSkinType = SkinTypeConst.SKIN2;
                break;

            case 3:
                currentSkinType = SkinTypeConst.SKIN3;
                break;

            case 4:
                currentSkinType = SkinTypeConst.SKIN4;
                break;

            case 5:
                currentSkinType = SkinTypeConst.SKIN5;
                break;
        }
        // Because the enum values match the positions, skinType equals currentSkinTypePos. The
        // skin number (1 to 5) is what gets saved, unlike the other two settings.
        skinType = (int)currentSkinType;
        // Applies the sprites before the choice is persisted.
        skinController.EquipSkin(skinType);
        CommonScript.i.SaveEquipedSkin(skinType);
    }
    
    //Tlacitko na vypnutie avizovanych zvukov.
    public void ToggleSoundButton()
    {
        //Zvuk klikania v menu.
        SoundController.i.PlaySound("UI_click");

        //Ziskanie aktualneho stavu zvuku.
        CommonScript.i.GetSoundsStatus();
        // The shared flag is inverted in place and written back. SoundController and the button
        // image then follow the new value.
        CommonScript.i.soundsAreMuted = !CommonScript.i.soundsAreMuted;
        CommonScript.i.SetSoundStatus(CommonScript.i.soundsAreMuted);

        //Kotrola muted, pre varsty zvuk, a upravu tlacitka pre zobrazenie.
        if (CommonScript.i.soundsAreMuted)
        {
            SoundController.i.MuteAllSounds();
        }
        else
        {
            SoundController.i.UnmuteAllSounds();
        }
        // Reads the same soundsAreMuted flag, so it must come after the flip to show the new
        // state.
        skinController.ChangeSoundButtonStatusImage();
    }

    //Tlacitko na vypnutie avizovanej hudby.
    public void ToggleMusicButton()
    {
        //Zvuk klikania v menu.
        SoundController.i.PlaySound("UI_click");

        //Ziskanie aktualneho stavu hudby.
        CommonScript.i.GetMusicsStatus();
        // Same flip-and-store sequence as the sound toggle, using the music flag.
        CommonScript.i.musicsAreMuted = !CommonScript.i.musicsAreMuted;
        CommonScript.i.SetMusicStatus(CommonScript.i.musicsAreMuted);

        //Kotrola muted, pre vracku hudbu, a upravu tlacitka pre zobrazenie.
        if (CommonScript.i.musicsAreMuted)
        {
            SoundController.i.MuteAllMusic();
        }
        else
        {
            SoundController.i.UnmuteAllMusic();
        }
        // Updates the music button to match the just-flipped flag.
        skinController.ChangeMusicButtonStatusImage();
    }
}
