// Stands in for Game Framework's GameManager (GameFramework.GameStructure): the persistent hub holding the player, the worlds and the levels, made from the settings its scene gives it.
using System;
using System.Linq;
using System.Reflection;
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure.GameItems.ObjectModel;
using GameFramework.GameStructure.Levels.ObjectModel;
using GameFramework.GameStructure.Players.ObjectModel;
using GameFramework.GameStructure.Worlds.ObjectModel;
using UnityEngine;

namespace GameFramework.GameStructure
{
    [Serializable]
    public class MinMax
    {
        public int Min, Max;
        public MinMax() { }
        public MinMax(int min, int max) { Min = min; Max = max; }
    }

    public class GameManager : Singleton<GameManager>
    {
        // Settings from the scene. Levels are numbered across worlds: world w holds WorldLevelNumbers[w - 1].Min..Max;
        // left empty, NumberOfWorlds ranges of NumberOfLevelsPerWorld levels each are made.
        public int NumberOfWorlds = 3;
        public int NumberOfLevelsPerWorld = 10;
        public MinMax[] WorldLevelNumbers;
        public int[] WorldValuesToUnlock;   // coins to unlock world w at [w - 1]; missing entries 0
        public string[] WorldNames;         // missing entries "World <w>"
        public int[] LevelCoinTargets;      // coin target of level n at [n - 1]; missing entries 0
        // The game's classes for worlds and for each world's levels (by index w - 1), found by name in the loaded assemblies; World / Level when absent.
        public string WorldClassName = "DA2Chapter";
        public string[] LevelClassNames = { "AcademyLevel" };
        public Variables Variables = new Variables();
        public AudioSource BackGroundAudioSource;

        public Player Player { get; private set; }
        public GameItemManager<World> Worlds { get; private set; }
        public GameItemManager<Level> Levels { get; private set; }

        protected override bool IsPersistent { get { return true; } }

        protected override void GameSetup()
        {
            if (BackGroundAudioSource == null)
            {
                var go = new GameObject("BackGroundAudioSource");
                go.transform.SetParent(transform, false);
                BackGroundAudioSource = go.AddComponent<AudioSource>();
            }
            if (WorldLevelNumbers == null || WorldLevelNumbers.Length == 0)
                WorldLevelNumbers = Enumerable.Range(0, NumberOfWorlds).Select(w => new MinMax(w * NumberOfLevelsPerWorld + 1, (w + 1) * NumberOfLevelsPerWorld)).ToArray();
            Player = new Player(0);

            var worldType = FindType(WorldClassName, typeof(World));
            var worlds = new World[WorldLevelNumbers.Length];
            var levels = new System.Collections.Generic.List<Level>();
            for (int w = 1; w <= worlds.Length; w++)
            {
                var world = (World)Activator.CreateInstance(worldType);
                world.Number = w;
                world.Name = At(WorldNames, w, null) ?? "World " + w;
                world.ValueToUnlock = At(WorldValuesToUnlock, w, 0);
                world.LoadData();
                world.LoadPlayerPrefs(w == 1);
                worlds[w - 1] = world;

                var levelType = FindType(At(LevelClassNames, w, null), typeof(Level));
                var range = WorldLevelNumbers[w - 1];
                for (int n = range.Min; n <= range.Max; n++)
                {
                    var level = (Level)Activator.CreateInstance(levelType);
                    level.Number = n;
                    level.Name = "Level " + n;
                    level.CoinTarget = At(LevelCoinTargets, n, 0);
                    level.LoadData();
                    level.LoadPlayerPrefs(n == range.Min);
                    levels.Add(level);
                }
            }
            Worlds = new GameItemManager<World>(worlds);
            Levels = new GameItemManager<Level>(levels.ToArray());
        }

        // The world (1-based) whose range holds this level number, or 0.
        public int WorldNumberOfLevel(int levelNumber)
        {
            int i = Array.FindIndex(WorldLevelNumbers, r => levelNumber >= r.Min && levelNumber <= r.Max);
            return i + 1;
        }

        static T At<T>(T[] values, int number, T fallback)
        {
            if (values == null || number - 1 >= values.Length) return fallback;
            var v = values[number - 1];
            return v is string s && s.Length == 0 ? fallback : v;
        }

        static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name)) return baseType;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            try { assemblies.Add(Assembly.Load("Game")); } catch (Exception) { }
            foreach (var a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && baseType.IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) return t;
            }
            Debug.LogWarning("GameManager: no class " + name + " derived from " + baseType.Name + "; using " + baseType.Name + ".");
            return baseType;
        }
    }
}
