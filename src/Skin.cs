using UnityEngine;

/// <summary>
/// Serializable, so the equipped skin appears in the inspector on SkinController.
/// </summary>
[System.Serializable]
public class Skin
{
    /// <summary>
    /// The Resources folder name, e.g. "sk1".
    /// </summary>
    public string name;
    public Sprite background;
    public Sprite bomb;
    public Sprite bomb_hit;
    public Sprite bomb_selector;
    public Sprite bomb_x;
    public Sprite bt_arrow;
    public Sprite bt_arrow_right;
    public Sprite bt_menu;
    public Sprite bt_off;
    public Sprite bt_on;
    public Sprite dialog_bg;
    public Sprite game_new;
    public Sprite game_over;
    public Sprite game_win;
    public Sprite help;
    public Sprite hint;
    public Sprite ico_bomb;
    public Sprite ico_time;
    public Sprite info_bg;
    public Sprite menu_bg;
    /// <summary>
    /// Used for the music toggle button.
    /// </summary>
    public Sprite music_off;
    public Sprite music_on;
    /// <summary>
    /// Used for the sound toggle button, not the music one.
    /// </summary>
    public Sprite song_off;
    public Sprite song_on;
    public Sprite numbers;
    public Sprite play_bt;
    public Sprite played;
    /// <summary>
    /// Shown as the skin preview image in the skin selector.
    /// </summary>
    public Sprite skin1;
    public Sprite bt_select_flag_on;
    public Sprite bt_select_flag_off;
    public Sprite bt_select_shovel_on;
    public Sprite bt_select_shovel_off;
    /// <summary>
    /// yes and no skin the exit dialog's buttons.
    /// </summary>
    public Sprite yes;
    public Sprite no;

    /// <summary>
    /// All sprites are loaded synchronously when the object is created.
    /// </summary>
    public Skin(string name)
    {
        this.name = name;
        // Example: name "sk3" loads "Sprites/sk3/background". A missing file leaves the field
        // null.
        background = Resources.Load<Sprite>("Sprites/" + name + "/background");
        bomb = Resources.Load<Sprite>("Sprites/" + name + "/bomb");
        bomb_hit = Resources.Load<Sprite>("Sprites/" + name + "/bomb_hit");
        bomb_selector = Resources.Load<Sprite>("Sprites/" + name + "/bomb_selector");
        bomb_x = Resources.Load<Sprite>("Sprites/" + name + "/bomb_x");
        bt_arrow = Resources.Load<Sprite>("Sprites/" + name + "/bt_arrow");
        bt_arrow_right = Resources.Load<Sprite>("Sprites/" + name + "/bt_arrow_right");
        bt_menu = Resources.Load<Sprite>("Sprites/" + name + "/bt_menu");
        bt_off = Resources.Load<Sprite>("Sprites/" + name + "/bt_off");
        bt_on = Resources.Load<Sprite>("Sprites/" + name + "/bt_on");
        dialog_bg = Resources.Load<Sprite>("Sprites/" + name + "/dialog_bg");
        game_new = Resources.Load<Sprite>("Sprites/" + name + "/game_new");
        game_over = Resources.Load<Sprite>("Sprites/" + name + "/game_over");
        game_win = Resources.Load<Sprite>("Sprites/" + name + "/game_win");
        help = Resources.Load<Sprite>("Sprites/" + name + "/help");
        hint = Resources.Load<Sprite>("Sprites/" + name + "/hint");
        ico_bomb = Resources.Load<Sprite>("Sprites/" + name + "/ico_bomb");
        ico_time = Resources.Load<Sprite>("Sprites/" + name + "/ico_time");
        info_bg = Resources.Load<Sprite>("Sprites/" + name + "/info_bg");
        menu_bg = Resources.Load<Sprite>("Sprites/" + name + "/menu_bg");
        music_off = Resources.Load<Sprite>("Sprites/" + name + "/music_off");
        music_on = Resources.Load<Sprite>("Sprites/" + name + "/music_on");
        song_off = Resources.Load<Sprite>("Sprites/" + name + "/song_off");
        song_on = Resources.Load<Sprite>("Sprites/" + name + "/song_on");
        numbers = Resources.Load<Sprite>("Sprites/" + name + "/numbers");
        play_bt = Resources.Load<Sprite>("Sprites/" + name + "/play_bt");
        played = Resources.Load<Sprite>("Sprites/" + name + "/played");
        skin1 = Resources.Load<Sprite>("Sprites/" + name + "/skin1");
        bt_select_flag_on = Resources.Load<Sprite>("Sprites/" + name + "/bt_select_flag_on");
        bt_select_flag_off = Resources.Load<Sprite>("Sprites/" + name + "/bt_select_flag_off");
        bt_select_shovel_on = Resources.Load<Sprite>("Sprites/" + name + "/bt_select_shovel_on");
        bt_select_shovel_off = Resources.Load<Sprite>("Sprites/" + name + "/bt_select_shovel_off");
        yes = Resources.Load<Sprite>("Sprites/" + name + "/yes");
        no = Resources.Load<Sprite>("Sprites/" + name + "/no");
    }
}
