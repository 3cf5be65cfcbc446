namespace Scripty.Dashboard
{
    /// <summary>
    /// The app's images. The art is missing: each is a blank placeholder of the size the views use.
    /// </summary>
    public static class ResourceImages
    {
        private static Bitmap Blank(int Size) => new Bitmap(Size, Size);

        public static Icon scripty_logo_256 => Icon.FromHandle(Blank(256).GetHicon());
        public static Image ScriptyTitle_shape => Blank(28);
        public static Image ScriptySort_shape => Blank(28);
        public static Image ScriptyHash_shape => Blank(28);
        public static Image ScriptyFingerprint_shape => Blank(28);
        public static Image ScriptyKeys_shape => Blank(28);
        public static Image ScriptyKeys_error => Blank(28);
        public static Image ScriptyPassword_shape => Blank(28);
        public static Image ScriptyUpdated_shape => Blank(28);
        public static Image ScriptyDescription_shape => Blank(28);
        public static Image ScriptyFollowed_shape => Blank(28);
        public static Image ScriptyFollowed_error => Blank(28);
    }

    public partial class vHome
    {
        /// <summary>
        /// Icon templates whose art is missing: blank placeholders in the form of the others
        /// </summary>
        private static string SvgImageBlank(string color, int height, int width)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>"
            + "<svg version=\"1.1\" width=\"" + width.ToString() + "\" height=\"" + height.ToString() + "\" viewBox=\"0 0 511.99999 511.99999\" xmlns=\"http://www.w3.org/2000/svg\">"
            + "<g style=\"fill:none;stroke:" + color + "\" /></svg>";
        }

        private static string SvgImageEdit(string color, int height, int width) => SvgImageBlank(color, height, width);
        private static string SvgImageSort(string color, int height, int width) => SvgImageBlank(color, height, width);
        private static string SvgImageClone(string color, int height, int width) => SvgImageBlank(color, height, width);
        private static string SvgImageMultiRocket(string color, int height, int width) => SvgImageBlank(color, height, width);
    }

    /// <summary>
    /// Texts the code keeps from the reader: each call hands back only what it holds itself,
    /// Language.Text its own fallback and a Keyword its own name
    /// </summary>
    internal static class Language
    {
        public static string Text(string Source, int Index, string Fallback) => Fallback;
    }

    internal static class CoreInfo
    {
        public static class Keyword
        {
            public const string SpaceTitle = nameof(SpaceTitle);
            public const string TaskTitle = nameof(TaskTitle);
            public const string DestinationTitle = nameof(DestinationTitle);
            public const string TaskRepository = nameof(TaskRepository);
        }
    }
}
