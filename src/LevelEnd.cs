// The level's end screen: the lose screen whose texts GamePlayManager rewrites, and the way home.
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEnd : MonoBehaviour
{
    // Children 0, 1 and 3 carry the title, the subtitle and the message.
    public GameObject loseScreen;

    public void Home()
    {
        SceneManager.LoadScene("Menu");
    }
}
