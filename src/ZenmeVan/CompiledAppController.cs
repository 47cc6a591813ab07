/*
 * Drives a screen where the player asks for a compiled build of the slot game they made. Start
 * shows the coin balance, and checkIfCanPlay leaves the request button usable only when SlotData
 * files exist and the player holds at least perRequestCoins. A valid request runs a chain of
 * coroutines. A manifest listing every data file is saved and uploaded, then each listed file is
 * uploaded in turn, and then a row describing the build is inserted through BBStaticCommon.
 * E-mails report the outcome, and coins are deducted only on success. Button handlers fill the
 * shared fields (icon, export type, AdMob ids) that updateRequestsTable later reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.IO;

namespace ZenmeVan 
{
	public class CompiledAppController : MonoBehaviour 
	{
		
		/// <summary>
		/// Filled from the two e-mail inputs by canRequestGame; a request goes out only when both
		/// are equal.
		/// </summary>
		string mailOne = string.Empty;
		string mailTwo = string.Empty;

		string gameName = string.Empty;
		string gameVersion = "1.0";
		string gameVersionCode = "1";
		/// <summary>
		/// When true, the user-name and device checks in checkIfCanPlay are skipped.
		/// </summary>
		public bool disableExcludeTest = false;
		public ExportProjectType exportProjectType;

		string adMobBannerID = string.Empty;
		string adMobInterstitialID = string.Empty;

		public GameObject PanelViewOthersGameToPlay;

		public GameObject mainPanel;
		public GameObject panelInfoMessage;

		public GameObject PanelIcons;
		public GameObject PanelProjectType;

		public Sprite icon_APK;
		public Sprite icon_GRANDLE;

		public Sprite icon_WIN;
		public Sprite icon_MAC;
		public Sprite icon_XCODE;

		public Image ImageActiveSelectionType;

		/// <summary>
		/// Index of the chosen icon toggle, sent as the request row's gameIcon.
		/// </summary>
		int iconCode;

		public Toggle[] iconsToggleList;
		public Toggle[] exportTypeToggleList;		

		public GameObject AdMobIntegrationGroup;
		public Toggle ToggleIntegrateAdMob;
		public Toggle ToggleAdMobUseTestMode;
		public InputField InputFieldIntersitialId;
		public InputField InputFieldBannerId;
		public Text TextMessageOnGetAdMobData;
		public GameObject panelAdModData;
		bool admobTestMode = false;

		public Image Image_enabledButtonPaidArea;
		int RequestDisponibility = 0;

		public Text TextMessagePlayerCoins;
		/// <summary>
		/// Cost of one request. checkIfCanPlay disables the button when the balance is below it,
		/// and it is subtracted after a successful insert.
		/// </summary>
		public float perRequestCoins = 500;

		/// <summary>
		/// apk, grandle and ios keep the AdMob group visible when chosen; win and mac hide it.
		/// </summary>
		public enum ExportProjectType{apk= 0, grandle= 1, win= 2, mac = 3, ios= 4};

		public void onChangeToggleIntegrateAdMob(Toggle t){
			if(t.isOn){
				panelAdModData.SetActive (true);
			}else{
				panelAdModData.SetActive (false);
			}
		}

		void Start () 
		{
			TextMessagePlayerCoins.text = BBStaticCommon.getCashValueFromFloat(PlayerPrefs.GetFloat ("PLAYER_CASH"));
			checkIfCanPlay ();
		}

		public void gotButtonClick(GameObject _go) 
		{
			switch (_go.name) 
			{
			case "ButtonPlayRequest":
				if(canRequestGame()){
					// Both the Button and its message component are disabled before the chain
					// starts, so further clicks on it are ignored.
					_go.GetComponent<Button>().interactable =false;
					_go.GetComponent<BBUIButtonMessageForUUI>().enabled = false;
					// Stored as a culture-formatted short date and later compared as a plain
					// string in checkIfCanPlay, so a match needs the same date format on both
					// calls.
					PlayerPrefs.SetString ("projectRequestDateDone", DateTime.Today.ToShortDateString ());
					StartCoroutine(executeApkrequest());								
				}else{
				panelInfoMessage.SetActive(true);
					panelInfoMessage.transform.Find ("TextMessageInfo").GetComponent<Text> ().text = "Please Check Inserted Data, Something Wrong...";
				}
				break;
			case "ButtonCloseInfoMessage":
				panelInfoMessage.SetActive(false);
				break;
			case "ButtonIconChoice":
				PanelIcons.SetActive(true);
				break;
			case "ButtonCloseIconChoice":
				// The loop does not stop at the first match, so when several toggles are on the
				// last one's index wins; with none on, iconCode keeps its previous value, 0 at
				// start.
				for(int i = 0; i < iconsToggleList.Length; i++){					
					if(iconsToggleList[i].isOn){					
					 iconCode = i;
					}
				}
				PanelIcons.SetActive(false);
				break;
			case "ButtonMainMenu":
				SceneManager.LoadSceneAsync (0);
				break;
			case "ButtonExportTypeChoice":
				PanelProjectType.SetActive(true);
				break;
			case "ButtonCloseExportTypeChoice":
				PanelProjectType.SetActive(false);
				// Every toggle is visited, and each one that is on overwrites exportProjectType
				// and the preview image. Each such choice also switches the AdMob toggle off, so
				// AdMob has to be turned on again after changing type.
				for(int i = 0; i < exportTypeToggleList.Length; i++){					
					switch(exportTypeToggleList[i].gameObject.name){
						case "Toggle_exportType_apk":
							if(exportTypeToggleList[i].isOn){								
								ToggleIntegrateAdMob.isOn = false;
								AdMobIntegrationGroup.SetActive(true);
								ImageActiveSelectionType.sprite = icon_APK;
								ImageActiveSelectionType.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);									
								exportProjectType = ExportProjectType.apk;																
							}
							break;
						case "Toggle_exportType_grandle":
							if(exportTypeToggleList[i].isOn){
								ToggleIntegrateAdMob.isOn = false;
								AdMobIntegrationGroup.SetActive(true);
								ImageActiveSelectionType.sprite = icon_GRANDLE;
								// The gradle icon is shown at half height, 100 by 50.
								ImageActiveSelectionType.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
								exportProjectType = ExportProjectType.grandle;								
							}
							break;
						case "Toggle_exportType_mac":
							if(exportTypeToggleList[i].isOn){
								ToggleIntegrateAdMob.isOn = false;
								AdMobIntegrationGroup.SetActive(false);
								ImageActiveSelectionType.sprite = icon_MAC;
								ImageActiveSelectionType.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
								exportProjectType = ExportProjectType.mac;								
							}
							break;
						case "Toggle_exportType_windows":
							if(exportTypeToggleList[i].isOn){
								ToggleIntegrateAdMob.isOn = false;
								AdMobIntegrationGroup.SetActive(false);
								ImageActiveSelectionType.sprite = icon_WIN;
								ImageActiveSelectionType.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
								exportProjectType = ExportProjectType.win;								
							}
							break;		
						case "Toggle_exportType_XCode":
							if(exportTypeToggleList[i].isOn){							
								ToggleIntegrateAdMob.isOn = false;
								AdMobIntegrationGroup.SetActive(true);
								ImageActiveSelectionType.sprite = icon_XCODE;
								ImageActiveSelectionType.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
								exportProjectType = ExportProjectType.ios;								
							}
							break;		
						}
				}	
				break;
			case "ButtonSaveADMobData":
				// Both ids need at least 10 characters, the same limit updateRequestsTable checks
				// before sending them.
				if(InputFieldBannerId.text.Length < 10 || InputFieldIntersitialId.text.Length < 10){
					TextMessageOnGetAdMobData.text = "Banner ID And Interstitial ID Are Mandatory";
				}else{
					// Values are copied only here, so typing in the fields without saving leaves
					// the previously saved ids in use.
					admobTestMode = ToggleAdMobUseTestMode.isOn;
					adMobBannerID = InputFieldBannerId.text;
					adMobInterstitialID = InputFieldIntersitialId.text;
					panelAdModData.SetActive (false);
				}
				break;
			case "ButtonExitADMobData":
				panelAdModData.SetActive (false);
				ToggleIntegrateAdMob.isOn = false;
				break;
			case "ButtonGetPdfUserGuide":				
				Application.OpenURL("https://apps.slotmaker.example/apps/gamemaker/GameMakerSlotSpecialFeatures.pdf");
				break;
			case "ButtonContactSupport":		
				Application.OpenURL("https://www.slotmaker.example/contact");
				break;
			}	
		}

		bool canRequestGame(){
			bool canGo = false;
			mailOne = GameObject.Find("InputFieldEmailOne").GetComponent<InputField>().text;
			mailTwo = GameObject.Find("InputFieldEmailTwo").GetComponent<InputField>().text;
			gameName = GameObject.Find("InputFieldGameName").GetComponent<InputField>().text;
			gameVersion = GameObject.Find("InputFieldVersion").GetComponent<InputField>().text;
			gameVersionCode = GameObject.Find("InputFieldVersionCode").GetComponent<InputField>().text;

			// Requires a name of at least five characters, a non-empty version and version code,
			// and a first address longer than five characters that equals the second. For example,
			// the name "Slots" passes and "Slot" fails.
			if(gameName.Length > 4){}else{return canGo;}
			if(gameVersion.Length > 0){}else{return canGo;}
			if(gameVersionCode.Length > 0){}else{return canGo;}
			if(mailOne.Length > 5){
				if(mailOne == mailTwo){				
					if(gameName.Length > 4){
						canGo = true;										
					}
				}
		    }
			return canGo;
		}
		void checkIfCanPlay(){

            Debug.Log("checkIfCanPlay ******** : " + Environment.UserName + " : " + SystemInfo.deviceUniqueIdentifier);
            bool showReuqest = false;			
			if(PlayerPrefs.HasKey ("GET_COMPILED_AREA")){
				
				string dateSaved = PlayerPrefs.GetString ("projectRequestDateDone");
				string today = DateTime.Today.ToShortDateString();
				
				Debug.Log("date done : "  + dateSaved + " now : " + today);
				if(dateSaved.Equals(today)){
										
				}else{
					showReuqest = true;
				}
			}else{
				showReuqest = true;
			}

			if(!disableExcludeTest){
                if (Environment.UserName.Equals("devuser"))
                    {
						showReuqest = true;
				}
								
				if(SystemInfo.deviceUniqueIdentifier == "B4C994F4-36FD-41C9-858C-A721AE9B7271"){
					showReuqest = true;
				}
                if (SystemInfo.deviceUniqueIdentifier == "EEB93F61-A89B-414E-9B4D-807794299776")
                {
                    showReuqest = true;
                }
            }

			Image info_RequestDisponibility = GameObject.Find("ImageCanPlayFlappy").GetComponent<Image>();
			showReuqest = true;

			// Availability hinges on saved slot data. With files present, the marker turns green
			// and only the coin check can block the button; without files, it turns red and the
			// button is disabled.
			string[] allFiles = ZenmeVan.BBStaticCommon.getAllFileInGameDir("SlotData*");
			if(allFiles.Length > 0){
                
				info_RequestDisponibility.color = Color.green;

				// e.g. with perRequestCoins at 500, a balance of 499 disables the button and shows
				// the coin message.
				if(PlayerPrefs.GetFloat("PLAYER_CASH") >= perRequestCoins){
				
				}else{
					GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().text = "Not Enough Coins To Request Compiled Game...";
					GameObject.Find ("ButtonPlayRequest").GetComponent<Button> ().interactable = false;
					GameObject.Find ("ButtonPlayRequest").GetComponent<BBUIButtonMessageForUUI>().enabled = false;                   
				}
			}else{					
				info_RequestDisponibility.color = Color.red;					
				GameObject.Find ("ButtonPlayRequest").GetComponent<Button> ().interactable = false;
				GameObject.Find ("ButtonPlayRequest").GetComponent<BBUIButtonMessageForUUI>().enabled = false;                
				GameObject.Find ("TextMessageOnCommandView").GetComponent<Text> ().text = "No Game data found, before project request you must create game...";
			}
			
		}
		
		
		IEnumerator executeApkrequest()
		{
			GameObject.Find ("TextMessageOnCommandView").GetComponent<Text> ().text = "Please Wait ...";

			// Waiting for the frame end lets "Please Wait ..." render before the packing starts,
			// since packing runs synchronously up to its first yield.
			yield return new WaitForEndOfFrame();

				Debug.Log ("*************** _gameName : " + gameName + " tmpEMail : " + mailOne);

				Debug.Log ("starting web.Upload");
				// Started without yielding, so this coroutine ends here while the upload chain
				// continues on its own.
				StartCoroutine (packAndSendFilesToUpload());
        }

		// Pack All Files In One File
		IEnumerator packAndSendFilesToUpload()
		{
			string[] allFiles = BBStaticCommon.getAllFileInGameDir("SlotData*");
            List<string> filesNamesContainer = new List<string>();

			for(int i = 0; i < allFiles.Length; i++){
				filesNamesContainer.Add (allFiles [i]);
			}
			// The manifest name joins a random id, "_SLOT_", the country code, the nickname and
			// the game name, e.g. id_SLOT_IT_Nick_MyGame; the server receives it as the upload's
			// file name.
			string fileName = BBStaticCommon.getRandUniqueIdentifier () + "_SLOT_" + PlayerPrefs.GetString ("countryCode") + "_" + PlayerPrefs.GetString ("PlayerNickName") + "_" + gameName;
			// The manifest holds the full paths of the data files, which uploadFile reads back to
			// find what to send next.
			BBStaticCommon.saveStringList (filesNamesContainer, fileName); // Save File List With Paths Inside The Original File.

			// The manifest is read from persistentDataPath under the same name, so saveStringList
			// has to write it there.
			yield return StartCoroutine (uploadFile (Application.persistentDataPath + "/" + fileName, fileName));
		}

		//UPLOAD ALL GAME DATA FILES ...

		public IEnumerator uploadFile(string nameAndPath, string name)
    	{
            string uploadURL = "https://apps.slotmaker.example/apps/gamemaker/scripts/uploadGameData.php";

            WWW localFile = new WWW("file://" + nameAndPath);
            yield return localFile;

            WWWForm form = new WWWForm();
            form.AddField("action", "Upload");
            form.AddBinaryData("fileUpload", localFile.bytes, name, "text/plain");

            WWW w = new WWW(uploadURL, form);
            yield return w;
            // Data files are sent only after the manifest upload reports no error.
            if (w.error == null)
            	{
				
				Debug.Log("uploadFile result : " + w.text);

				// getStringList takes the bare file name; each path in the list is then loaded and
				// posted as its own upload under its file name, one at a time.
				List<string> filesList = BBStaticCommon.getStringList (Path.GetFileName (nameAndPath));
                for (int i = 0; i < filesList.Count; i++)
                {
                    WWW tmpLocalFile = new WWW("file://" + filesList[i]);
					Debug.Log ("filesList[x] -----------------------> : " + filesList [i]);

                    yield return tmpLocalFile;

                    WWWForm tmpForm = new WWWForm();
                    tmpForm.AddField("action", "Upload");
                    tmpForm.AddBinaryData("fileUpload", tmpLocalFile.bytes, Path.GetFileName (filesList[i]), "text/plain");

                    WWW tmpW = new WWW(uploadURL, tmpForm);
                    yield return tmpW;

                    // The first failed file stops the chain. The error is shown in red and
                    // updateRequestsTable never runs, so no row is inserted and no coins are
                    // taken.
                    if (string.IsNullOrEmpty(tmpW.error))
                    {
                        continue;
                    }
                    else
                    {
                        Debug.Log("Error during upload: " + tmpW.error);
                        GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().text = "REQUEST GAME FAIL ... ERROR DURING UPLOAD DATA FILES"; ;
                        GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().color = Color.red;
                        yield break;
                    }
                }
                // Reached only when every listed file uploaded without error.
                StartCoroutine (updateRequestsTable());              
            }
            else
            {
                Debug.Log("Error during upload: " + w.error);
                GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().text = "REQUEST GAME FAIL ... ERROR DURING UPLOAD DATA FILES"; ;
                GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().color = Color.red;
            }

        	}

		IEnumerator updateRequestsTable(){
			
			string requestType = "APK";
			
			// Enum values map to the request-type text, with grandle sent as "GRADLE"; the initial
			// "APK" covers any other value.
			switch(exportProjectType){
					
				case ExportProjectType.apk:
					requestType = "APK";
					break;
				case ExportProjectType.grandle:
					requestType = "GRADLE";
					break;
				case ExportProjectType.ios:
					requestType = "IOS";
					break;	
				case ExportProjectType.mac:
					requestType = "MAC";
					break;
				case ExportProjectType.win:
					requestType = "WIN";
					break;
			}

			// With AdMob off, the part is "N=0=0=False=" followed by the IP, sandbox type, user
			// name and "=SLOT". With AdMob on and both ids at least 10 characters, it is
			// "Y=banner=interstitial=testMode=" with the same tail. With AdMob on and a shorter
			// id, it stays a bare "N".
			string admobYesNo = "N";			
			if (ToggleIntegrateAdMob.isOn) {
				if(adMobBannerID.Length >= 10 && adMobInterstitialID.Length >= 10){
					admobYesNo = "Y=" + adMobBannerID + "=" + adMobInterstitialID + "=" + admobTestMode.ToString() + "=" + PlayerPrefs.GetString("playerIpAddr") + "=" + Application.sandboxType.ToString() + "=" + Environment.UserName + "=SLOT";
				}
			} else {
				admobYesNo = "N=0=0=False=" + PlayerPrefs.GetString("playerIpAddr") + "=" + Application.sandboxType.ToString() + "=" + Environment.UserName + "=SLOT";
			}
			Debug.Log("countryCode >>>>>>>>>>>>>>>>>>>>>>>>>>>>> : " + PlayerPrefs.GetString ("countryCode"));
			BBStaticCommon.PlayerGameTableAllRows requestRow = new BBStaticCommon.PlayerGameTableAllRows();
			requestRow.name = PlayerPrefs.GetString("PlayerNickName");
			requestRow.country = PlayerPrefs.GetString ("countryCode");
			// Parts are joined with "=", e.g. "1.0=1=APK=N=0=0=False=..." for an APK request
			// without AdMob.
			requestRow.description = gameVersion + "=" + gameVersionCode + "=" + requestType + "=" + admobYesNo;
			requestRow.es2FileIdentifier = "NULL";
			requestRow.gameIcon = iconCode.ToString();
			requestRow.gameName = gameName;
			requestRow.gameType = "SLOT";
			requestRow.levelCode = "0";
			requestRow.sceneName =  Application.loadedLevelName;
			requestRow.uniqueId = BBStaticCommon.getRandUniqueIdentifier();
			requestRow.userIcon = "0";
			requestRow.isMultilevel = "0";
			
			string tmpEMail = mailOne;
			string _table = "apk_buffer";
			
			StartCoroutine(
				BBStaticCommon.insertNewApkrequest(_table ,requestRow.uniqueId, tmpEMail, requestRow, ( executed => {
					Debug.Log ("insertNewApkrequest Result---> : " + executed);

					if (executed) {
						Debug.Log ("PUBLISH GAME SUCCESS ...");
						GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().text = "REQUEST GAME SUCCESS ...";
						StartCoroutine(sendEMail("SUCCESS" , tmpEMail, gameName));
						float curCoins = PlayerPrefs.GetFloat("PLAYER_CASH");
						// e.g. a balance of 1200 with the default cost of 500 becomes 700, and the
						// label is then refreshed from the stored value.
						curCoins  = curCoins - perRequestCoins;
						PlayerPrefs.SetFloat("PLAYER_CASH", curCoins);

						TextMessagePlayerCoins.text = BBStaticCommon.getCashValueFromFloat(PlayerPrefs.GetFloat ("PLAYER_CASH"));
						
	  				} else {
						Debug.Log ("CREATE GAME FAIL Try Again...");						
						GameObject.Find("TextMessageOnCommandView").GetComponent<Text>().text = "REQUEST GAME FAIL ...";
						GameObject.Find ("TextMessageOnCommandView").GetComponent<Text> ().color = Color.red;
						StartCoroutine(sendEMail("FAIL" , tmpEMail, gameName));	
					}
	            	})
				)
			);

			// Returns at once; the outcome is handled in the callback passed to
			// insertNewApkrequest.
			yield break;
		}

		IEnumerator sendEMail(string success, string mailTo = null, string gameName = null){
			// Six body lines: the outcome, the export type and game name, a status line, and three
			// fixed site lines.
			string[] tmpBody = new string[6];
			if(success.Equals("SUCCESS")){
			
				tmpBody[0] = "SLOT Game Got Compiled Request : " + PlayerPrefs.GetString("PlayerNickName") + " SUCCESS";
				tmpBody[1] = "Type : " +  exportProjectType.ToString() + " Game Name : " + gameName;
				tmpBody[2] = "Your Compiled Game Link Will Be Ready In Max 24 Hours";

				tmpBody[3] = "Create Shooting Game : https://www.slotmaker.example/gamemakerslotmachine";
				tmpBody[4] = "GallaDex Site : https://www.slotmaker.example";
				tmpBody[5] = "GallaDex Support : https://www.slotmaker.example/contact";
				// The message goes to the player's address first; after one frame the same subject
				// and body go to a fixed second address.
				yield return BBFinalSendEMail.sendEMailPhp(mailTo, "Got Compiled Request Success For Game : " + gameName , tmpBody, null, null, null, null);

				yield return new WaitForEndOfFrame();

				yield return BBFinalSendEMail.sendEMailPhp("owner@mail.example", "Got Compiled Request Success For Game : " + gameName , tmpBody, null, null, null, null);
				
				
			}else{
				
				tmpBody[0] = "SLOT Game Got Compiled Request : " + PlayerPrefs.GetString("PlayerNickName") + " FAIL" ;
				tmpBody[1] = "Type : " +  exportProjectType.ToString() + " Game Name : " + gameName;
				tmpBody[2] = "Request For Some reason Fail...";
				
				tmpBody[3] = "Create Shooting Game : https://www.slotmaker.example/gamemakerslotmachine";
				tmpBody[4] = "GallaDex Site : https://www.slotmaker.example";
				tmpBody[5] = "GallaDex Support : https://www.slotmaker.example/contact";
				yield return BBFinalSendEMail.sendEMailPhp(mailTo, "Got Compiled Request Fail For Game : " + gameName , tmpBody, null, null, null, null);

				yield return new WaitForEndOfFrame();

				yield return BBFinalSendEMail.sendEMailPhp("owner@mail.example", "Got Compiled Request Fail For Game : " + gameName , tmpBody, null, null, null, null);
				
			}
		}
		
	}
}
