/*
 * Drives the menu, car selection, win and lose scenes through the host and checks the controls the
 * last GUI pass drew, the scene loaded and MenuGUI's static sound, unlock and track flags. Fresh
 * resets those flags before each test, so sound is on, no race is won and every track and
 * environment is locked. Tests that need an unlock set the flags themselves and reload Menu,
 * because a click that loads a track leaves the menu. Control lists are compared in draw order, so
 * reordering what OnGUI draws fails them.
 */
using Jalsato;
using UnityEngine;
using Xunit;

public class MenuTests : Fresh
{
    /// <summary>
    /// Main menu labels in draw order. A label is the control's text or, where that is empty, its
    /// style's name (see Player.Draw), and Sound_on reads Sound_off while sound is off.
    /// </summary>
    private static readonly string[] mainMenu = { "background", "play", "quickrace", "Sound_on", "help" };

    [Fact]
    public void The_menu_logs_in_plays_its_music_and_draws_the_main_menu()
    {
        // Logging in happens when the menu starts, and the log records the nickname used.
        Assert.False(Authorizer.IsAuthorized());
        host.Start("Menu");
        Assert.True(Authorizer.IsAuthorized());
        Assert.Contains("nickname=asphalt_ace", Log);
        Assert.True(Script<AudioSource>("Menu").isPlaying);
        Assert.Equal(mainMenu, Controls);

        // is_testing adds three track shortcuts after the background, and clicking aussietrack
        // loads the Australia track straight from the main menu.
        Script<MenuGUI>("Menu").is_testing = true;
        host.Do("frame");
        Assert.Equal(new[] { "background", "Inditrack", "aussietrack", "candtrack", "play", "quickrace", "Sound_on", "help" }, Controls);
        host.Do("click aussietrack");
        Assert.Equal("UltimateRace_australia_track", Player.scene);
    }

    [Fact]
    public void The_menu_restores_a_sound_turned_off_and_does_not_log_in_again()
    {
        // Logging in first and clearing the log lets the test prove the menu does not log in a
        // second time.
        Authorizer.Login(null);
        Player.log.Clear();
        // With both flags off before the start, the menu must pause the listener, keep its music
        // stopped and draw Sound_off.
        MenuGUI.is_sound_on = MenuGUI.checkSound = false;
        host.Start("Menu");
        Assert.DoesNotContain("Jalsato.Authorizer#Login", Log);
        Assert.True(AudioListener.pause);
        Assert.False(Script<AudioSource>("Menu").isPlaying);
        Assert.Contains("Sound_off", Controls);
    }

    [Fact]
    public void The_sound_button_flips_the_sound_and_its_button()
    {
        host.Start("Menu");
        // Sound_on clears both flags, pauses the listener and stops the music, and the button
        // turns into Sound_off. Clicking that undoes every part.
        host.Do("click Sound_on");
        Assert.False(MenuGUI.is_sound_on || MenuGUI.checkSound);
        Assert.True(AudioListener.pause);
        Assert.False(Script<AudioSource>("Menu").isPlaying);
        Assert.Equal(new[] { "background", "play", "quickrace", "Sound_off", "help" }, Controls);

        host.Do("click Sound_off");
        Assert.True(MenuGUI.is_sound_on && MenuGUI.checkSound);
        Assert.False(AudioListener.pause);
        Assert.True(Script<AudioSource>("Menu").isPlaying);
        Assert.Equal(mainMenu, Controls);
    }

    [Fact]
    public void The_sound_turned_off_in_the_menu_stays_off_in_a_race_and_back_in_the_menu()
    {
        host.Start("Menu");
        host.Do("click Sound_on");
        // Sound is switched off before the race, so the race's music stays silent and the player
        // car never gets a motor sound.
        host.Do("click play");
        host.Do("click indian_track");
        Assert.False(Script<AudioSource>("BackgroundMusic").isPlaying);
        Assert.Null(Script<NewDriving>("PlayerCar").motorSound);
        Assert.Contains("Sound_off", Controls);
        // Pause, then menu, goes back to Menu, and the sound is still off there.
        host.Do("click Pause");
        host.Do("click menu");
        Assert.Equal("Menu", Player.scene);
        Assert.Contains("Sound_off", Controls);
        Assert.False(Script<AudioSource>("Menu").isPlaying);
    }

    [Fact]
    public void Help_opens_with_its_tutorial_art_and_closes_to_the_main_menu()
    {
        host.Start("Menu");
        host.Do("click help");
        Assert.Equal(new[] { "background", "backbtn", "close_btn" }, Controls);
        var menu = Script<MenuGUI>("Menu");
        // Both the header and the tutorial art are checked by name, and the art also by its 960
        // width.
        Assert.Equal(("tutorial text", "tutorial_BG", 960), (menu.Header.name, menu.TutorialBG.name, menu.TutorialBG.width));
        host.Do("click close_btn");
        Assert.Equal(mainMenu, Controls);
    }

    [Fact]
    public void Tracks_load_when_unlocked_and_select_their_flag()
    {
        host.Start("Menu");
        host.Do("click play");
        // With no race won only the Indian track is open, and the locked buttons leave the scene
        // at Menu.
        Assert.Equal(new[] { "background", "indian_track", "monaco_track_locked", "australian_track_locked" }, Controls);
        host.Do("click monaco_track_locked");
        host.Do("click australian_track_locked");
        Assert.Equal("Menu", Player.scene);
        host.Do("click indian_track");
        Assert.Equal("UltimateRace_india_track", Player.scene);
        Assert.True(MenuGUI.indian_track_selected);

        // Wins 1 and 2 open monaco_track, which loads Canada, and australian_track, which loads
        // Australia. Only the last pick stays selected.
        MenuGUI.win_race1 = MenuGUI.win_race2 = true;
        foreach (var (button, scene) in new[] { ("monaco_track", "canada"), ("australian_track", "australia") })
        {
            host.Do("load Menu");
            host.Do("click play");
            host.Do("click " + button);
            Assert.Equal("UltimateRace_" + scene + "_track", Player.scene);
        }
        Assert.Equal((false, false, true), (MenuGUI.indian_track_selected, MenuGUI.canada_track_selected, MenuGUI.australian_track_selected));
    }

    [Fact]
    public void Quick_race_tiles_load_their_track_when_unlocked()
    {
        host.Start("Menu");
        host.Do("click quickrace");
        // With nothing unlocked all three tiles are locked and clicking them stays in Menu.
        Assert.Equal(new[] { "background", "chg_race_text", "sunny_day_locked", "snow_day_locked", "rainy_day_locked", "mainmenu_btn" }, Controls);
        foreach (var tile in new[] { "sunny_day_locked", "snow_day_locked", "rainy_day_locked" })
            host.Do("click " + tile);
        Assert.Equal("Menu", Player.scene);
        host.Do("click mainmenu_btn");
        Assert.Equal(mainMenu, Controls);

        MenuGUI.is_sunnyEnvironment_unlocked = MenuGUI.is_snowEnvironment_unlocked = MenuGUI.is_rainyEnvironment_unlocked = true;
        // Sunny loads India, rainy Australia and snow Canada. Snow comes last, so only the Canada
        // flag is left set.
        foreach (var (tile, scene) in new[] { ("sunny_day_unlocked", "india"), ("rainy_day_unlocked", "australia"), ("snow_day_unlocked", "canada") })
        {
            host.Do("load Menu");
            host.Do("click quickrace");
            host.Do("click " + tile);
            Assert.Equal("UltimateRace_" + scene + "_track", Player.scene);
        }
        Assert.Equal((false, true, false), (MenuGUI.indian_track_selected, MenuGUI.canada_track_selected, MenuGUI.australian_track_selected));
    }

    [Fact]
    public void The_car_selection_screen_draws_and_its_back_button_loads_custom()
    {
        host.Start("CarSelection");
        Assert.Equal(new[] { "Header", "CarSelectionWin", "backbtn" }, Controls);
        host.Do("click backbtn");
        // The back button asks for a level named Custom that no scene provides. The test expects
        // the logged load error and no exception.
        Assert.Contains("error: Level 'Custom' (-1) couldn't be loaded", Log);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void Win_and_lose_screens_draw_their_background_and_buttons()
    {
        host.Start("WinScreen");
        // Both screens draw Bg_Win. The win screen offers nextbtn and the lose screen mainmenubtn,
        // each beside reloadgame.
        Assert.Equal(new[] { "Bg_Win", "nextbtn", "reloadgame" }, Controls);
        host.Start("LoseScreen");
        Assert.Equal(new[] { "Bg_Win", "mainmenubtn", "reloadgame" }, Controls);
    }
}
