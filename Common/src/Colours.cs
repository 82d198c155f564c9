using System.Drawing;

namespace Common
{
    /// <summary>
    /// Series colours that stay readable on the charts' white background.
    /// </summary>
    public static class Colours
    {
        public static readonly Color BlueForWhiteBackground = Color.FromArgb(31, 119, 180);
        public static readonly Color GreenForWhiteBackground = Color.FromArgb(44, 160, 44);
        public static readonly Color RedForWhiteBackground = Color.FromArgb(214, 39, 40);
        public static readonly Color PurpleForWhiteBackground = Color.FromArgb(148, 103, 189);
    }
}
