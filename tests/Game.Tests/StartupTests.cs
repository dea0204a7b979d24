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
            new Play();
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
