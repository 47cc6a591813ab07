/*
 * Saves a screenshot each time the J key is released, naming the file by screen size, active scene
 * name, a random number below 100000 and a running count, e.g.
 * "_Screenshot_1920_1080_level_1_4521_0.png".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZenmeVan
{
    public class BBGetScreenShoot : MonoBehaviour
    {
        int progr;
        string levelName = "level_1";
        // Use this for initialization
        void Start()
        {
            progr = 0;
            levelName = SceneManager.GetActiveScene().name;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyUp(KeyCode.J))
            {
                int tmp = UnityEngine.Random.Range(0, 100000);
                ScreenCapture.CaptureScreenshot("_Screenshot_" + Screen.width + "_" + Screen.height + "_" + levelName + "_" + tmp.ToString() + "_" + progr + ".png");
                progr++;
            }
        }

    }
}
