/*
 * Plays the race tracks through the host: skipping the intro, timing the countdown, setting the
 * player car's speed, entering lap checkpoints and feeding trigger contacts. It then checks lap
 * counts and times, bonus and score, the game-over and pause screens, sound state, the leaderboard
 * post and what each win unlocks. Race, Lap and Win compose these steps, so most tests begin just
 * after the countdown. The expected scores fit ten thousand per race number plus a bonus of ten
 * times the average checkpoint speed, and a lost race scores the bonus alone.
 */
using System.Linq;
using Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class RaceTests : Fresh
{
    /// <summary>
    /// The player car and the five AI buggies. After the countdown all six must be non-kinematic
    /// and the five buggies' respawn controllers enabled.
    /// </summary>
    private static readonly string[] cars = { "PlayerCar", "buggyExample1", "buggyExample2", "buggyExample3", "buggyExample4", "buggyExample5" };

    /// <summary>Starts a track on its own, logged in unless asked not to, skips the intro and waits out the countdown.</summary>
    private void Race(string track, bool skip = true, bool login = true)
    {
        if (login)
            Authorizer.Login(null);
        host.Start("UltimateRace_" + track + "_track");
        if (skip)
        {
            host.Do("click SkipBtn");
            // Six seconds covers the countdown after a skip, which the countdown test sees
            // finished by 5.6 s.
            host.Do("wait 6");
        }
    }

    private void Lap(string car, params int[] checkpoints)
    {
        // With no checkpoints given it enters Lap_count_1 to 5 in order, which completes one lap.
        foreach (int checkpoint in checkpoints.Length > 0 ? checkpoints : new[] { 1, 2, 3, 4, 5 })
            host.Do("enter " + car + " Lap_count_" + checkpoint);
    }

    private void Win(string track, int kmh, bool login = true)
    {
        Race(track, login: login);
        host.Do("speed PlayerCar " + kmh);
        for (int lap = 0; lap < 5; lap++)
            Lap("PlayerCar");
        // Seventy frames at 0.02 s is 1.4 s of game time, enough for the win banner to give way to
        // the game-over screen.
        host.Do("frame 70");
    }

    /// <summary>
    /// Only the lines reporting a posted score, so tests can check the score went out exactly once.
    /// </summary>
    private static string[] Posted => Player.log.Where(line => line.StartsWith("log: Score Posted")).ToArray();

    /// <summary>
    /// Which of countdown_1 to countdown_4 are active, as a comma list that is empty when none is.
    /// </summary>
    private static string Active => string.Join(",", Enumerable.Range(1, 4).Where(i => Host.Find("countdown_" + i).active));

    /// <summary>
    /// Clip names now playing on Main Camera's audio sources, the object that holds Start_light.
    /// </summary>
    private static string Playing => string.Join(",", Script<Start_light>("Main Camera").gameObject.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));

    [Fact]
    public void The_countdown_follows_the_skipped_intro_and_frees_the_cars()
    {
        Race("india", skip: false);
        host.Do("wait 3");
        Assert.Contains("SkipBtn", Controls);
        // Without a skip the intro camera runs and Main Camera stays off. The skip removes its own
        // button and swaps the cameras.
        Assert.False(Host.Find("Main Camera").active);
        host.Do("click SkipBtn");
        Assert.DoesNotContain("SkipBtn", Controls);
        Assert.Equal((true, false), (Host.Find("Main Camera").active, Host.Find("Animation_Camera").active));

        // Select is lazy, so these waits run, in order, only when ToArray enumerates it inside the
        // assertion. The samples fall at 1.6, 2.6, 3.6, 4.6 and 5.6 s after the skip: one
        // countdown number at a time with its sound, the final sound on the fourth, then nothing.
        var seen = Enumerable.Range(0, 5).Select(i =>
        {
            host.Do(i == 0 ? "wait 1.6" : "wait 1");
            return Active + " " + Playing;
        });
        Assert.Equal(new[] { "1 sound_at_countdn", "2 sound_at_countdn", "3 sound_at_countdn", "4 sound_at_countdn_final", " " }, seen.ToArray());
        Assert.True(Script<Start_light>("Main Camera").playStart);
        Assert.All(cars, car => Assert.False(Script<Rigidbody>(car).isKinematic));
        Assert.All(cars.Skip(1), car => Assert.True(Script<AIRespawnController>(car).enabled));
    }

    [Fact]
    public void The_intro_ends_by_its_animation_event_without_a_skip()
    {
        Race("india", skip: false);
        // The intro's own animation event ends it between 7.9 and 8.1 s and turns Main Camera on.
        // Six seconds later the countdown has finished as after a skip.
        host.Do("wait 7.9");
        Assert.False(Script<animation_support_script>("Animation_Camera").start_animation_complete);
        host.Do("wait 0.2");
        Assert.True(Script<animation_support_script>("Animation_Camera").start_animation_complete);
        Assert.True(Host.Find("Main Camera").active);
        host.Do("wait 6");
        Assert.True(Script<Start_light>("Main Camera").playStart);
    }

    [Fact]
    public void Five_laps_of_checkpoints_complete_the_race_with_times_texts_and_bonus()
    {
        Race("india");
        var laps = Script<Lap_count>("PlayerCar");
        // At 100 km/h, the first lap time lands between 2.5 and 2.7 s. Being the only lap, it
        // equals the total time, and the bonus is 10 × 100 = 1000.
        host.Do("speed PlayerCar 100");
        host.Do("wait 2");
        Lap("PlayerCar");
        Assert.Equal(2, laps.lap_count);
        Assert.InRange(laps.time_to_complete_lap_1, 2.5f, 2.7f);
        Assert.Equal(laps.time_to_complete_lap_1, laps.total_time);
        Assert.Equal(1000, laps.bonus);
        Assert.Equal("2/5", Script<GUIText>("LapText").text);
        // TimeText reads minutes, seconds and a fraction, such as 0:2:6.
        Assert.Matches("^0:2:[0-9]+$", Script<GUIText>("TimeText").text);

        host.Do("wait 1");
        Lap("PlayerCar");
        // One second of waiting makes the second lap take between 1 and 1.2 s.
        Assert.InRange(laps.time_to_complete_lap_2, 1f, 1.2f);
        Lap("PlayerCar");
        Lap("PlayerCar");
        // After four laps the counter shows 5/5 with the final-lap banner. The fifth lap completes
        // the race without going past 5/5.
        Assert.Equal("5/5", Script<GUIText>("LapText").text);
        Assert.Contains("final_lap_texture", Controls);
        Assert.False(laps.Race_completed);
        Lap("PlayerCar");
        Assert.True(laps.Race_completed);
        Assert.Equal("5/5", Script<GUIText>("LapText").text);
        Assert.True(laps.time_to_complete_lap_5 > 0);

        // Escape after the finish quits the player.
        host.Do("key Escape");
        Assert.True(Player.quit);
    }

    [Fact]
    public void Checkpoints_out_of_order_do_not_count()
    {
        Race("india");
        var laps = Script<Lap_count>("PlayerCar");
        // Out of order, only the leading 1 can count. The later 2,3,4,5 then completes the lap, so
        // wrong checkpoints neither advanced progress nor reset it.
        Lap("PlayerCar", 2, 1, 3, 5, 4);
        Assert.Equal(1, laps.lap_count);
        Lap("PlayerCar", 5);
        Assert.Equal(1, laps.lap_count);
        Lap("PlayerCar", 2, 3, 4, 5);
        Assert.Equal(2, laps.lap_count);
    }

    [Fact]
    public void The_bonus_is_ten_times_the_average_speed_at_the_checkpoints_so_far()
    {
        Race("india");
        // 80, 100, 90, 110 and 100 average 96, giving 960. Five more at 150 make 1230 over ten
        // checkpoints, an average of 123, giving 1230.
        foreach (var (checkpoint, kmh) in new[] { (1, 80), (2, 100), (3, 90), (4, 110), (5, 100) })
        {
            host.Do("speed PlayerCar " + kmh);
            Lap("PlayerCar", checkpoint);
        }
        Assert.Equal(960, Script<Lap_count>("PlayerCar").bonus);
        host.Do("speed PlayerCar 150");
        Lap("PlayerCar");
        Assert.Equal(1230, Script<Lap_count>("PlayerCar").bonus);
    }

    [Fact]
    public void The_pause_menu_pauses_toggles_sound_opens_help_and_returns_to_the_menu()
    {
        Race("india");
        // Pause stops time and the listener, and continue restores both.
        host.Do("click Pause");
        Assert.Equal((0f, true), (Time.timeScale, AudioListener.pause));
        Assert.Equal(new[] { "kingfisher splash screen_bg", "menu", "continue_btn" }, Controls);
        host.Do("click continue_btn");
        Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));

        // Help also stops time, and its close button restores it without the pause menu.
        host.Do("click help");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("help_tutorial_btn", Controls);
        host.Do("click close_btn");
        Assert.Equal(1f, Time.timeScale);

        var music = Script<AudioSource>("BackgroundMusic");
        var motor = Script<NewDriving>("PlayerCar").motorSound;
        // Toggling sound off and on in a race stops and restarts the music and keeps the same
        // motor sound object.
        host.Do("click Sound_on");
        Assert.False(music.isPlaying || MenuGUI.is_sound_on);
        Assert.True(AudioListener.pause);
        host.Do("click Sound_off");
        Assert.True(music.isPlaying && MenuGUI.is_sound_on);
        Assert.Same(motor, Script<NewDriving>("PlayerCar").motorSound);

        host.Do("click Pause");
        host.Do("click menu");
        Assert.Equal("Menu", Player.scene);
    }

    [Fact]
    public void Sound_turned_back_on_in_a_race_started_silent_creates_the_motor_sound()
    {
        // A race begun silent has no motor sound until Sound_off is clicked. That click creates a
        // playing, looping one and restarts the music.
        MenuGUI.is_sound_on = MenuGUI.checkSound = false;
        Race("india");
        var driving = Script<NewDriving>("PlayerCar");
        Assert.Null(driving.motorSound);
        host.Do("click Sound_off");
        Assert.True(driving.motorSound.isPlaying && driving.motorSound.loop);
        Assert.True(Script<AudioSource>("BackgroundMusic").isPlaying);
    }

    [Fact]
    public void A_won_race_shows_the_banner_then_the_score_sent_to_the_leaderboard_and_continues()
    {
        Race("india");
        host.Do("speed PlayerCar 100");
        for (int lap = 0; lap < 5; lap++)
            Lap("PlayerCar");
        // The win banner comes first. After 70 frames the game-over screen shows 11000 (10000 for
        // race 1 plus the 1000 bonus) with time stopped.
        Assert.Equal(new[] { "you_win_texture" }, Controls);
        host.Do("frame 70");
        Assert.Equal(new[] { "tex_gameOver", "continue_btn", "replay_btn", "11000", "score_texture", "leader_btn" }, Controls);
        Assert.Equal(0f, Time.timeScale);

        // A few more frames let the post go out, and exactly one post line is logged.
        host.Do("frame 5");
        Assert.Equal(new[] { "log: Score Posted 11000 Status SendScore = True" }, Posted);
        IScore[] top = null;
        Jalsato.Leaderboard.LoadScores("10001499", UserScope.Global, TimeScope.AllTime, 1, 5, scores => top = scores);
        // The assertion reads top on the next line, so it relies on LoadScores having called back
        // already. The posted 11000 ranks fifth of five.
        Assert.Equal("drift_queen:31250 pit_stop:24800 slipstream:20130 green_flag:12600 asphalt_ace:11000", string.Join(" ", top.Select(s => s.userID + ":" + s.value)));
        host.Do("click leader_btn");
        // The leaderboard button fetches the same top five, formatted with thousands separators.
        Assert.Equal(new[] { "31,250", "24,800", "20,130", "12,600", "11,000" }, Script<Leaderboard>("PlayerCar").fetchedScore.Cast<string>());

        host.Do("click continue_btn");
        // Continue after winning race 1 loads Canada, unlocks the sunny environment, selects only
        // Canada and makes it race 2.
        Assert.Equal("UltimateRace_canada_track", Player.scene);
        Assert.True(MenuGUI.win_race1 && MenuGUI.is_sunnyEnvironment_unlocked && MenuGUI.canada_track_selected && !MenuGUI.indian_track_selected);
        Assert.Equal(2, Script<NewDriving>("PlayerCar").Race_no);
    }

    [Fact]
    public void A_race_started_without_login_logs_in_at_game_over_once_and_then_sends_the_score()
    {
        Win("india", 100, login: false);
        host.Do("frame 5");
        // The login happens once, at game over, before the single score post.
        Assert.Single(Player.log, line => line == "log: Jalsato.Authorizer#Login");
        Assert.Equal(new[] { "log: Score Posted 11000 Status SendScore = True" }, Posted);
    }

    [Fact]
    public void A_race_an_ai_car_wins_is_lost_and_scores_only_the_bonus()
    {
        Race("india");
        // The player car clears one lap at 80 km/h, earning an 800 bonus, while buggyExample3
        // finishes all five laps. That puts the player second and on the lose banner.
        host.Do("speed PlayerCar 80");
        Lap("PlayerCar");
        for (int lap = 0; lap < 5; lap++)
            Lap("buggyExample3");
        Assert.Equal("2", NewDriving.my_rank);
        Assert.Contains("you_lose_texture", Controls);
        host.Do("frame 70");
        // The lose screen keeps the pause, sound and help buttons and shows only the bonus. Replay
        // reloads India without marking race 1 won.
        Assert.Equal(new[] { "Pause", "Sound_on", "help", "tex_gameOver", "main_menu_btn", "replay_btn", "800", "score_texture", "leader_btn" }, Controls);
        host.Do("click replay_btn");
        Assert.Equal("UltimateRace_india_track", Player.scene);
        Assert.False(MenuGUI.win_race1);
    }

    [Fact]
    public void The_score_and_the_next_track_follow_the_race_number()
    {
        Win("canada", 100);
        // 21000 is 20000 for race 2 plus the 1000 bonus. Continue moves on to Australia and
        // unlocks snow.
        Assert.Contains("21000", Controls);
        host.Do("click continue_btn");
        Assert.Equal("UltimateRace_australia_track", Player.scene);
        Assert.True(MenuGUI.win_race2 && MenuGUI.is_snowEnvironment_unlocked && MenuGUI.australian_track_selected);

        Win("australia", 150);
        // 31500 is 30000 for race 3 plus 10 × 150. This win sets win_race3 and unlocks rainy.
        Assert.Contains("31500", Controls);
        Assert.True(MenuGUI.win_race3 && MenuGUI.is_rainyEnvironment_unlocked);
        host.Do("click replay_btn");
        Assert.Equal("UltimateRace_australia_track", Player.scene);
        Win("australia", 150);
        host.Do("click continue_btn");
        // After Australia is won, continue returns to Menu instead of another track.
        Assert.Equal("Menu", Player.scene);
    }

    [Fact]
    public void The_australia_track_is_wet_and_the_others_dry_even_when_loaded_after_it()
    {
        Race("india", skip: false);
        Assert.Null(RenderSettings.skybox);
        Assert.False(Host.Find("Wet_Light").active);
        Race("australia", skip: false);
        // Australia sets a wet skybox, grey fog and the wet light. India, even when loaded after
        // it, gets back the defaults that LoadScene sets.
        Assert.Equal("skybox_wet", RenderSettings.skybox.name);
        Assert.Equal(Color.grey, RenderSettings.fogColor);
        Assert.True(Host.Find("Wet_Light").active);
        host.Do("load UltimateRace_india_track");
        Assert.Null(RenderSettings.skybox);
        Assert.Equal(default, RenderSettings.fogColor);
    }

    [Fact]
    public void A_tyre_in_a_zone_shows_its_effect_while_the_car_moves()
    {
        Race("india");
        // Child index follows the FL, FR, RL, RR order of the car's transform, and the second
        // GetChild picks one of that tyre's effects.
        GameObject Effect(string tyre, int index) => Host.Find("PlayerCar").transform.GetChild(new[] { "Tyre_FL", "Tyre_FR", "Tyre_RL", "Tyre_RR" }.ToList().IndexOf(tyre)).GetChild(index).gameObject;
        host.Do("speed PlayerCar 50");
        host.Do("stay wheelcollider1 Tyre_FL");
        host.Do("stay wheelcollider2 Tyre_RR");
        // While moving, zone 1 shows effect 1 on its tyre and zone 2 shows effect 0.
        Assert.Equal((true, false, true), (Effect("Tyre_FL", 1).active, Effect("Tyre_FL", 0).active, Effect("Tyre_RR", 0).active));
        host.Do("speed PlayerCar 0");
        host.Do("stay wheelcollider2 Tyre_RR");
        host.Do("exit wheelcollider1 Tyre_FL");
        // Stopped, the staying tyre hides its effect, and leaving a zone hides the other.
        Assert.Equal((false, false), (Effect("Tyre_FL", 1).active, Effect("Tyre_RR", 0).active));
    }
}
