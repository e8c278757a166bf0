// Stand-in for the sign-in service (UnityEngine.Social and GooglePlayGames.PlayGamesPlatform): not the
// service. Authenticate signs in the account that PLAY_GAMES_ACCOUNT names as "name,email", and
// reports failure when none is given.
using System;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public static class Social
    {
        /// <summary>
        /// Active starts here as a PlayGamesPlatform that is not Instance until Activate runs. In
        /// Unity it starts as the platform's own implementation.
        /// </summary>
        public static ISocialPlatform Active { get; set; } = new GooglePlayGames.PlayGamesPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.ISocialPlatform, UnityEngine.ILocalUser
    {
        static PlayGamesPlatform instance;
        string email;
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public UnityEngine.ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";

        /// <summary>
        /// The callback runs before Authenticate returns, while the real plugin signs in later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            string[] account = (Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT") ?? "").Split(',');
            authenticated = account.Length == 2 && account[0].Trim() != "" && account[1].Trim() != "";
            if (authenticated) { userName = account[0].Trim(); email = account[1].Trim(); }
            Console.WriteLine("[sign-in] " + (authenticated ? "signed in " + userName : "sign-in failed"));
            callback(authenticated);
        }
        public string GetUserEmail() { return authenticated ? email : null; }
        public string GetUserImageUrl() { return authenticated ? "https://accounts.example/photo/" + Uri.EscapeDataString(userName) + ".png" : null; }
        public void SignOut()
        {
            authenticated = false;
            userName = "";
            email = null;
            Console.WriteLine("[sign-in] signed out");
        }
    }
}
