// Stand-in for Microsoft.Xna.Framework.GamerServices, the Xbox sign-in and marketplace service,
// which no served package holds. Nothing here talks to a service: the game is always unpaid.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BriraVo.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>A plain component: there is no service to pump.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>No system overlay exists here.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>Unpaid: the trial is on. Only a test's own call may set it.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace requested for " + player + ": no marketplace on this machine, nothing opened.");
        }
    }
}
