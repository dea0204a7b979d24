// Scene "Rules", loaded by GamePlayManager over a level: its root and the level's group of the rules course (RulesCourse).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class RulesBuilder
    {
        public static void Build()
        {
            new GameObject("Rules");
            RulesCourse.Place(SceneManager.GetActiveScene().name);
        }
    }
}
