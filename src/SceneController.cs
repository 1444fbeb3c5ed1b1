using UnityEngine;

/// <summary>
/// Switches between menu, game and instruction screens, and decides on leaving a game whether to
/// save it or drop it.
/// </summary>
public class SceneController : MonoBehaviour
{
    //Referencie na Scenes (Canvae)
    public GameObject gameScene;
    public GameObject menuScene;
    public GameObject exitPopUp;
    public GameObject instructionsScene;

    //Referencie na scripty
    private GameController gameController;
    private MenuController menuController;
    private SaveSystem saveSystem;

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        menuController = FindObjectOfType<MenuController>();
        saveSystem = FindObjectOfType<SaveSystem>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // There is no return after quitting, so the later checks still run in this frame.
            if (exitPopUp.activeInHierarchy)
            {
                OnQuitPressed();
            }
            if (gameScene.activeInHierarchy)
            {
                OnBackToMenu();
            }
            else if(instructionsScene.activeInHierarchy)
            {
                InstructionsToMenu();
            }
            else
            {
               exitPopUp.SetActive(true);
            }
        }
    }

    public void OnQuitPressed()
    {
        Application.Quit();
        Debug.Log("Quit");
    }

    public void OnNoPressed()
    {
        exitPopUp.SetActive(false);
    }

    //Metoda na prejsť do game scene (screenu), z menu scene (screenu).
    public void OnPlay()
    {
        //Zvuk play buttonu v menu.
        SoundController.i.PlaySound("play_button_whoosh");

        // The save status is refreshed before the size checks below read the per-size flags.
        CommonScript.i.GetGameSaveStatus();

        //Restartovanie ingame logiky hry.
        gameController.RestartGame();

        //Load Saved Game ak existuje a je spravne selectnuta size v menu.  
        if (CommonScript.i._9x9gameIsSaved == true && menuController.GetWorldSize() == 9)
        {
            saveSystem.LoadGame(9);
            gameController.LoadGame();
        }
        else if (CommonScript.i._14x14gameIsSaved == true && menuController.GetWorldSize() == 14)
        {
            saveSystem.LoadGame(14);
            gameController.LoadGame();
        }
        else if (CommonScript.i._18x18gameIsSaved == true && menuController.GetWorldSize() == 18)
        {
            saveSystem.LoadGame(18);
            gameController.LoadGame();
        }

        gameScene.SetActive(true);
        menuScene.SetActive(false);
    }

    //Metoda na prejsť do  instructions scene (screenu), z  menu scene (screenu).
    public void MenuToInstructions()
    {
        SoundController.i.PlaySound("UI_click");
        instructionsScene.SetActive(true);
        menuScene.SetActive(false);
    }

    //Metoda na prejsť do menu scene (screenu), z  instructions scene (screenu).
    public void InstructionsToMenu()
    {
        SoundController.i.PlaySound("UI_click");
        instructionsScene.SetActive(false);
        menuScene.SetActive(true);
    }

    //Metoda na prejsť do menu scene (screenu), z game scene (screenu).
    public void OnBackToMenu()
    {
        //Zvuk button z play (game) scene na menu scene.
        SoundController.i.PlaySound("UI_click");

        //Zaciatok - logika ulozenia alebo znicenie hry.

        if (gameController.gameFinish == false && GameController.firstClick == false)
        {
            CommonScript.i.SetGameSaveStatus(true);
            saveSystem.SaveGame();
        }
        else
        {
            //Nastavenie gameControl bool jadra, a znicenie hry danej worldSize.
           if(menuController.GetWorldSize() == 9)
            {
                CommonScript.i._9x9gameIsSaved = false;
            }
            else if (menuController.GetWorldSize() == 14)
            {
                CommonScript.i._14x14gameIsSaved = false;
            }
            else if (menuController.GetWorldSize() == 18)
            {
                CommonScript.i._18x18gameIsSaved = false;
            }

            //Nastavenie gameSaved bool v CommonScripte
            CommonScript.i.SetGameSaveStatus(false);
        }         
        //Koniec.

        gameScene.SetActive(false);
        // CheckSave runs before the menu shows so the saved marker reflects the decision just
        // made.
        menuController.CheckSave();
        menuScene.SetActive(true);        
    }

    // Hra pri strate focus (na minimalizaciu), save a backToMenu (OnBackToMenu())
    private void OnApplicationFocus(bool focus)
    {
        Debug.Log("Pause");

        // Losing focus while the game is shown saves through the same path as the back button.
        if (focus == false && gameScene.activeInHierarchy)
        {
            OnBackToMenu();
        }
    }
}
