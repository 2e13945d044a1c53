// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Each call records what it draws, with
// its text or, where that is empty, its style's name; a button answers the host's pending click.
namespace UnityEngine
{
    public class GUIStyle
    {
        public string name = "";
        public bool wordWrap;
        public TextAnchor alignment;

        /// <summary>
        /// Unity's conversion looks the name up among the current skin's styles. This one makes a
        /// new style that carries only the name.
        /// </summary>
        public static implicit operator GUIStyle(string str) => new GUIStyle { name = str };
    }

    public static class GUI
    {
        public static int depth;

        public static bool Button(Rect position, string text) => Button(position, text, null);

        public static bool Button(Rect position, string text, GUIStyle style) => Player.Clicked(Player.Draw("button", text, style));

        public static void Box(Rect position, string text) => Player.Draw("box", text, null);

        public static void Box(Rect position, string text, GUIStyle style) => Player.Draw("box", text, style);

        public static void Box(Rect position, Texture image) =>
            Player.Draw("box", image == null ? null : image.name != "" ? image.name : "image " + image.width + "x" + image.height, null);

        public static void Label(Rect position, string text, GUIStyle style) => Player.Draw("label", text, style);

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null)
                Debug.LogWarning("GUI.DrawTexture: texture is null");
            else
                Player.Draw("texture", image.name, null);
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
                if (Player.Clicked(Player.Draw(i == selected ? "grid*" : "grid", texts[i], null)))
                    result = i;
            return result;
        }

        /// <summary>
        /// Unity offsets and clips later controls to the group. Here groups do neither.
        /// </summary>
        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }
    }
}
