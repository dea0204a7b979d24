// The host's scene list: each scene that the game loads by name, in build order, with the builder that makes its content.
using UnityEngine;

namespace Host.Scenes
{
    public static class SceneRegistry
    {
        /// <summary>
        /// Every scene name gets a builder delegate from Engine. Several names share one builder:
        /// ChapterSelect and Chapter_sel_itouch, both open-world levels, and Store and Shop_Menu.
        /// For these, the name alone does not decide the scene's content.
        /// </summary>
        public static void RegisterAll()
        {
            Engine.RegisterScene("Intro", IntroBuilder.Build);
            Engine.RegisterScene("InstructorScene", InstructorSceneBuilder.Build);
            Engine.RegisterScene("Menu", MenuBuilder.Build);
            Engine.RegisterScene("Settings", SettingsBuilder.Build);
            Engine.RegisterScene("Rewards", RewardsBuilder.Build);
            Engine.RegisterScene("Pause", PauseBuilder.Build);
            Engine.RegisterScene("ChapterSelect", ChapterSelectBuilder.Build);
            Engine.RegisterScene("Chapter_sel_itouch", ChapterSelectBuilder.Build);
            Engine.RegisterScene("Academy_LevelSelect", AcademyLevelSelectBuilder.Build);
            Engine.RegisterScene("LevelSelect_FreeMode", LevelSelectFreeModeBuilder.Build);
            Engine.RegisterScene("Loading", LoadingBuilder.Build);
            Engine.RegisterScene("Loader", LoaderBuilder.Build);
            Engine.RegisterScene("GameOver", GameOverBuilder.Build);
            Engine.RegisterScene("InterimScreen", InterimScreenBuilder.Build);
            Engine.RegisterScene("HUD", HudBuilder.Build);
            Engine.RegisterScene("Rules", RulesBuilder.Build);
            Engine.RegisterScene("Peds", PedsBuilder.Build);
            // CityBlock2 is the one scene whose builder is RulesCourse.CityBlock instead of a
            // Build method.
            Engine.RegisterScene("CityBlock2", RulesCourse.CityBlock);
            Engine.RegisterScene("StarSpawn", StarSpawnBuilder.Build);
            // One LevelSceneBuilder.Build serves every name in LevelSceneBuilder.Names, so adding
            // a level to that list is enough to register it.
            foreach (var level in LevelSceneBuilder.Names) Engine.RegisterScene(level, LevelSceneBuilder.Build);
            Engine.RegisterScene("Open_World_Level_1", FreeDriveLevelBuilder.Build);
            Engine.RegisterScene("Open_World_Level_2", FreeDriveLevelBuilder.Build);
            // The time-trial and passenger scene names come from each builder's own Scene
            // constant. Renaming a scene there keeps its registration in step without editing this
            // list.
            Engine.RegisterScene(TimeTrialLevelBuilder.Scene, TimeTrialLevelBuilder.Build);
            Engine.RegisterScene(PassengerLevelBuilder.Scene, PassengerLevelBuilder.Build);
            Engine.RegisterScene("Garage", GarageBuilder.Build);
            Engine.RegisterScene("Store", StoreBuilder.Build);
            Engine.RegisterScene("Shop_Menu", StoreBuilder.Build);
            // Car prefabs are registered in the same call, after every scene.
            CarPrefabs.RegisterAll();
        }
    }
}
