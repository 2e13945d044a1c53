// The host example's scenes, in place of Unity's scene files: each builds the objects and components that
// the scripts look up or reference, with their inspector fields wired as the scene would. Art, sounds
// and GUIStyles that no scene assigns are blank placeholders named after their field.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each registered name maps to a builder that Player runs when the scene loads. After the builder
/// runs, null public asset fields are filled.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Registration runs only once. A second call would otherwise append every name to
        // buildOrder again.
        if (Player.buildOrder.Count > 0)
            return;
        // buildOrder follows the order of these Add calls. It is also the order in which
        // Host.Start lists the scene names.
        Add("MainScene", () => Script<MainScene>("MainScene"));
        Add("Menu", () =>
        {
            var menu = Obj("Menu", typeof(AudioSource));
            menu.GetComponent<AudioSource>().clip = new AudioClip { name = "menu_music" };
            menu.GetComponent<AudioSource>().loop = true;
            menu.AddComponent<MenuGUI>();
        });
        // Race numbers are 1 to 3, and only the australia track is wet.
        Add("UltimateRace_india_track", () => Race(1, false));
        Add("UltimateRace_canada_track", () => Race(2, false));
        Add("UltimateRace_australia_track", () => Race(3, true));
        Add("PlatformScene", () => Script<PlatformScene>("PlatformScene"));
        Add("AuthorizerScene", () => Script<AuthorizerScene>("AuthorizerScene"));
        Add("UserScene", () => Script<UserScene>("UserScene"));
        Add("LeaderboardScene", () => Script<LeaderboardScene>("LeaderboardScene"));
        Add("NotificationBoardScene", () => Script<NotificationBoardScene>("NotificationBoardScene"));
        Add("CarSelection", () =>
        {
            Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
            Script<CarGUI>("CarGUI").carselectionwin = Obj("carselectionwin");
        });
        Add("WinScreen", () => Script<WinScreen>("WinScreen"));
        Add("LoseScreen", () => Script<LoseScreen>("LoseScreen"));
    }

    private static void Add(string name, Action build)
    {
        Player.buildOrder.Add(name);
        // The builder runs first. Then every public field still null on any component is filled:
        // GUIStyle fields get a style named after the field, and asset types (UnityEngine.Object
        // subclasses other than Component and GameObject) get a new instance named after the
        // field. Component and GameObject fields stay null.
        Player.scenes[name] = () =>
        {
            build();
            foreach (var component in Player.objects.SelectMany(o => o.GetComponents<Component>()))
                foreach (var field in component.GetType().GetFields().Where(f => f.GetValue(component) == null))
                    if (field.FieldType == typeof(GUIStyle))
                        field.SetValue(component, new GUIStyle { name = field.Name });
                    else if (field.FieldType.IsSubclassOf(typeof(UnityEngine.Object)) && !field.FieldType.IsSubclassOf(typeof(Component)) && field.FieldType != typeof(GameObject))
                    {
                        // Texture2D is given an explicit 2×2 size. Every other asset type is made
                        // through its parameterless constructor, which Activator needs or it
                        // throws.
                        var art = field.FieldType == typeof(Texture2D) ? new Texture2D(2, 2) : (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                        art.name = field.Name;
                        field.SetValue(component, art);
                    }
        };
    }

    private static GameObject Obj(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (var type in components)
            go.AddComponent(type);
        return go;
    }

    private static GameObject Child(GameObject parent, string name, bool active, params Type[] components)
    {
        var child = Obj(name, components);
        // The parent is set before active, and inactive children still join the tree that Host's
        // "objects" command prints.
        child.transform.parent = parent.transform;
        child.active = active;
        return child;
    }

    private static T Script<T>(string name) where T : MonoBehaviour => new GameObject(name).AddComponent<T>();

    /// <summary>A track: the player car and five AI cars held until the countdown, the intro and main cameras,
    /// checkpoints, the HUD, the weather and the tyre-effect zones.</summary>
    private static void Race(int raceNumber, bool wet)
    {
        // One shared set of five checkpoint colliders. Every car's Lap_count gets the same five,
        // which NewDriving compares lap counts across.
        var checkpoints = Enumerable.Range(1, 5).Select(i => Obj("Lap_count_" + i, typeof(Collider))).ToArray();
        var mainCamera = Obj("Main Camera", typeof(Camera));
        mainCamera.tag = "MainCamera";
        // The main camera starts inactive while the intro camera stays active; both are handed to
        // the intro scripts below.
        mainCamera.active = false;
        var introCamera = Obj("Animation_Camera", typeof(Camera));
        var raceNumberText = Obj("race_no_text", typeof(GUIText));
        raceNumberText.guiText.text = "Race " + raceNumber;
        foreach (var name in new[] { "TimeText", "LapText", "best_lap_text" })
            Obj(name, typeof(GUIText));
        var music = Obj("BackgroundMusic", typeof(AudioSource)).GetComponent<AudioSource>();
        music.clip = new AudioClip { name = "background_music" };
        music.loop = true;
        // Countdown numbers 1 to 4 start inactive and go to Start_light.numbers_array.
        var numbers = Enumerable.Range(1, 4).Select(i => Obj("countdown_" + i)).ToArray();
        foreach (var number in numbers)
            number.active = false;

        // The order matters: cars[0] becomes the player, and cars[1] to cars[5] fill the
        // buggyExample1 to 5 and car1 to 5 fields.
        var cars = new[] { "PlayerCar", "buggyExample1", "buggyExample2", "buggyExample3", "buggyExample4", "buggyExample5" }.Select(name =>
        {
            var car = Obj(name, typeof(Rigidbody), typeof(Collider));
            // Every car, including the player, starts kinematic. The host's "speed" command sets
            // velocity directly.
            car.GetComponent<Rigidbody>().isKinematic = true;
            var laps = car.AddComponent<Lap_count>();
            (laps.Lap_count_1, laps.Lap_count_2, laps.Lap_count_3, laps.Lap_count_4, laps.Lap_count_5) = (checkpoints[0], checkpoints[1], checkpoints[2], checkpoints[3], checkpoints[4]);
            laps.Main_cam = mainCamera;
            return car;
        }).ToArray();
        var player = cars[0];
        player.tag = "Player";
        // NewDriving.InitSound adds another AudioSource when sound is on, so the player can carry
        // two. NewDriving's motor_clip is left null here, so the post-build pass fills it with a
        // clip named motor_clip.
        player.AddComponent<AudioSource>().clip = new AudioClip { name = "car_sfx" };
        var driving = player.AddComponent<NewDriving>();
        driving.BackGroundAudioSource = music;
        driving.Race_no = raceNumber;
        var pause = player.AddComponent<pauseMenu>();
        player.AddComponent<Leaderboard>();
        pause.player_car = player;
        (pause.buggyExample1, pause.buggyExample2, pause.buggyExample3, pause.buggyExample4, pause.buggyExample5) = (cars[1], cars[2], cars[3], cars[4], cars[5]);
        pause.cam_animation = introCamera;
        pause.race_no_text = raceNumberText;
        pause.hudImage = Obj("hud", typeof(GUITexture)).GetComponent<GUITexture>();
        pause.Lap_and_timeImage = Obj("lap_and_time", typeof(GUITexture)).GetComponent<GUITexture>();
        pause.logoImage = Obj("logo", typeof(GUITexture)).GetComponent<GUITexture>();
        // Four tyre colliders, each with inactive Dust and Smoke children.
        foreach (var name in new[] { "Tyre_FL", "Tyre_FR", "Tyre_RL", "Tyre_RR" })
        {
            var tyre = Child(player, name, true, typeof(Collider));
            Child(tyre, "Dust", false);
            Child(tyre, "Smoke", false);
        }
        // Only the five AI cars get the AI scripts, with respawning disabled.
        foreach (var car in cars.Skip(1))
        {
            car.AddComponent<AIDriverController>();
            car.AddComponent<AIDriverMotor>();
            car.AddComponent<AIRespawnController>().enabled = false;
        }

        var lights = mainCamera.AddComponent<Start_light>();
        lights.numbers_array = numbers;
        lights.car = cars;
        lights.player_car = player;
        (lights.car1, lights.car2, lights.car3, lights.car4, lights.car5) = (cars[1], cars[2], cars[3], cars[4], cars[5]);
        lights.animation_camera = introCamera;
        var intro = introCamera.AddComponent<animation_support_script>();
        intro.main_cam = mainCamera;
        intro.animation_camera = introCamera;
        introCamera.AddComponent<IntroAnimation>();

        // switch_environment is true only for the wet track. Wet_Light starts inactive and
        // Dry_light active.
        var weather = Obj("Weather").AddComponent<In_game_track_sel>();
        weather.switch_environment = wet;
        weather.Dry_light = Obj("Dry_light");
        weather.Wet_Light = Obj("Wet_Light");
        weather.Wet_Light.active = false;
        weather.Road = Obj("Road");
        Obj("wheelcollider1", typeof(Collider)).AddComponent<wheelcollider1>();
        Obj("wheelcollider2", typeof(Collider)).AddComponent<wheelcollider2>();
    }

    /// <summary>The intro camera's animation clip: at its end Unity calls the clip's event, anim_complete.</summary>
    public class IntroAnimation : MonoBehaviour
    {
        /// <summary>
        /// Seconds from Start until anim_complete is sent.
        /// </summary>
        public float length = 8;

        private void Start() => Invoke("End", length);

        /// <summary>
        /// SendMessage reaches every component on the intro camera, including
        /// animation_support_script.
        /// </summary>
        private void End() => gameObject.SendMessage("anim_complete");
    }
}
