using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void LoadingSceneOutlivesOneSceneSwitchThenGoesThreeSecondsLater()
        {
            Engine.Reset();
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            new Host.Session(TextWriter.Null).Start();
            Engine.RegisterScene("NextScene", () => new GameObject("Next"));

            SceneManager.LoadScene("NextScene");
            Engine.Step();
            Assert.Equal("NextScene", SceneManager.GetActiveScene().name);
            Assert.NotNull(Object.FindObjectOfType<LoadingScene>());

            Engine.Run(2.9f);
            Assert.NotNull(Object.FindObjectOfType<LoadingScene>());
            Engine.Run(0.2f);
            Assert.Null(Object.FindObjectOfType<LoadingScene>());
        }
    }
}
