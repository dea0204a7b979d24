using GameFramework.GameStructure;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ResultScreenTests
    {
        readonly ITestOutputHelper log;
        public ResultScreenTests(ITestOutputHelper log) { this.log = log; }

        // Academy level N chosen and lost as the level's code leaves it: then GameOver.
        static Play Lost(int level = 1, bool pedestrian = false, Play play = null)
        {
            play = play ?? new Play();
            var gm = GameManager.Instance;
            gm.Levels.Selected = gm.Levels.GetItem(level);
            gm.Worlds.Selected = gm.Worlds.GetItem(1);
            RALVENIXGameConstants.gameMode = RALVENIXGameConstants.gameModePlayed = GameMode.Academy;
            RALVENIXGameConstants.LastPlayedLevelNo = level;
            RALVENIXGameConstants.GamePlayCounter++;
            RALVENIXGameConstants.gameOverByPedestrian = pedestrian;
            RALVENIXGameConstants.Level_win_lose = false;
            SceneManager.LoadScene("GameOver");
            play.Do("wait 0.1");
            return play;
        }

        [Fact]
        public void Explore()
        {
            var play = Lost();
            log.WriteLine(play.Do("show", "tap Feedback", "alert OK", "tap FreeGifts", "alert OK"));
            Lost(play: play);
            log.WriteLine(play.Do("show"));
            Lost(play: play);
            log.WriteLine(play.Do("show", "tap Next", "wait 1", "show"));
        }

        [Fact]
        public void Yoyo()
        {
            string dir = System.IO.Directory.CreateTempSubdirectory().FullName, img = System.IO.Path.Combine(dir, "img.png");
            System.IO.File.WriteAllBytes(img, new Texture2D(4, 4).EncodeToPNG());
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "root.json"), "{\"result\": {\"ingame_multi_promo\": {\"1\": {\"image_url\": \"" + new System.Uri(img).AbsoluteUri + "\", \"click_url\": \"com.drivingschool.noads\", \"campaign\": \"IAP\"}}}}");
            Application.persistentDataPath = dir;
            RALVENIXGameConstants.dynamicDataLink = new System.Uri(System.IO.Path.Combine(dir, "root.json")).AbsoluteUri;
            PlayerPrefs.Save();
            RALVENIXGameConstants.YoyoFrequency = 1;
            var play = new Play(dir, online: true);
            Lost(play: play);
            log.WriteLine(play.Do("wait 1", "show"));
            Lost(play: play);
            log.WriteLine(play.Do("show", "key Escape", "show"));
            RALVENIXGameConstants.YoyoFrequency = 0;
        }
    }
}
