/*
 * Drives the whole game through the player's commands and checks what the screen, the stored
 * choices and the audio show after each step. Each test begins with Start, which wipes stored
 * choices unless told not to and seeds the random generator with the same value; Start(wipe:
 * false) reloads the scene over the stored choices to check that they survive a restart. The
 * expected numbers follow from the board sizes: 81 cells at 10% come to 8 mines, 196 cells at 20%
 * to 39. The mine counter text carries a trailing space.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Status = MineCell.CellStatus;

/// <summary>
/// The tests share one stored-choices file, the UI culture and Application.quitRequested, so they
/// rely on running one at a time, which the assembly attribute in RuleTests sets.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Looked up on every use, so after each Start it refers to the object in the newly loaded
    /// scene.
    /// </summary>
    static Texts Texts => Find<Texts>();
    /// <summary>
    /// Runs each command in turn and reads the value right after it, one reading per command; from
    /// 9x9, Seen(read, "size +", "size -") gives {"14x14", "9x9"}.
    /// </summary>
    static T[] Seen<T>(System.Func<T> read, params string[] commands) => commands.Select(c => { Do(c); return read(); }).ToArray();

    [Fact]
    public void StartShowsTheFirstDefaultsThenTheStoredChoicesAndPlaysTheMusic()
    {
        // Captures console output so that the music's play line can be checked.
        var output = new StringWriter();
        System.Console.SetOut(output);
        Start();
        // Puts the console back on standard output, with AutoFlush, so that later writes reach it
        // again.
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("♪ hudba_loop", output.ToString());
        // A first run with nothing stored shows 9x9, 10%, the first skin, sound and music on, and
        // English.
        Assert.Equal("9x9 10% skin1 song_on music_on English", $"{Menu.worldSizeText.text} {Menu.minesSpawnRateText.text} {Look(Images.skin_skin_image)} "
            + $"{Look(Images.sound_button)} {Look(Images.music_button)} {Look(Texts.currentLanguageFlag)}");
        // The full sprite name carries the skin folder, which Look strips off.
        Assert.Equal("Sprites/sk1/skin1", Images.skin_skin_image.overrideSprite.name);

        // Changes every choice once; the restart below must bring each one back from storage.
        Do("size +", "mines +", "skin +", "sound", "music", "lang");
        Start(wipe: false);
        Assert.Equal("14x14 20% skin1 song_off music_off German", $"{Menu.worldSizeText.text} {Menu.minesSpawnRateText.text} {Look(Images.skin_skin_image)} "
            + $"{Look(Images.sound_button)} {Look(Images.music_button)} {Look(Texts.currentLanguageFlag)}");
        // The skin image keeps its file name; only the folder moves from sk1 to sk2.
        Assert.Equal("Sprites/sk2/skin1", Images.skin_skin_image.overrideSprite.name);
    }

    [Fact]
    public void BoardSizeStepsAndWrapsIsStoredAndShowsTheSavedGameMarker()
    {
        Start();
        // Sizes step 9x9, 14x14, 18x18 and wrap back to 9x9; stepping down from 9x9 wraps to
        // 18x18.
        Assert.Equal(new[] { "14x14", "18x18", "9x9", "18x18" }, Seen(() => Menu.worldSizeText.text, "size +", "size +", "size +", "size -"));
        Start(wipe: false);
        Assert.Equal("18x18", Menu.worldSizeText.text);
        // The saved-game marker stays off while no game has been played at the current size.
        Assert.False(Menu.savedGameObject.activeSelf);
        // After a tap the game counts as in progress, so returning to the menu stores it under
        // 18x18.
        Do("play", "tap 4 4", "menu");
        // The marker follows the size: off at 14x14, on again at 18x18, off at 9x9, which has no
        // stored game.
        Assert.Equal(new[] { false, true, false }, Seen(() => Menu.savedGameObject.activeSelf, "size -", "size +", "size +"));
    }

    [Fact]
    public void MineDensityStepsAndWrapsAndIsStored()
    {
        Start();
        // Density steps 10%, 20%, 30% and wraps; stepping down from 10% wraps to 30%.
        Assert.Equal(new[] { "20%", "30%", "10%", "30%" }, Seen(() => Menu.minesSpawnRateText.text, "mines +", "mines +", "mines +", "mines -"));
        Start(wipe: false);
        Assert.Equal("30%", Menu.minesSpawnRateText.text);
    }

    [Fact]
    public void SkinStepsAndWrapsSkinsTheMenuExitTextsAndBoardAndIsStored()
    {
        Start();
        // Five steps up pass sk2 to sk5 and wrap to sk1; one step down from sk1 wraps to sk5. The
        // exit text is white for sk1 and sk2 and grey for the other three.
        Assert.Equal(new[] { "sk2 white", "sk3 grey", "sk4 grey", "sk5 grey", "sk1 white", "sk5 grey" },
            Seen(() => Images.skin_skin_image.overrideSprite.name.Split('/')[1] + (Texts.exitText.color.r == 1f ? " white" : " grey"),
                "skin +", "skin +", "skin +", "skin +", "skin +", "skin -"));
        // At sk5 the exit title's red channel is 178/255.
        Assert.Equal(178f / 255f, Texts.exitTitle.color.r);
        // Every public field of Skinnable is read as an Image, and each one shows a sprite from
        // the sk5 folder.
        Assert.All(typeof(Skinnable).GetFields(), f => Assert.StartsWith("Sprites/sk5/", ((UnityEngine.UI.Image)f.GetValue(Images)).overrideSprite.name));
        Start(wipe: false);
        Do("play");
        Assert.Equal("Sprites/sk5/skin1", Images.skin_skin_image.overrideSprite.name);
        // Board cells are checked through sprite, not overrideSprite: a new board is dealt in the
        // stored skin's covered sprite.
        Assert.All(Cells, c => Assert.Equal("Sprites/sk5/bt_on", c.GetComponent<UnityEngine.UI.Image>().sprite.name));
    }

    [Fact]
    public void SoundMutesAndUnmutesTheEffectsAndIsStored()
    {
        Start();
        Do("sound");
        Start(wipe: false);
        Assert.Equal("song_off", Look(Images.sound_button));
        // Muting sound sets every effect source to 0 and leaves the music sources at 0.05.
        Assert.All(Find<SoundController>().sounds, s => Assert.Equal(0f, s.source.volume));
        Assert.All(Find<SoundController>().musics, s => Assert.Equal(0.05f, s.source.volume));
        Do("sound");
        Assert.Equal("song_on", Look(Images.sound_button));
        // Unmuting puts the effects back at 0.4.
        Assert.All(Find<SoundController>().sounds, s => Assert.Equal(0.4f, s.source.volume));
    }

    [Fact]
    public void MusicMutesAndUnmutesTheMusicAndIsStored()
    {
        Start();
        Do("music");
        Start(wipe: false);
        Assert.Equal("music_off", Look(Images.music_button));
        // Music muting is separate from sound: the music sources drop to 0 while the effects keep
        // 0.4.
        Assert.All(Find<SoundController>().musics, s => Assert.Equal(0f, s.source.volume));
        Assert.All(Find<SoundController>().sounds, s => Assert.Equal(0.4f, s.source.volume));
        Do("music");
        Assert.Equal("music_on", Look(Images.music_button));
        Assert.All(Find<SoundController>().musics, s => Assert.Equal(0.05f, s.source.volume));
    }

    [Fact]
    public void LanguageStartsAsTheMachinesThenStepsWrapsAndIsStored()
    {
        // The finally block restores a fixed UI culture whatever the assertions do, since a first
        // start reads the culture and the other tests expect English.
        try
        {
            // A German machine culture picks German on the first start, for the flag, the
            // instructions title and the exit title.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Start();
            Assert.Equal("German Anleitung Beenden", $"{Look(Texts.currentLanguageFlag)} {Texts.instructionsTitle.text} {Texts.exitTitle.text}");
            // A culture with no language of its own, Japanese here, falls back to English.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            Start();
            Assert.Equal("English Exit", $"{Look(Texts.currentLanguageFlag)} {Texts.exitTitle.text}");
            // Starting from English, the button steps through the seven languages and wraps from
            // Russian back to English; the eighth step lands on German.
            Assert.Equal(new[] { "German", "French", "Spanish", "Portuguese", "Italian", "Russian", "English", "German" },
                Seen(() => Look(Texts.currentLanguageFlag), "lang", "lang", "lang", "lang", "lang", "lang", "lang", "lang"));
            Start(wipe: false);
            // German was the last choice, so it is what the restart brings back.
            Assert.Equal("German Willst du das Spiel wirklich beenden?", $"{Look(Texts.currentLanguageFlag)} {Texts.exitText.text}");
        }
        finally { CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture; }
    }

    [Fact]
    public void InstructionsShowAndBackOrEscapeReturnsToTheMenu()
    {
        Start();
        // "help" opens the instructions; both "back" and Escape return to the menu.
        Assert.Equal(new[] { "instructions", "menu", "instructions", "menu" }, Seen(() => Player.Shown, "help", "back", "help", "esc"));
        Assert.Equal("Instructions", Texts.instructionsTitle.text);
    }

    [Fact]
    public void ExitShowsThePopUpNoClosesItYesOrEscapeQuits()
    {
        Start();
        // In the menu, Escape opens the exit pop-up rather than quitting, and "no" closes it
        // again.
        Assert.Equal(new[] { "exit pop-up", "menu", "exit pop-up" }, Seen(() => Player.Shown, "esc", "no", "exit"));
        Assert.False(Application.quitRequested);
        // Escape while the pop-up is open requests the quit.
        Do("esc");
        Assert.True(Application.quitRequested);
        // Start clears quitRequested, so "yes" is checked from a fresh state.
        Start();
        Do("exit", "yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlayShowsACoveredBoardOfTheChosenSizeAndSkin()
    {
        Start();
        Do("size +", "mines +", "skin +", "play");
        Assert.Equal("game", Player.Shown);
        // 14x14 is 196 cells.
        Assert.Equal(196, Cells.Length);
        Assert.All(Cells, c => Assert.Equal("Sprites/sk2/bt_on", c.GetComponent<UnityEngine.UI.Image>().sprite.name));
        // 196 cells at 20% come to 39 mines.
        Assert.Equal("39 ", Game.minesCountText.text);
    }

    [Fact]
    public void DigOpensTheEmptyAreaWithItsNumbersAndAMineLoses()
    {
        Start();
        // The first tap at 4,4 opens an empty area: the tapped cell holds no mine and has a zero
        // count.
        Do("play", "tap 4 4");
        MineCell tapped = Game.mineField[4, 4];
        Assert.Equal((false, 0, Status.UNCOVER), (tapped.isThereMine, tapped.minesInArea, tapped.cellStatus));
        // Mines are in place after the first tap: 8 of the 81 cells.
        Assert.Equal(8, Mines.Length);
        foreach (MineCell open in Cells.Where(c => c.cellStatus == Status.UNCOVER))
        {
            Assert.False(open.isThereMine);
            // A zero count shows as empty text, any other count as its number.
            Assert.Equal(open.minesInArea == 0 ? "" : open.minesInArea.ToString(), open.minesInAreaText.text);
            Assert.Equal("bt_off", Look(open));
            // A zero cell has had its whole neighbourhood opened by the flood.
            if (open.minesInArea == 0) Assert.All(Around(open), c => Assert.Equal(Status.UNCOVER, c.cellStatus));
        }

        MineCell wrongFlag = CoveredSafe;
        MineCell[] mines = Mines;
        // In flag mode, flags a safe cell and the first mine; back in dig mode, tapping the
        // flagged mine leaves it flagged and the game running.
        Do("mode", Tap(wrongFlag), Tap(mines[0]), "mode", Tap(mines[0]));
        Assert.Equal((Status.FLAG, "game_new"), (mines[0].cellStatus, Look(Game.smileCellGameObject)));
        // Digging an unflagged mine loses.
        Do(Tap(mines[1]));
        Assert.Equal("game_over", Look(Game.smileCellGameObject));
        // On a loss, a flag on a safe cell shows bomb_x, a flag on a mine keeps bomb_selector, and
        // the other mines show bomb_hit.
        Assert.Equal("bomb_x", Look(wrongFlag));
        Assert.Equal("bomb_selector", Look(mines[0]));
        Assert.All(mines.Skip(1), m => Assert.Equal("bomb_hit", Look(m)));
        string time = Game.timerText.text;
        // Five more seconds leave the timer text unchanged, so it stopped with the loss.
        PlayerLoop.RunFrame(5f);
        Assert.Equal(time, Game.timerText.text);
    }

    [Fact]
    public void FlagModeFlagsAndUnflagsAndFlaggingEveryMineWins()
    {
        Start();
        Do("play", "tap 4 4");
        // The mode button starts in dig mode and toggles between the two sprites.
        Assert.Equal(new[] { "bt_select_flag_off", "bt_select_flag_on", "bt_select_flag_off" }, Seen(() => Look(Game.changerGameObject), "mode", "mode", "mode"));
        MineCell safe = CoveredSafe;
        // In flag mode one tap flags a cell and lowers the counter from 8 to 7; a second tap takes
        // the flag off and gives 8 again.
        Assert.Equal(new[] { "7 bomb_selector", "8 bt_on" }, Seen(() => Game.minesCountText.text + Look(safe), Tap(safe), Tap(safe)));
        MineCell[] mines = Mines;
        Do(mines.Skip(1).Select(Tap).ToArray());
        // Seven of eight mines flagged leaves the counter at 1 and no win yet.
        Assert.Equal("1 game_new", Game.minesCountText.text + Look(Game.smileCellGameObject));
        Do(Tap(mines[0]));
        // The eighth flag wins, and the mines are then shown as bombs.
        Assert.Equal("0 game_win", Game.minesCountText.text + Look(Game.smileCellGameObject));
        Assert.All(mines, m => Assert.Equal("bomb", Look(m)));
        string time = Game.timerText.text;
        PlayerLoop.RunFrame(5f);
        Assert.Equal(time, Game.timerText.text);
    }

    [Fact]
    public void ChordOpensTheOtherNeighboursOfAFullyFlaggedNumberAndAWrongFlagLoses()
    {
        Start();
        Do("play", "tap 4 4");
        // Picks an opened number whose neighbourhood holds CoveredSafe, so the chord has a covered
        // safe cell to open.
        MineCell number = Cells.First(c => c.minesInArea > 0 && c.cellStatus == Status.UNCOVER && Around(c).Contains(CoveredSafe) );
        Do("mode");
        // Flags exactly the mines around that number.
        Do(Around(number).Where(c => c.isThereMine).Select(Tap).ToArray());
        // Back in dig mode, tapping the fully flagged number opens its other neighbours without
        // ending the game.
        Do("mode", Tap(number));
        Assert.All(Around(number).Where(c => !c.isThereMine), c => Assert.Equal(Status.UNCOVER, c.cellStatus));
        Assert.Equal("game_new", Look(Game.smileCellGameObject));

        MineCell other = Cells.First(c => c.minesInArea > 0 && c.cellStatus == Status.UNCOVER && Around(c).Any(n => n.cellStatus == Status.COVER && !n.isThereMine));
        // Flags a safe neighbour of another number instead of a mine, then taps that number in dig
        // mode; the game ends in a loss.
        Do("mode", Tap(Around(other).First(n => n.cellStatus == Status.COVER && !n.isThereMine)), "mode", Tap(other));
        Assert.Equal("game_over", Look(Game.smileCellGameObject));
    }

    [Fact]
    public void HintShowsTheMinesForOneSecondOnceAGameAfterTheFirstTap()
    {
        Start();
        // Before the first tap there are no mines, so the hint does nothing and its button stays
        // fully opaque.
        Do("play", "hint");
        Assert.Equal(1f, Alpha);
        Do("tap 4 4", "hint");
        // After the first tap the hint is spent and its button dims to half alpha.
        Assert.Equal(0.5f, Alpha);
        Assert.All(Mines, m => Assert.Equal("bomb", Look(m)));
        // One second later the mines are covered again.
        PlayerLoop.RunFrame(1f);
        Assert.All(Mines, m => Assert.Equal("bt_on", Look(m)));
        // A second hint in the same game shows nothing.
        Do("hint");
        Assert.All(Mines, m => Assert.Equal("bt_on", Look(m)));
    }

    [Fact]
    public void TimerCountsMinutesAndSecondsAndStopsWhenTheGameEnds()
    {
        Start();
        Do("play", "tap 4 4");
        // Brings Game.time to 59.6 s whatever the earlier frames added; whole seconds are shown as
        // mm:ss, so " 00:59".
        PlayerLoop.RunFrame(59.6f - Game.time);
        Assert.Equal(" 00:59", Game.timerText.text);
        // Six one-second frames take it to 65.6 s, shown as " 01:05".
        for (int i = 0; i < 6; i++) PlayerLoop.RunFrame(1f);
        Assert.Equal(" 01:05", Game.timerText.text);
        // Digging a mine ends the game and freezes the timer.
        Do(Tap(Mines[0]));
        PlayerLoop.RunFrame(5f);
        Assert.Equal(" 01:05", Game.timerText.text);
    }

    [Fact]
    public void RestartDealsAFreshCoveredBoard()
    {
        Start();
        Do("play", "tap 4 4", "hint");
        // The hint is used and ten seconds pass, so the restart has counter, timer and hint to
        // reset.
        PlayerLoop.RunFrame(10f);
        Do("new");
        // The restart builds 81 new cells.
        Assert.Equal(81, Game.mineFieldGameObject.transform.childCount);
        Assert.All(Cells, c => Assert.Equal((Status.COVER, false, "bt_on"), (c.cellStatus, c.isThereMine, Look(c))));
        // Counter back to 8, timer to zero, and the hint available again at full alpha.
        Assert.Equal(("8 ", " 00:00", 1f), (Game.minesCountText.text, Game.timerText.text, Alpha));
        Do("tap 0 0");
        // Mines are placed again on the next first tap.
        Assert.Equal(8, Mines.Length);
    }

    [Fact]
    public void BackToMenuStoresAGameInProgressAndDropsAFinishedOrUntouchedOne()
    {
        Start();
        // After a tap the game is in progress, and "menu" stores it.
        Assert.Equal(new[] { "game", "game", "menu" }, Seen(() => Player.Shown, "play", "tap 4 4", "menu"));
        Assert.True(Menu.savedGameObject.activeSelf);
        // A stored game is also kept when leaving by Escape or on focus loss ("away"), which
        // returns to the menu as well.
        Assert.Equal(new[] { "game", "menu", "game", "menu" }, Seen(() => Player.Shown, "play", "esc", "play", "away"));
        Assert.Equal(1, PlayerPrefs.GetInt("9x9gameIsSaved"));
        // A lost game is dropped on returning: the marker goes off and the stored value becomes 0.
        Do("play", Tap(Mines[0]), "menu");
        Assert.Equal((false, 0), (Menu.savedGameObject.activeSelf, PlayerPrefs.GetInt("9x9gameIsSaved")));
        // "new" replaces a tapped game with an untouched one, which is not kept either.
        Do("play", "tap 4 4", "menu", "play", "new", "menu");
        Assert.Equal((false, 0), (Menu.savedGameObject.activeSelf, PlayerPrefs.GetInt("9x9gameIsSaved")));
    }

    [Fact]
    public void ResumeBringsTheSavedBoardBackInTheCurrentSkinAfterARestart()
    {
        Start();
        Do("play", "tap 4 4");
        // Flags one mine and uses the hint; ten seconds then pass so that the timer and the hint
        // have state to restore.
        Do("mode", Tap(Mines[0]), "mode", "hint");
        PlayerLoop.RunFrame(10f);
        // Records each cell's state, number text and sprite, plus the counter, timer and hint
        // alpha.
        string[] board = Cells.Select(c => $"{c.cellStatus} {c.minesInAreaText.text} {Look(c)}").ToArray();
        (string, string, float) info = (Game.minesCountText.text, Game.timerText.text, Alpha);
        Do("menu");
        Start(wipe: false);
        // The skin changes before resuming, so the restored board must take the new skin.
        Do("skin +", "play");
        Assert.Equal(board, Cells.Select(c => $"{c.cellStatus} {c.minesInAreaText.text} {Look(c)}"));
        Assert.Equal(info, (Game.minesCountText.text, Game.timerText.text, Alpha));
        // The restored flag is drawn from the sk2 folder.
        Assert.Equal("Sprites/sk2/bomb_selector", Cells.Single(c => c.cellStatus == Status.FLAG).GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The mine layout comes back too: digging another mine loses.
        Do(Tap(Mines[1]));
        Assert.Equal("game_over", Look(Game.smileCellGameObject));
    }

    [Fact]
    public void AGameResumedAfterARestartIsWonByFlaggingTheOtherMinesAndNotByAFlagTakenOff()
    {
        Start();
        Do("play", "tap 4 4");
        // One mine flagged and the game stored.
        Do("mode", Tap(Mines[0]), "menu");
        Start(wipe: false);
        // A resumed game starts in dig mode, so "mode" switches to flag mode.
        Do("play", "mode");
        MineCell safe = CoveredSafe;
        // Flags a safe cell and takes the flag off again, which leaves the counter at 7 from the
        // restored flag.
        Do(Tap(safe), Tap(safe));
        Assert.Equal("7 game_new", Game.minesCountText.text + Look(Game.smileCellGameObject));
        // Flagging the other seven mines wins, so the restored flag on the first mine counts and
        // the removed safe flag does not.
        Do(Mines.Skip(1).Select(Tap).ToArray());
        Assert.Equal("0 game_win", Game.minesCountText.text + Look(Game.smileCellGameObject));
    }

    [Fact]
    public void AResumedGameCountsItsOwnMinesAfterTheDensityChanged()
    {
        Start();
        // Stores a 9x9 game at 10%, raises density to 20%, then resumes the game and enters flag
        // mode.
        Do("play", "tap 4 4", "menu", "mines +", "play", "mode");
        Do(Tap(Mines[0]));
        // The counter starts from the resumed game's 8 mines, not the 16 that 20% of 81 would
        // give, so one flag shows 7.
        Assert.Equal("7 ", Game.minesCountText.text);
    }

    [Fact]
    public void FocusLossInTheMenuLeavesTheSavedGamesAsTheyWere()
    {
        Start();
        // Stores a 9x9 game, moves to 14x14 and loses focus in the menu.
        Do("play", "tap 4 4", "menu", "size +", "away");
        // The 9x9 save stays, and no game is stored under 14x14.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("9x9gameIsSaved"), PlayerPrefs.GetInt("14x14gameIsSaved")));
        Start(wipe: false);
        // The restart brings back 14x14, so "size -" returns to 9x9 before another focus loss.
        Do("size -", "away");
        Assert.True(Menu.savedGameObject.activeSelf);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("9x9gameIsSaved"), PlayerPrefs.GetInt("14x14gameIsSaved")));
        Do("play");
        // Playing resumes the stored board, with the first tapped cell still open.
        Assert.Equal(Status.UNCOVER, Game.mineField[4, 4].cellStatus);
    }

    [Fact]
    public void RKeyWipesEveryStoredChoiceAndSavedGame()
    {
        Start();
        // Changes density, skin and sound and stores a game, then "r" wipes them all.
        Do("mines +", "skin +", "sound", "play", "tap 4 4", "menu", "r");
        Start(wipe: false);
        // After the restart the defaults are back and no saved-game marker shows.
        Assert.Equal("9x9 10% skin1 song_on False", $"{Menu.worldSizeText.text} {Menu.minesSpawnRateText.text} {Look(Images.skin_skin_image)} "
            + $"{Look(Images.sound_button)} {Menu.savedGameObject.activeSelf}");
        Assert.Equal("Sprites/sk1/skin1", Images.skin_skin_image.overrideSprite.name);
    }
}
