// Replaces the Small Basic library's Sound, TextWindow and program start and end. Sound and TextWindow are
// plain stand-ins: the game has no sound device to use and never shows a text window.
namespace Microsoft.SmallBasic.Library
{
    public static class Sound
    {
        public static void PlayChime() { }
    }

    public static class TextWindow
    {
        public static void PauseIfVisible() { }
    }

    namespace Internal
    {
        public static class SmallBasicApplication
        {
            public static void BeginProgram() { }

            // Waits while the window is open.
            public static void EndProgram() { Window.WaitClosed(); }
        }
    }
}
