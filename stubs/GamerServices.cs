// Stand-in for XNA's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices): sign-in, trial
// and marketplace. Nobody ever signs in, nothing is sold, and the game stays a trial.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;

[assembly: InternalsVisibleTo("KungFuFight.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Unpaid. Only a test's own call may set it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// Settable, changes nothing.
        /// </summary>
        public static bool SimulateTrialMode { get; set; }

        public static bool IsVisible { get; internal set; }

        /// <summary>
        /// Opens the Guide until the GamerServicesComponent closes it; nothing is sold.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Open();
        }

        /// <summary>
        /// Opens the Guide until the GamerServicesComponent closes it; nobody signs in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Open();
        }

        static void Open()
        {
            if (IsVisible)
                throw new GuideAlreadyVisibleException();
            IsVisible = true;
        }
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        bool seen;

        /// <summary>
        /// The host reads IsVisible after its components update, so the Guide closes on the
        /// second update after it opened, once the host has seen it open.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (seen)
                Guide.IsVisible = false;
            seen = Guide.IsVisible;
            base.Update(gameTime);
        }
    }

    public struct GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public class GamerProfile
    {
        public Stream GetGamerPicture()
        {
            throw new InvalidOperationException("No gamer picture.");
        }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }

        public string Gamertag { get; protected set; }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    /// <summary>
    /// Nobody is signed in, so every index answers null.
    /// </summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; internal set; }

        public GamerPrivileges Privileges { get; internal set; }

#pragma warning disable CS0067 // nobody signs in or out
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;
#pragma warning restore CS0067
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; internal set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; internal set; }
    }
}
