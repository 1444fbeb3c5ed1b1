/*
 * Builds five skins from the folders sk1 to sk5 at Awake. EquipSkin picks one by number and writes
 * its sprites as overrideSprite on every Image in Skinnable. It then refreshes the sound and music
 * button images and recolors the exit texts on MenuController. The two Change methods read the
 * mute flags from CommonScript, so MenuController calls them again after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinController : MonoBehaviour
{
    public Skin currentlyEquipedSkin;
    /// <summary>
    /// Inspector-filled set of Image references that EquipSkin repaints.
    /// </summary>
    public Skinnable skinnable;

    private Skin skin1;
    private Skin skin2;
    private Skin skin3;
    private Skin skin4;
    private Skin skin5;

    private MenuController menuController;

    /// <summary>
    /// Awake runs before MenuController.Start, so the skins exist when Start equips the stored
    /// skin.
    /// </summary>
    private void Awake()
    {
        skin1 = new Skin("sk1");
        skin2 = new Skin("sk2");
        skin3 = new Skin("sk3");
        skin4 = new Skin("sk4");
        skin5 = new Skin("sk5");
        menuController = FindObjectOfType<MenuController>();
    }

    public void EquipSkin(int num)
    {
        // A number outside 1 to 5 matches no case and leaves the previous skin in place.
        switch (num)
        {
            case 1:
                currentlyEquipedSkin = skin1;
                break;

            case 2:
                currentlyEquipedSkin = skin2;
                break;

            case 3:
                currentlyEquipedSkin = skin3;
                break;

            case 4:
                currentlyEquipedSkin = skin4;
                break;

            case 5:
                currentlyEquipedSkin = skin5;
                break;
        }
        // overrideSprite replaces what each Image shows without changing its assigned sprite.
        skinnable.background.overrideSprite = currentlyEquipedSkin.background;

        skinnable.mine_menu_bg.overrideSprite = currentlyEquipedSkin.menu_bg;
        skinnable.mine_left_bomb.overrideSprite = currentlyEquipedSkin.ico_bomb;
        skinnable.mine_right_bomb.overrideSprite = currentlyEquipedSkin.ico_bomb;
        // Left arrows use bt_arrow and right arrows use bt_arrow_right, in all three selectors.
        skinnable.mine_left_button.overrideSprite=  currentlyEquipedSkin.bt_arrow;
        skinnable.mine_right_button.overrideSprite = currentlyEquipedSkin.bt_arrow_right;

        skinnable.game_menu_bg.overrideSprite = currentlyEquipedSkin.menu_bg;
        skinnable.game_left_button.overrideSprite = currentlyEquipedSkin.bt_arrow;
        skinnable.game_right_button.overrideSprite = currentlyEquipedSkin.bt_arrow_right;

        skinnable.skin_menu_bg.overrideSprite = currentlyEquipedSkin.menu_bg;
        // The selector shows the chosen skin's own preview sprite.
        skinnable.skin_skin_image.overrideSprite = currentlyEquipedSkin.skin1;
        skinnable.skin_left_button.overrideSprite = currentlyEquipedSkin.bt_arrow;
        skinnable.skin_right_button.overrideSprite = currentlyEquipedSkin.bt_arrow_right;
        skinnable.help_Button.overrideSprite = currentlyEquipedSkin.help;
        skinnable.play_button.overrideSprite = currentlyEquipedSkin.play_bt;
        // These read currentlyEquipedSkin, so they must run after it is assigned above.
        ChangeMusicButtonStatusImage();
        ChangeSoundButtonStatusImage();

        skinnable.exit_bg.overrideSprite = currentlyEquipedSkin.dialog_bg;
        skinnable.exit_yes.overrideSprite = currentlyEquipedSkin.yes;
        skinnable.exit_no.overrideSprite = currentlyEquipedSkin.no;
        // The exit button reuses the "no" sprite.
        skinnable.exit_button.overrideSprite = currentlyEquipedSkin.no;

        // Skins 1 and 2 get white text. Skins 3 to 5 get grey, with 178/255 ≈ 0.698 on each
        // channel.
        if (num == 1 || num == 2)
        {
            menuController.exitText.color = new Color(1f, 1f, 1f);
            menuController.quittext.color = new Color(1f, 1f, 1f);
        }
        else
        {
            menuController.exitText.color = new Color(178f/255f, 178f/255f, 178f/255f);
            menuController.quittext.color = new Color(178f/255f, 178f/255f, 178f/255f);
        }
    }

    //Metoda na zmeny obrazku tlacitka stavu zvuku.
    public void ChangeSoundButtonStatusImage()
    {
        if (CommonScript.i.soundsAreMuted)
        {
            // The sound button uses the song_off and song_on sprites.
            skinnable.sound_button.overrideSprite = currentlyEquipedSkin.song_off;
        }
        else
        {
            skinnable.sound_button.overrideSprite= currentlyEquipedSkin.song_on;
        }
    }

    //Metoda na zmeny obrazku tlacitka stavu hudby.
    public void ChangeMusicButtonStatusImage()
    {
        if (CommonScript.i.musicsAreMuted)
        {
            skinnable.music_button.overrideSprite = currentlyEquipedSkin.music_off;
        }
        else
        {
            skinnable.music_button.overrideSprite = currentlyEquipedSkin.music_on;
        }
    }
}
