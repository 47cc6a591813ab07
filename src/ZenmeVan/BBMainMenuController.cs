/*
 * Prepares the main menu and routes its button clicks. On start it gives a first-run coin balance,
 * shows the balance and the stored nickname, and keeps the screen awake. It fetches a country code
 * and prompts for a nickname only when those keys are absent, then asks the server whether in-app
 * purchases are enabled. gotButtonClick matches the clicked object's name to a scene load, a panel
 * toggle or a web page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZenmeVan
{
    public class BBMainMenuController : MonoBehaviour
    {

        public GameObject PanelDemo;
        public GameObject BBgetNickController;
        public GameObject PanelGoToPaidArea;
        public Image Image_enabledButtonPaidArea;
        public Button ButtonPaidArea_SLOT;

        public float coinsToGiveAtStart = 500f;

        public GameObject ButtonGoToBuyScene;
        public Text TextInAppNOTActive;
        public Text TextPlayerCoinsOnMainPanel;
        public Text TextPlayerNickName;
        // Use this for initialization
        void Start()
        {
            if (!PlayerPrefs.HasKey("PLAYER_CASH"))
            {
                // Runs only on the first launch; afterwards the stored balance is kept, so
                // changing coinsToGiveAtStart doesn't affect existing players.
                PlayerPrefs.SetFloat("PLAYER_CASH", coinsToGiveAtStart);
            }
            TextPlayerCoinsOnMainPanel.text = BBStaticCommon.getCashValueFromFloat(PlayerPrefs.GetFloat("PLAYER_CASH"));
            
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (!PlayerPrefs.HasKey("countryCode"))
            {
                StartCoroutine(BBStaticCommon.GetCountryCodeViaIP());
            }


            if (!PlayerPrefs.HasKey("PlayerNickName"))
            {
                BBgetNickController.SetActive(true);
            }
            // With no saved nickname, GetString returns an empty string, so the label is blank
            // while the nickname panel is shown.
            TextPlayerNickName.text = PlayerPrefs.GetString("PlayerNickName");
            
            Image_enabledButtonPaidArea.color = Color.green;


            StartCoroutine(chekIfInAppAvaible());
        }





        /// <summary>
        /// Buttons are told apart only by their GameObject name, so a renamed button does nothing;
        /// each scene load replaces the menu scene.
        /// </summary>
        public void gotButtonClick(GameObject _go)
        {
            switch (_go.name)
            {
                case "ButtonManageSlots":
                    SceneManager.LoadSceneAsync("CreateSlotScene");
                    break;
                case "ButtonPlayScene":
                    SceneManager.LoadSceneAsync("BaseSceneChooseSlot");
                    break;
                case "ButtonGetCompiled":                    
                    PanelGoToPaidArea.SetActive(true);
                    break;
                case "ButtonBackOnChoice_specialFeatures":
                    PanelGoToPaidArea.SetActive(false);
                    break;
                case "ButtonPaidArea_SLOT":
                    SceneManager.LoadSceneAsync("compiledAppScene");

                    break;
                case "ButtonFacebook":
                    Application.OpenURL("https://www.facebook.com/ExampleSlotStudio/");
                    break;
                case "ButtonGoToBuyScene":
                    SceneManager.LoadSceneAsync("NewInAppScene");

                    break;
                case "ButtonExportUserGuideWeb":
                    Application.OpenURL("https://studio.example/apps/gamemaker/GameMakerSlotSpecialFeatures.pdf");
                    break;
                case "ButtonGameMaker":
                    Application.OpenURL("https://www.studio.example/gamemakerslotmachine");
                    break;
            }

        }

        IEnumerator chekIfInAppAvaible()
        {
            // Waits for the server lookup of CAN_USE_INAPP; any reply other than exactly "YES"
            // disables the buy button and shows the notice.
            yield return StartCoroutine(BBStaticCommon.getGlobalGeneralInfo("CAN_USE_INAPP", (value) =>
            {
                Debug.Log("chekIfInAppAvaible Result---> : " + value);
                if (value.Equals("YES"))
                {
                }
                else
                {
                    ButtonGoToBuyScene.GetComponent<Button>().interactable = false;
                    // Disabling the Button alone would leave BBUIButtonMessageForUUI active, so
                    // both are turned off.
                    ButtonGoToBuyScene.GetComponent<BBUIButtonMessageForUUI>().enabled = false;
                    TextInAppNOTActive.gameObject.SetActive(true);
                }
            }));

        }
    }
}
