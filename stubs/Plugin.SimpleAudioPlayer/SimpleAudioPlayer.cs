// Stand-in for the Xam.Plugin.SimpleAudioPlayer package (not served here). The player is a device:
// instead of sounding, it prints the name of what it plays.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(string fileName);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new ConsoleAudioPlayer();

        private class ConsoleAudioPlayer : ISimpleAudioPlayer
        {
            private string loaded;

            public bool Load(string fileName)
            {
                loaded = fileName;
                return true;
            }

            public void Play()
            {
                if (loaded != null)
                    Console.WriteLine("[sound] " + loaded);
            }
        }
    }
}
