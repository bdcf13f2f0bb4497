// The start's side of the UI console: the CommonUI stand-in's frame, text dump and touch calls.
using CommonUI;

namespace Host
{
    /// <summary>
    /// In place of Unity drawing the UI and taking touches: the UI's frame, the text dump of the
    /// visible tree, a click on a node by name, typing into an input by name.
    /// </summary>
    public static class UiConsole
    {
        public static void Update(float dt)
        {
            UIDriver.Update(dt);
        }

        public static string Show()
        {
            return UIConsole.Dump();
        }

        public static string Tap(string name, System.Action hold = null, CommonUI.Gemo.Point2D at = null)
        {
            return UIConsole.Tap(name, hold, at);
        }

        public static string Text(string name, string value)
        {
            return UIConsole.Text(name, value);
        }

        public static bool IsVisible(string name)
        {
            return UIConsole.Find(name) != null;
        }
    }
}
