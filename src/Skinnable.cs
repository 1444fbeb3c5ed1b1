/*
 * Groups the inspector-assigned UI Images by menu section. SkinController.EquipSkin overwrites
 * each one with the equipped skin's sprites.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class Skinnable
{
    public Image background;
    
    [Header("Mine Settings Images")]
    public Image mine_menu_bg;
    public Image mine_left_bomb;
    public Image mine_right_bomb;
    public Image mine_left_button;
    public Image mine_right_button;

    [Header("Game Size Settings")]
    public Image game_menu_bg;
    public Image game_left_button;
    public Image game_right_button;

    [Header("Skin Settings")]
    public Image skin_menu_bg;
    public Image skin_skin_image;
    public Image skin_left_button;
    public Image skin_right_button;
    
    [Header("Other Buttons")]
    public Image help_Button;
    public Image play_button;
    /// <summary>
    /// sound_button and music_button are updated by SkinController's two Change methods, not
    /// directly in EquipSkin.
    /// </summary>
    public Image sound_button;
    public Image music_button;
    public Image exit_bg;
    public Image exit_yes;
    public Image exit_no;
    /// <summary>
    /// Shows the skin's "no" sprite, like exit_no.
    /// </summary>
    public Image exit_button;
}
