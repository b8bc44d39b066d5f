// The build list: each scene is a method that creates what the scene holds, the game's own
// classes with their fields set, using prefabs from Assets/Resources for views.
using System;
using System.Collections.Generic;

namespace CardFightPro.Host
{
    public static class Scenes
    {
        public static readonly List<KeyValuePair<string, Action>> List = new List<KeyValuePair<string, Action>>
        {
            new KeyValuePair<string, Action>("Splash", Splash),
            new KeyValuePair<string, Action>("MainMenu", MainMenu),
            new KeyValuePair<string, Action>("CFPTScene", Battle),
            new KeyValuePair<string, Action>("CFPTMultiplayerScene", MultiplayerBattle),
            new KeyValuePair<string, Action>("PTMenu", PrototypeMenu),
        };

        static void Splash()
        {
        }

        static void MainMenu()
        {
        }

        static void Battle()
        {
        }

        static void MultiplayerBattle()
        {
        }

        static void PrototypeMenu()
        {
        }
    }
}
