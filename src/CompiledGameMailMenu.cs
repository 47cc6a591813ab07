/*
 * Fills the menu's title, developer, icon, version and country image from a
 * CompleteSlotMachineData asset and marks the session as a compiled game through a static flag.
 * When no slot data files exist yet, it writes each bundled data list to its own file. The play
 * button then loads the slot choice scene.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeVan;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using System.IO;


public class CompiledGameMailMenu : MonoBehaviour 
{
	public static bool isCompiledGame = false;	
	public CompleteSlotMachineData _completeSlotMachineData;
	
	public CompiledSlotScriptableData compiledSlotScriptableData;
	void Awake() 
	{
	
	}

	void Start()
    	{
		isCompiledGame = true;

		GameObject.Find ("TextGameTitle").GetComponent<Text> ().text = _completeSlotMachineData.gameName;
		GameObject.Find ("TextGameDeveloper").GetComponent<Text> ().text = "Developer : "  + _completeSlotMachineData.nickName;
		GameObject.Find ("RawImageGameIcon").GetComponent<RawImage> ().texture = _completeSlotMachineData.gameicon;
		GameObject.Find ("TextGameVersion").GetComponent<Text> ().text = "Game Version : " + _completeSlotMachineData.gameVersion;
		// The country string is used as a Resources path, so a texture of that name must be under
		// a Resources folder; otherwise the cast yields null and no flag is shown.
		GameObject.Find ("RawImageDeveloperCountry").GetComponent<RawImage> ().texture = Resources.Load(_completeSlotMachineData.developerCountry) as Texture2D;
		
		// OPTIMIZATION ...
		// SEE ALL FILEs In The Directory If There Are Just return;
		
		string[] allFiles = BBStaticCommon.getAllFileInGameDir("SlotData*");
		// Any existing file matching SlotData* is taken to mean the data was already written, so
		// nothing is rewritten over it.
		if(allFiles.Length > 0){
			return;
		}
		
		for(int i = 0; i < compiledSlotScriptableData.dataListContainer.Count; i++){
			List<string> workList = compiledSlotScriptableData.dataListContainer[i].slotsDataList;
			BBStaticCommon.saveStringList (workList, compiledSlotScriptableData.dataListContainer [i].filename);
		}
    
    	}
	void gotButtonClick(GameObject _go)
	{
		switch (_go.name) 
		{
			case "ButtonPlayGame":
				SceneManager.LoadSceneAsync ("BaseSceneChooseSlot");
				break;
		}	
	}
	
}
