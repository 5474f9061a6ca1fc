using System;
using System.IO;
using Player.Scenes;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Starts the game as Unity would: the assets, the scenes by name, the data folder and the
    /// device language, the managers that live across scenes, then the first scene and its first
    /// second.
    /// </summary>
    public static class Game
    {
        public const string FirstScene = "Home";

        public static GameAssets Assets { get; private set; }

        /// <summary>A seed makes the game's random draws repeat from run to run.</summary>
        public static void Start(string scene = FirstScene, string dataDirectory = null, SystemLanguage language = SystemLanguage.English, int? seed = null)
        {
            Host.Reset();
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
                UnicornPet.Model.ThreeInLine.GameBoard.RNG = new System.Random(seed.Value);
            }
            Application.dataPath = Application.persistentDataPath = Path.GetFullPath(dataDirectory ?? Path.Combine(Environment.CurrentDirectory, "data"));
            Application.systemLanguage = language;
            Assets = new GameAssets();
            Host.Scenes["Home"] = () => HomeScene.Build(Assets);
            Host.Scenes["ColourStars"] = () => ColourStarsScene.Build(Assets);
            Host.Scenes["FruitCatcher"] = () => FruitCatcherScene.Build(Assets);
            Host.Scenes["CakeStack"] = () => CakeStackScene.Build(Assets);
            Host.Scenes["InfiniteClimber"] = () => InfiniteClimberScene.Build(Assets);
            Host.Scenes["PianoTiles"] = () => PianoTilesScene.Build(Assets);
            Host.Scenes["TetrisTower"] = () => TetrisTowerScene.Build(Assets);
            Host.Build(() => Managers.Build(Assets));
            Host.LoadScene(scene);
            Host.Wait(1f);
        }
    }
}
