/*
 * Keeps the player's settings and save flags in PlayerPrefs and mirrors them in public fields,
 * reached through the static instance. InitializeGameData loads every stored value, applies the
 * mute flags to SoundController, then hands language setup to Texts, so Texts must already be
 * found in Awake. The mine rate, world size, skin and save setters update field and storage
 * together. The sound and music setters write storage only, so their fields change only when the
 * Get methods run.
 */
using UnityEngine;

public class CommonScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static CommonScript i;
    public int equipedMineSpawnRate;
    public int equipedWorldSize;
    public int equipedSkin;
    public bool _9x9gameIsSaved;
    public bool _14x14gameIsSaved;
    public bool _18x18gameIsSaved; // stored under the key "19x19gameIsSaved"
    public bool gameIsSaved;
    public bool soundsAreMuted;
    public bool musicsAreMuted;
    public int currentLanguage;
    Texts texts;
    private void Awake()
    {
        if (i == null)
        {
            i = this;
        }
        else
        {
            Destroy(gameObject);
        }
        texts = FindObjectOfType<Texts>();
    }

    public void InitializeGameData()
    {
        LoadEquipedMineSpawnRate();
        LoadEquipedWorldSize();
        LoadEquipedSkin();
        GetGameSaveStatus();
        GetSoundsStatus();
        GetMusicsStatus();
        // Must follow the two status reads above, since it acts on the fields they fill.
        TurnOnOrOffAllSounds();
        GetCurrentLanguage();
    }
    public void GetCurrentLanguage()
    {
        // GetInt returns 0 for a missing key, so a fresh install reads 0 and takes the first-time
        // path.
        currentLanguage = PlayerPrefs.GetInt("currentLanguage");
        if (currentLanguage == 0)//until language is not set first time
        {
            texts.SetLanguageFirstTime();
        }
        else
        texts.SetLanguage();
    }
    public void SetCurrentLanguage()
    {
        PlayerPrefs.SetInt("currentLanguage", currentLanguage);
    }
    public void TurnOnOrOffAllSounds()
    {
        if (musicsAreMuted)
            SoundController.i.MuteAllMusic();
        else
            SoundController.i.UnmuteAllMusic();

        if (soundsAreMuted)
            SoundController.i.MuteAllSounds();
        else
            SoundController.i.UnmuteAllSounds();
    }
    public void SetSoundStatus(bool status)
    {
        PlayerPrefs.SetInt("soundsAreMuted", status ? 1 : 0);
    }
    public void GetSoundsStatus()
    {
        soundsAreMuted = PlayerPrefs.GetInt("soundsAreMuted") != 0;
    }
    public void SetMusicStatus(bool status)
    {
        PlayerPrefs.SetInt("musicsAreMuted", status ? 1 : 0);
    }
    public void GetMusicsStatus()
    {
        musicsAreMuted = PlayerPrefs.GetInt("musicsAreMuted") != 0;
    }

    public void DeleteSaves()
    {
        // Clears storage only; the fields keep their old values until GetGameSaveStatus runs
        // again.
        PlayerPrefs.SetInt("gameIsSaved", 0);
        PlayerPrefs.SetInt("9x9gameIsSaved", 0);
        PlayerPrefs.SetInt("14x14gameIsSaved", 0);
        PlayerPrefs.SetInt("19x19gameIsSaved", 0);
    }
    public void SetGameSaveStatus(bool _gameIsSaved)
    {
            gameIsSaved = _gameIsSaved;
            PlayerPrefs.SetInt("gameIsSaved", gameIsSaved ? 1 : 0);
            // The per-size flags are written from their current fields, so callers set those
            // fields before calling this.
            PlayerPrefs.SetInt("9x9gameIsSaved", _9x9gameIsSaved ? 1 : 0);
            PlayerPrefs.SetInt("14x14gameIsSaved", _14x14gameIsSaved ? 1 : 0);
            PlayerPrefs.SetInt("19x19gameIsSaved", _18x18gameIsSaved ? 1 : 0);
    }

        public void GetGameSaveStatus()
    {
        // A missing key reads as 0, which becomes false.
        _9x9gameIsSaved = PlayerPrefs.GetInt("9x9gameIsSaved") != 0;
        _14x14gameIsSaved = PlayerPrefs.GetInt("14x14gameIsSaved") != 0;
        _18x18gameIsSaved = PlayerPrefs.GetInt("19x19gameIsSaved") != 0;
        gameIsSaved = PlayerPrefs.GetInt("gameIsSaved") != 0;
    }

    public void SaveEquipedMineSpawnRate(int number)
    {
        equipedMineSpawnRate = number;
        PlayerPrefs.SetInt("equipedMineSpawnRate", equipedMineSpawnRate);
    }

    public void LoadEquipedMineSpawnRate()
    {
        // A missing key yields 0, and unlike the skin no default replaces it.
        equipedMineSpawnRate = PlayerPrefs.GetInt("equipedMineSpawnRate");
    }

    public void SaveEquipedWorldSize(int number)
    {
        equipedWorldSize = number;
        PlayerPrefs.SetInt("equipedWorldSize", equipedWorldSize);
    }

    public void LoadEquipedWorldSize()
    {
        equipedWorldSize = PlayerPrefs.GetInt("equipedWorldSize");
    }

    public void SaveEquipedSkin(int number)
    {
        equipedSkin = number;
        PlayerPrefs.SetInt("equipedSkin", equipedSkin);
    }

    public void LoadEquipedSkin()
    {
        equipedSkin = PlayerPrefs.GetInt("equipedSkin");
        // Skin 0 means nothing stored, so a fresh install gets skin 1.
        if (equipedSkin == 0)
        {
            equipedSkin = 1;
        }
    }
}
