/*
 * Re-checks up to three in-app purchases recorded in PlayerPrefs against a web service when the
 * object starts. Start runs one coroutine. For each product whose PlayerPrefs key exists, it runs
 * executeInAppCheck and waits for it, so the requests go out one after another. executeInAppCheck
 * posts the player nickname and product id, then reads the reply. A "2" stores a marker in
 * PlayerPrefs and reports the nickname through BBStaticCommon, a "1" changes nothing, and anything
 * else shows the FakeInAppRoot panel and has disableInAppPurchase delete the matching key.
 */
using ZenmeVan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckInAppPurchase : MonoBehaviour
{
	/// <summary>
	/// Panel shown when the server's reply for a checked product contains neither "2" nor "1".
	/// </summary>
	public GameObject FakeInAppRoot;
	public Text TextFakeInAPPId;

	void Start () {
		StartCoroutine(checkForRegularInAppPurchase());
	}

	IEnumerator checkForRegularInAppPurchase(){
		
		string idToCheck = "remove_adv_slotmaker";
		string _playerPrefId = "REMOVE_ADV";

		// A product is checked only when its key is present, so a player without that key sends no
		// request for it.
		if (PlayerPrefs.HasKey (_playerPrefId)) {
			
			Debug.Log ("remove_adv_slotmaker receipt : " + PlayerPrefs.GetString (_playerPrefId));
			// Yielding on the nested coroutine finishes this product's request and reply handling
			// before the next key is looked at.
			yield return StartCoroutine (executeInAppCheck (idToCheck));
		}

		idToCheck = "get_access_special_features_area";
		_playerPrefId = "GET_COMPILED_AREA";

		if (PlayerPrefs.HasKey (_playerPrefId)) {			
			Debug.Log ("get_access_special_features_area receipt : " + PlayerPrefs.GetString (_playerPrefId));
			yield return StartCoroutine (executeInAppCheck (idToCheck));
		}
		
		idToCheck = "get_one_time_access_request_compiled_game_area_slot_consume";
		_playerPrefId = "PLAYER_CAN_REQUEST_NUMBER";

		if (PlayerPrefs.HasKey (_playerPrefId)) {	
			
			Debug.Log ("get_access_special_features_area receipt : " + PlayerPrefs.GetString (_playerPrefId));
			yield return StartCoroutine (executeInAppCheck (idToCheck));
		}
	}

	/// <summary>
	/// Maps a product id to its PlayerPrefs key and deletes that key; ids outside the three cases
	/// change nothing.
	/// </summary>
	void disableInAppPurchase(string productId){
		switch(productId){
			
		case "remove_adv_slotmaker":
			PlayerPrefs.DeleteKey ("REMOVE_ADV");
			break;
		case "get_one_time_access_request_compiled_game_area_slot_consume":
			PlayerPrefs.DeleteKey ("PLAYER_CAN_REQUEST_NUMBER");
			break;
		case "get_access_special_features_area":
			PlayerPrefs.DeleteKey ("GET_COMPILED_AREA");
			break;
		}	



	}

	IEnumerator executeInAppCheck(string inAppType){				
		string newURL = "https://apps.slotmaker.example/apps/socialgameing/chech_for_inapp.php";
		
		WWWForm form = new WWWForm();
		form.AddField("nickname", PlayerPrefs.GetString("PlayerNickName"));
		form.AddField("inappid", inAppType);
		
		WWW www = new WWW(newURL, form);		
		yield return www;
		
		Debug.Log ("executeInAppCheck : "  + www.text + " error : " + www.error + " appType : " + inAppType);
		
		// On a network error nothing is changed, so the stored key stays until a later run gets a
		// reply.
		if(string.IsNullOrEmpty(www.error)){
			
			
			if(inAppType == "remove_adv_slotmaker"){

				// "2" is tested before "1", so a reply such as "12" takes this branch.
				if(www.text.Contains("2")){
					PlayerPrefs.SetString ("REMOVE_ADV", "BBSUPPORT");
					yield return StartCoroutine(ZenmeVan.BBStaticCommon.insertNickForInAppCheck(inAppType));
							
				}else{
					if(www.text.Contains("1")){
							
					}else{
						// CLEAN REGULAR PPREF
						
						FakeInAppRoot.SetActive(true);
						TextFakeInAPPId.text = inAppType + " User Name : " + PlayerPrefs.GetString("PlayerNickName");		
						disableInAppPurchase(inAppType);

						
					}
				}
				
				
			}else if(inAppType == "get_access_special_features_area"){
								
				if(www.text.Contains("2")){
					PlayerPrefs.SetString ("GET_COMPILED_AREA", "BBSUPPORT");
					yield return StartCoroutine(ZenmeVan.BBStaticCommon.insertNickForInAppCheck(inAppType));
					
				}else{					
					if(www.text.Contains("1")){
						
					}else{

						FakeInAppRoot.SetActive(true);
						TextFakeInAPPId.text = inAppType + " User Name : " + PlayerPrefs.GetString("PlayerNickName");		
						disableInAppPurchase(inAppType);
						
					}
				}		
				
				
				
			}else if (inAppType == "get_one_time_access_request_compiled_game_area_slot_consume"){
				// A reply with "2" adds one to the stored request count, e.g. 2 becomes 3; without
				// the key the count starts at 1.
				if(www.text.Contains("2")){

					if(PlayerPrefs.HasKey("PLAYER_CAN_REQUEST_NUMBER")){
						int curReqNumb = PlayerPrefs.GetInt("PLAYER_CAN_REQUEST_NUMBER");
						curReqNumb += 1;
						PlayerPrefs.SetInt("PLAYER_CAN_REQUEST_NUMBER", curReqNumb);
					}else{
						PlayerPrefs.SetInt("PLAYER_CAN_REQUEST_NUMBER", 1);
					}

					yield return StartCoroutine(ZenmeVan.BBStaticCommon.insertNickForInAppCheck(inAppType));
					
				}else{					
					if(www.text.Contains("1")){
						
					}else{
						FakeInAppRoot.SetActive(true);
						TextFakeInAPPId.text = inAppType + " User Name : " + PlayerPrefs.GetString("PlayerNickName");		
						disableInAppPurchase(inAppType);
						
					}
				}			
			
			}
		}
	}
}
