// Stand-in for the Google Play Games sign-in service: signing in always succeeds here, and each
// achievement report writes a line.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("play games: signed in");
            callback(true);
        }

        public bool IsAuthenticated() { return authenticated; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("play games: achievement " + achievementID + " " + progress);
            callback(authenticated);
        }

        internal static void Reset() { Instance = new PlayGamesPlatform(); }
    }
}
