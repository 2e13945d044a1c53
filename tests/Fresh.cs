// Every test starts from a fresh engine, platform and game state: they share statics, so they run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fresh
{
    protected readonly Host host = new Host();

    protected Fresh()
    {
        net.jalsato.asdk.unity.Server.Reset();
        MenuGUI.checkSound = MenuGUI.is_sound_on = true;
        MenuGUI.win_race1 = MenuGUI.win_race2 = MenuGUI.win_race3 = false;
        MenuGUI.is_sunnyEnvironment_unlocked = MenuGUI.is_snowEnvironment_unlocked = MenuGUI.is_rainyEnvironment_unlocked = false;
        MenuGUI.indian_track_selected = MenuGUI.canada_track_selected = MenuGUI.australian_track_selected = false;
    }

    protected static T Script<T>(string objectName) where T : Component => Host.Find(objectName).GetComponent<T>();

    protected static string Log => string.Join("\n", Player.log);

    /// <summary>The texts of the controls that the last GUI pass drew.</summary>
    protected static string[] Controls => Player.lastPass.Select(c => c.text).ToArray();

    protected static string[] Boxes => Player.lastPass.Where(c => c.kind == "box").Select(c => c.text).ToArray();

    /// <summary>Clicks a control and returns what the first box then shows.</summary>
    protected string Click(string label)
    {
        host.Do("click " + label);
        return Boxes.FirstOrDefault();
    }
}
