/*
 * Drives the language selector on a menu screen. The active language is an index from 1 to 7 held
 * in CommonScript.i.currentLanguage, in the order English, German, French, Spanish, Portuguese,
 * Italian, Russian. SetLanguageFirstTime picks the index from the device language, and
 * ChangeLanguage steps to the next one. Both end in SetLanguage, which reloads LocalizationManager
 * for that language, swaps the flag sprite and refills the four UI texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Texts : MonoBehaviour
{
    public Text instructionsTitle;
    public Text instructionsText;
    public Text exitTitle;
    public Text exitText;

    public Image currentLanguageFlag;
    public Sprite engFlag;
    public Sprite deFlag;
    public Sprite frFlag;
    public Sprite spFlag;
    public Sprite ptFlag;
    public Sprite itFlag;
    public Sprite ruFlag;

    public void SetLanguageFirstTime()
    {
        // Each branch queries the device language again; any language outside the seven, including
        // Unknown, selects 1 (English).
        if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "English")
            CommonScript.i.currentLanguage = 1;
        else if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "German")
            CommonScript.i.currentLanguage = 2;
        else if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "French")
            CommonScript.i.currentLanguage = 3;
        else if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "Spanish")
            CommonScript.i.currentLanguage = 4;
        else if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "Portuguese")
            CommonScript.i.currentLanguage = 5;
        else if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "Italian")
            CommonScript.i.currentLanguage = 6;
        else if (LocalizationManager.GetApplicationSystemLanguage().ToString() == "Russian")
            CommonScript.i.currentLanguage = 7;
        else
            CommonScript.i.currentLanguage = 1;
        CommonScript.i.SetCurrentLanguage();
        SetLanguage();
    }
    public void ChangeLanguage()
    {
        CommonScript.i.GetCurrentLanguage();
        // Cycles through 1 to 7 and wraps, so 7 becomes 8 and then 1.
        CommonScript.i.currentLanguage += 1;
        if (CommonScript.i.currentLanguage == 8)
            CommonScript.i.currentLanguage = 1;
        SetLanguage();
    }

    public void SetLanguage()
    {
        // An index outside 1 to 7 matches no case, so the previously loaded language and flag stay
        // and the texts are refilled from them.
        switch (CommonScript.i.currentLanguage)
        {
            case 1:
                // init receives a Unity language name, which LocalizationManager maps to a code,
                // and it reparses the whole XML on each call.
                LocalizationManager.i.init("English");
                currentLanguageFlag.sprite = engFlag;
                break;
            case 2:
                LocalizationManager.i.init("German");
                currentLanguageFlag.sprite = deFlag;
                break;
            case 3:
                LocalizationManager.i.init("French");
                currentLanguageFlag.sprite = frFlag;
                break;
            case 4:
                LocalizationManager.i.init("Spanish");
                currentLanguageFlag.sprite = spFlag;
                break;
            case 5:
                LocalizationManager.i.init("Portuguese");
                currentLanguageFlag.sprite = ptFlag;
                break;
            case 6:
                LocalizationManager.i.init("Italian");
                currentLanguageFlag.sprite = itFlag;
                break;
            case 7:
                LocalizationManager.i.init("Russian");
                currentLanguageFlag.sprite = ruFlag;
                break;
        }
        instructionsTitle.text = LocalizationManager.i.GetText(LString.INSTRUCTIONS);
        instructionsText.text = LocalizationManager.i.GetText(LString.INSTRUCTIONS_TEXT);
        exitTitle.text = LocalizationManager.i.GetText(LString.EXIT);
        exitText.text = LocalizationManager.i.GetText(LString.EXIT_TEXT);
        CommonScript.i.SetCurrentLanguage();
    }
}
