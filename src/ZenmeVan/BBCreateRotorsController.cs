/*
 * Runs a scene for building slot machines whose rotors each hold twenty image positions, saving
 * each build as a new text file of "#KEY=value#" lines and loading saved builds back for editing.
 * Button handlers dispatch on the pressed object's name. Create activates the chosen rotors. Load
 * parses files into currentCompleteSlotMachineData and the per-rotor entries of
 * currentGameDataScriptableList and redraws from them. Save reads rotors, sliders and toggles back
 * into those objects before writing. Rotor positions, placed images and pay table cells are found
 * by names that embed indices, such as "propImage(3_1)". Save and delete both end by reloading the
 * scene, so Start rebuilds the saved-file list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace ZenmeVan
{
    /// <summary>
    /// Holds the editing state of one scene session. The create and load paths each activate rotors
    /// once, so each disables the buttons that would start a second one, and a scene reload is the
    /// way back to a fresh state.
    /// </summary>
    public class BBCreateRotorsController : MonoBehaviour
    {
        /// <summary>
        /// createdRotorNames holds the bare file names of saved slots. Start rebuilds it from the
        /// "SlotData*" files, and the list view, the name check and the loader all read it.
        /// </summary>
        public GeneralSettingsData generalSettingsData;
        /// <summary>
        /// Shared working copy of the slot being edited. Create, load and save all write it, and
        /// exportDataToFile serialises it apart from the rotor colour.
        /// </summary>
        public CompleteSlotMachineData currentCompleteSlotMachineData;
        /// <summary>
        /// One entry per rotor index, each with 20 sprites, 20 image sizes and optional above and
        /// below personal images. cleanCurrentGameDataScriptableList touches entries 0 to 4, so the
        /// list needs at least five.
        /// </summary>
        public List<GameDataScriptable> currentGameDataScriptableList;
        /// <summary>
        /// Entry i is the root of rotor i. activateRotor and checkCanSave reach its slot positions
        /// under Viewport/Content/PaneltableGameContainerSlot_i.
        /// </summary>
        public GameObject[] rotorsRootList;
        /// <summary>
        /// Hidden when a poker slot is loaded. disableOnpayTableGeneric is the set hidden for any
        /// other loaded slot.
        /// </summary>
        public GameObject[] disableOnpayTablePoker;
        public GameObject[] disableOnpayTableGeneric;

        /// <summary>
        /// Opened by ButtonChangeRotorColor and closed again by gotSlotColorChoice after a colour
        /// is picked.
        /// </summary>
        public GameObject PanelColorChoice;

        [HideInInspector]
        public int currentNumberOfRotors;

        /// <summary>
        /// Its Dropdown value picks the palette container for addRandomImagesOnSlot.
        /// gotOnChangeToggleAddRandomImages shows or hides it.
        /// </summary>
        public GameObject DropdownAddRandomImages;
        /// <summary>
        /// Bare file name chosen by a Delete_ button. The confirm button deletes that name under
        /// persistentDataPath and then reloads the scene.
        /// </summary>
        string currentFileToDelete = string.Empty;

        public Toggle ToggleDisableSetPayTableValue;

        /// <summary>
        /// Status line written by most handlers. Start looks it up by name, so it is null until
        /// Start has run.
        /// </summary>
        private Text TextMessageOnGameSettings;
        public GameObject PanelSettSingleSlot;
        /// <summary>
        /// Horizontal local positions indexed by rotor number. gotButtonOnSlotContainer moves the
        /// personal-image panel to the entry for the pressed rotor.
        /// </summary>
        public float[] PanelSettSingleSlotPositions;

        public GameObject PanelSetPersonalImage;
        /// <summary>
        /// Entries 0 to 7 back the eight personal image buttons. The loader maps a saved name
        /// "personalImage_N" to entry N-1, so the textures must carry those names in this order.
        /// </summary>
        public Texture2D[] personalImagesList;
        /// <summary>
        /// Five inputs for the got_1 to got_5 values of one pay table row.
        /// ButtonSavePanelSettSingleSlot reads them in this order.
        /// </summary>
        public InputField[] setMultiplierVavuleOnSingleSlot;
        public Image CurrentImageSelectedOnSetMultiplier;

        /// <summary>
        /// Confirm panel for deleting a saved slot. A Delete_ button opens it, and
        /// ButtonClosePanelOnInfo closes it without deleting.
        /// </summary>
        public GameObject paneleInfoMessage;

        public GameObject panelUserGuide;

        [HideInInspector]
        public string currentPersonalImageToSetName;
        [HideInInspector]
        public string currentPersonalImageToSetSlotIDX;
        string currentPersonalImageToSetButtonGameObjectName;

        /// <summary>
        /// Load buttons of the saved-slot list. The Load handler disables each one, so only one
        /// slot is loaded per scene session.
        /// </summary>
        List<GameObject> dynamicButtonsList = new List<GameObject>();

        [HideInInspector]
        public Texture2D paySlotImgIdentifier;
        [HideInInspector]
        public Sprite paySlotSpriteIdentifier;
        [HideInInspector]
        public Vector2 paySlotIdentifier = Vector2.zero;

        /// <summary>
        /// Dispatches on the pressed object's name. A name with no matching case does nothing.
        /// </summary>
        void gotButtonClick(GameObject _go)
        {
            switch (_go.name)
            {
                case "ButtonResetPayTable":
                    resetPayTable();
                    break;
                case "ButtonChangeRotorColor":
                    PanelColorChoice.SetActive(true);
                    break;
                case "ButtonExit":
                    {
                        // Leaves for the scene at build index 0 without saving, so unsaved edits
                        // are lost.
                        BBStaticCommon.ShowAdPlacement("rewardedVideo");

                        SceneManager.LoadSceneAsync(0);
                    }
                    break;
                case "ButtonReload":
                    {
                        // Reloading discards unsaved edits, because Start then rebuilds everything
                        // from the saved files.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    break;
                case "ButtonSaveRotor":
                    executeSaveSlot();
                    break;
                case "ButtonCreateRotor":
                    {
                        InputField _inputFieldName = GameObject.Find("InputFieldGameName").GetComponent<InputField>();
                        // A name needs at least two characters: "A" is rejected and "Ab" passes.
                        if (_inputFieldName.text.Length < 2)
                        {
                            TextMessageOnGameSettings.text = "Please insert Rotor name...";
                            return;
                        }
                        else
                        {
                            // On a duplicate name, compared as the file name holds it, the method
                            // returns here, so the rotors, pay table and random fill below never run.
                            if (canUseThisName(_inputFieldName.text.Replace('_', '-')) == false)
                            {
                                TextMessageOnGameSettings.text = "Slot Name Already Exsists...";
                                return;
                            }

                            // Disabling create blocks a second create in this session.
                            // activateRotor relies on that because it renames each slot position
                            // once.
                            BBStaticCommon.setButton(_go, false);
                            TextMessageOnGameSettings.text = string.Empty;

                            int dropDwnVal = GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().value;
                            // The dropdown value is zero-based, so value 2 means three rotors.
                            currentNumberOfRotors = dropDwnVal + 1;

                            bool isExecute = false;

                            // Activates rotors 0 to dropDwnVal. Each call renames that rotor's
                            // twenty slot positions, so the "(pos_rotor)" names used later
                            // resolve.
                            for (int i = 0; i < dropDwnVal + 1; i++)
                            {
                                activateRotor(i);

                                isExecute = true;
                            }

                            if (isExecute)
                            {
                                BBStaticCommon.setButton(GameObject.Find("ButtonSaveRotor"), true);
                                // Toggles the hide and show panel. The Load path makes the same
                                // call.
                                GameObject.Find("PanelHideShowmenuOnGameContainer").GetComponent<GallaDexUtility.BBUIDragAndHide>().gotButtonController();
                            }
                        }

                        // Stores the entered text and the rotor count.
                        currentCompleteSlotMachineData.numberOfSlots = currentNumberOfRotors;
                        currentCompleteSlotMachineData.completeSlotName = _inputFieldName.text;
                    }
                    // Rebuilds the saved-slot list and then locks pay table columns beyond the new
                    // rotor count. The random fill needs the slot positions renamed by
                    // activateRotor above.
                    populateCreatedAssets();
                    setPayTableSliders();

                    if (GameObject.Find("ToggleAddRandomImagesOnCreate").GetComponent<Toggle>().isOn)
                    {
                        addRandomImagesOnSlot();
                    }
                    break;
                case "ButtonSavePanelSettSingleSlot":
                    {
                        int[] retData = new int[5];
                        // int.Parse uses the current culture and throws on empty or non-integer
                        // text. In that case the panel stays open and the fields keep their text.
                        retData[0] = int.Parse(setMultiplierVavuleOnSingleSlot[0].text);
                        retData[1] = int.Parse(setMultiplierVavuleOnSingleSlot[1].text);
                        retData[2] = int.Parse(setMultiplierVavuleOnSingleSlot[2].text);
                        retData[3] = int.Parse(setMultiplierVavuleOnSingleSlot[3].text);
                        retData[4] = int.Parse(setMultiplierVavuleOnSingleSlot[4].text);


                        // Writes the row chosen by paySlotIdentifier unless the selected texture
                        // already has a row. Either way the panel then closes and the fields reset
                        // to "0".
                        setPayTableValues(retData);


                        PanelSettSingleSlot.SetActive(false);
                        setMultiplierVavuleOnSingleSlot[0].text = "0";
                        setMultiplierVavuleOnSingleSlot[1].text = "0";
                        setMultiplierVavuleOnSingleSlot[2].text = "0";
                        setMultiplierVavuleOnSingleSlot[3].text = "0";
                        setMultiplierVavuleOnSingleSlot[4].text = "0";
                    }
                    break;
                case "ButtonClosePanelOnInfo":
                    {
                        paneleInfoMessage.SetActive(false);
                    }
                    break;
                case "ButtonConfirmPanelOnInfo":
                    {
                        // Deletes only when the file exists. Otherwise the confirm panel stays
                        // open and nothing reloads.
                        if (File.Exists(Application.persistentDataPath + "/" + currentFileToDelete))
                        {
                            File.Delete(Application.persistentDataPath + "/" + currentFileToDelete);
                            // The reload makes Start list the remaining files, which drops the
                            // deleted entry from the view.
                            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                        }
                    }
                    break;

                case "ButtonUserGuide":
                    panelUserGuide.SetActive(true);
                    break;
                case "ButtonCloseHelpPanel":
                    panelUserGuide.SetActive(false);
                    break;

            }
        }

        /// <summary>
        /// Shows rotor idx, labels it and completes the names of its 20 slot positions. After the
        /// rename the partial name no longer matches, so a second call for the same rotor in one
        /// scene load gets null from Find and throws on .gameObject.
        /// </summary>
        private void activateRotor(int idx)
        {
            rotorsRootList[idx].SetActive(true);


            rotorsRootList[idx].transform.Find("TextRotorIDX").GetComponent<Text>().text = "Rotor ID : " + idx.ToString();

            for (int i = 0; i < 20; i++)
            {
                GameObject currGO = rotorsRootList[idx].transform.Find("Viewport/Content/PaneltableGameContainerSlot_" + idx.ToString() + "/SlotRotorPos (" + i.ToString() + "_").gameObject;

                // A child found as "SlotRotorPos (7_" under rotor 2 becomes "SlotRotorPos (7_2)",
                // the form the rest of the class searches for.
                currGO.name = currGO.name + idx.ToString() + ")";
            }
        }

        /// <summary>
        /// Gives the first five rotor entries fresh 20-slot sprite and size arrays and leaves
        /// personal images as they are. Start calls it so loads begin empty. Save calls it so that
        /// only images now on the rotors get written.
        /// </summary>
        void cleanCurrentGameDataScriptableList()
        {
            currentGameDataScriptableList[0].spritesList = new Sprite[20];
            currentGameDataScriptableList[1].spritesList = new Sprite[20];
            currentGameDataScriptableList[2].spritesList = new Sprite[20];
            currentGameDataScriptableList[3].spritesList = new Sprite[20];
            currentGameDataScriptableList[4].spritesList = new Sprite[20];

            currentGameDataScriptableList[0].imagesSize = new Vector2[20];
            currentGameDataScriptableList[1].imagesSize = new Vector2[20];
            currentGameDataScriptableList[2].imagesSize = new Vector2[20];
            currentGameDataScriptableList[3].imagesSize = new Vector2[20];
            currentGameDataScriptableList[4].imagesSize = new Vector2[20];
        }

        /// <summary>
        /// Rebuilds the saved-slot name list from files matching "SlotData*", empties the rotor
        /// data and caches the status text that later handlers use. Save, colour and reset stay
        /// disabled until a create or load. The list view is built only when at least one file
        /// exists.
        /// </summary>
        private void Start()
        {
            Debug.Log("Starting----->> 1");

            string[] allFiles = BBStaticCommon.getAllFileInGameDir("SlotData*");

            generalSettingsData.createdRotorNames.Clear();

            Debug.Log("Starting----->> 2");
            foreach (string s in allFiles)
            {
                Debug.Log("files : " + s);

                // Path.GetFileName drops the directory, so entries are bare names such as
                // "SlotData_p_id_Lucky_3", the form the list and the Load and Delete buttons work
                // with.
                generalSettingsData.createdRotorNames.Add(Path.GetFileName(s));
            }


            cleanCurrentGameDataScriptableList();
            Debug.Log("Starting----->> 3 allFiles : " + allFiles.Length);

            TextMessageOnGameSettings = GameObject.Find("TextMessageOnGameSettings").GetComponent<Text>();
            BBStaticCommon.setButton(GameObject.Find("ButtonSaveRotor"), false);
            BBStaticCommon.setButton(GameObject.Find("ButtonChangeRotorColor"), false);

            BBStaticCommon.setButton(GameObject.Find("ButtonResetPayTable"), false);

            if (allFiles.Length > 0)
            {
                populateCreatedAssets();
            }

            Debug.Log("Starting----->> 4");
        }

        /// <summary>
        /// Column k (1 to 5) of each of the 20 pay table rows is locked when k exceeds the rotor
        /// count. With 3 rotors, columns 4 and 5 become non-interactable. It only turns sliders
        /// off, and a scene reload brings them back.
        /// </summary>
        void setPayTableSliders()
        {
            GameObject paytableRoot = GameObject.Find("ContentPayTableDataRoot");
            for (int i = 0; i < 20; i++)
            {
                Transform trPaytable = paytableRoot.transform.Find("CreatePayTableDataItem (" + i.ToString() + ")");
                for (int k = 1; k < 6; k++)
                {
                    Slider s = trPaytable.Find("SliderPayValueGot (" + k.ToString() + ")").
                        GetComponent<Slider>();

                    if (k > currentNumberOfRotors)
                    {
                        s.interactable = false;
                    }
                }
            }
        }


        void populateCreatedAssets()
        {
            GameObject prefabItem = Resources.Load("CreatedAssetDataItem") as GameObject;
            GameObject contentItem = GameObject.Find("ContentCreatedassetDataRoot");
            LayoutElement[] le = contentItem.GetComponentsInChildren<LayoutElement>();
            foreach (LayoutElement l in le)
            {
                // Destroy takes effect at the end of the frame, so the old items still exist while
                // the new ones are added.
                Destroy(l.gameObject);
            }

            List<string> checkDuplicate = new List<string>();
            foreach (string s in generalSettingsData.createdRotorNames)
            {
                Debug.Log ("populateCreatedAssets -> generalSettingsData.createdRotorNames : " + s);

                // The file name is "SlotData_<owner>_<id>_<name>_<rotors>", so the split gives
                // [1]=owner, [3]=name and [4]=rotor count. The owner and name are saved without
                // underscores, so these indices hold.
                string[] splitted = s.Split('_');

                GameObject g = Instantiate(prefabItem);

                g.transform.SetParent(contentItem.transform, false);

                g.transform.Find("TextAssetName").GetComponent<Text>().text = "Owner : " + splitted[1];
                g.transform.Find("TextRotorName").GetComponent<Text>().text = "Name : " + splitted[3];
                g.transform.Find("TextRotorIdx").GetComponent<Text>().text = "n.a";
                g.transform.Find("TextNumberOfRotors").GetComponent<Text>().text = splitted[4];

                // The button name carries the whole file name: for "SlotData_p_id_Lucky_3" the
                // load button becomes "Load_SlotData_p_id_Lucky_3".
                g.transform.Find("ButtonLoadAsset").GetComponent<Button>().gameObject.name = "Load_" + s;
                g.transform.Find("ButtonDeleteAsset").GetComponent<Button>().gameObject.name = "Delete_" + s;

                // Found again by its new name, which works only because the rename just above runs
                // first.
                dynamicButtonsList.Add(g.transform.Find("Load_" + s).GetComponent<Button>().gameObject);
            }

        }

        /// <summary>
        /// Handles list buttons by the text before the first '_'. "Load" reads every file saved
        /// under the chosen name into the shared data, redraws the rotors and pay table, locks the
        /// name and rotor count, and enables save. "Delete" only records the file and opens the
        /// confirm panel.
        /// </summary>
        void gotDynamicButtonClick(GameObject _go)
        {
            Debug.Log("-------------------gotDynamicButtonClick--------------->> : " + _go.name);

            string[] nameParts = _go.name.Split('_');
            switch (nameParts[0])
            {
                case "Load":
                    {
                        // Create and all load buttons are disabled, so one session edits one slot
                        // and activateRotor runs only once per rotor.
                        BBStaticCommon.setButton(GameObject.Find("ButtonCreateRotor"), false);
                        foreach (GameObject go in dynamicButtonsList)
                        {
                            BBStaticCommon.setButton(go, false);
                        }

                        // For "Load_SlotData_p_id_Lucky_3" the split gives [0]=Load, [1]=SlotData,
                        // [2]=p, [3]=id, [4]=Lucky and [5]=3, so index 4 is the slot name.
                        string nameToLoad = nameParts[4];

                        // Saving never overwrites, so re-saving a loaded slot leaves several files
                        // with the same name segment. All of them are read in createdRotorNames
                        // order, and fields that a later file assigns replace the values from
                        // earlier files.
                        List<string> tmpAllFiles = new List<string>();
                        foreach (string s in generalSettingsData.createdRotorNames)
                        {
                            Debug.Log("---------------------------------->> tmpToLoad s : " + s + " nameToLoad : " + nameToLoad);

                            string[] fileNameParts = s.Split('_');

                            if (fileNameParts[3].Equals(nameToLoad))
                            {
                                tmpAllFiles.Add(s);
                            }
                        }

                        foreach (string s in tmpAllFiles)
                        {
                            Debug.Log("gotDynamicButtonClick : " + _go.name + " tmpToLoad : " + s);

                            populateScriptableAssets(s);
                        }
                        // The rotor count comes from the last file read, taken from its name's
                        // final segment.
                        currentNumberOfRotors = currentCompleteSlotMachineData.numberOfSlots;

                        GameObject.Find("InputFieldGameName").GetComponent<InputField>().text = nameToLoad;
                        // Name and rotor count are locked because a save writes a new file under
                        // these values.
                        GameObject.Find("InputFieldGameName").GetComponent<InputField>().readOnly = true;
                        GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().value = currentNumberOfRotors - 1;
                        GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().interactable = false;
                        GameObject.Find("ToggleIsSlotPokerGame").GetComponent<Toggle>().isOn = currentCompleteSlotMachineData.isPokerSlotGame;
                        GameObject.Find("ToggleSetMobileMode").GetComponent<Toggle>().isOn = currentCompleteSlotMachineData.isMobileMode;


                        GameObject imageRotorColor = GameObject.Find("ImageRotorColor");
                        // exportDataToFile saves this swatch colour, so it must be set from the
                        // file here for the colour to survive a re-save.
                        imageRotorColor.GetComponent<Image>().color = currentCompleteSlotMachineData.rotorColor;

                        Debug.Log("ImageRotorColor : " + currentCompleteSlotMachineData.rotorColor);

                        BBStaticCommon.setButton(GameObject.Find("ButtonChangeRotorColor"), true);

                        // populateLoadedSlots needs the rotor count set above and the sprites
                        // already read. It also activates the rotors, which is why create was
                        // disabled first.
                        populateLoadedSlots();
                        loadPayTable();

                        BBStaticCommon.setButton(GameObject.Find("ButtonSaveRotor"), true);

                        BBStaticCommon.setButton(GameObject.Find("ButtonResetPayTable"), true);

                        GameObject.Find("PanelHideShowmenuOnGameContainer").GetComponent<GallaDexUtility.BBUIDragAndHide>().gotButtonController();

                        GameObject.Find("ToggleAddRandomImagesOnCreate").GetComponent<Toggle>().interactable = false;

                        //pay table poker
                        if (currentCompleteSlotMachineData.isPokerSlotGame)
                        {
                            // For poker, reset is switched off again and the saved-row count that
                            // loadPayTable wrote is replaced with "n.a.". These lines must stay
                            // after loadPayTable.
                            BBStaticCommon.setButton(GameObject.Find("ButtonResetPayTable"), false);

                            GameObject.Find("TextPayTableSavedNumber").GetComponent<Text>().text = "n.a.";

                            foreach (GameObject go in disableOnpayTablePoker)
                            {
                                go.SetActive(false);
                            }
                        }
                        else
                        {
                            foreach (GameObject go in disableOnpayTableGeneric)
                            {
                                go.SetActive(false);
                            }
                        }

                        GameObject.Find("ToggleWantPayTableAboveSlot").GetComponent<Toggle>().isOn = currentCompleteSlotMachineData.wantPayTableAboveSlots;
                    }
                    break;
                case "Delete":
                    {
                        // Stripping the prefix leaves the bare file name that the confirm button
                        // deletes.
                        currentFileToDelete = _go.name.Replace("Delete_", string.Empty);
                        paneleInfoMessage.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads one saved file into the shared data and the rotor entries. Each value comes from
        /// the first line containing its key, with every '#' removed and the text after '=' taken.
        /// "#POK_FLUSH=12#" becomes "POK_FLUSH=12" and yields "12". The name and rotor count come
        /// from the file name, not from its lines.
        /// </summary>
        void populateScriptableAssets(string fileName)
        {
			List<string> retVal = BBStaticCommon.getStringList(fileName);

            string[] fn = fileName.Split('_');

            // For "SlotData_p_id_Lucky_3", fn[3] is "Lucky" and fn[4] is 3, which bounds the rotor
            // loop below.
            int tmpRotSlotNum = int.Parse(fn[4]);

            // A missing ISPOKER line leaves false, and the same goes for the next two flags. A
            // value other than True or False makes bool.Parse throw.
            bool tmpIsPoker = false;
            foreach (string s in retVal)
            {
                if (s.Contains("ISPOKER"))
                {

                    string tmpRetS = s.Replace("#", string.Empty);
                    string[] tmpRetV = tmpRetS.Split('=');
                    tmpIsPoker = bool.Parse(tmpRetV[1]);
                    break;
                }
            }

            bool wantPayTableAboveSlots = false;
            foreach (string s in retVal)
            {
                if (s.Contains("WANT_PAYTABLE_ABOVE"))
                {

                    string tmpRetS = s.Replace("#", string.Empty);
                    string[] tmpRetV = tmpRetS.Split('=');
                    wantPayTableAboveSlots = bool.Parse(tmpRetV[1]);
                    break;
                }
            }

            bool isMobileMode = false;
            foreach (string s in retVal)
            {
                if (s.Contains("ISMOBILEMODE"))
                {

                    string tmpRetS = s.Replace("#", string.Empty);
                    string[] tmpRetV = tmpRetS.Split('=');
                    isMobileMode = bool.Parse(tmpRetV[1]);
                    break;
                }
            }

            // exportDataToFile stores the colour as hex text, which HexToColor turns back into a
            // Color here.
            string sRetCol = string.Empty;
            foreach (string s in retVal)
            {
                if (s.Contains("ROTOR_COLOR"))
                {

                    string tmpRetS = s.Replace("#", string.Empty);
                    string[] tmpRetV = tmpRetS.Split('=');
                    sRetCol = tmpRetV[1];
                    break;
                }
            }

            Color col = BBStaticCommon.HexToColor(sRetCol);

            Debug.Log("isPoker : " + tmpIsPoker);

            Debug.Log("WANT_PAYTABLE_ABOVE : " + wantPayTableAboveSlots);

            Debug.Log("rotCol : " + col.ToString());

            currentCompleteSlotMachineData.isPokerSlotGame = tmpIsPoker;
            currentCompleteSlotMachineData.completeSlotName = fn[3];
            currentCompleteSlotMachineData.numberOfSlots = int.Parse(fn[4]);
            currentCompleteSlotMachineData.wantPayTableAboveSlots = wantPayTableAboveSlots;
            currentCompleteSlotMachineData.rotorColor = col;
            currentCompleteSlotMachineData.isMobileMode = isMobileMode;

            // Keys must match exportDataToFile: POK_STRAIGHTSIMPLE fills Straight and POK_TRIS
            // fills ThreeOfAKind. s_retVal is not cleared between keys, so a missing key reuses
            // the value of the key before it. If POK_FLUSH is missing, int.Parse of the empty
            // string throws a FormatException.
            if (tmpIsPoker)
            {
                string s_retVal = string.Empty;

                foreach (string s in retVal)
                {
                    if (s.Contains("POK_FLUSH"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.Flush = int.Parse(s_retVal);

                foreach (string s in retVal)
                {
                    if (s.Contains("POK_FULLHOUSE"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.FullHouse = int.Parse(s_retVal);

                foreach (string s in retVal)
                {
                    if (s.Contains("POK_ONEPAIR"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.OnePair = int.Parse(s_retVal);

                foreach (string s in retVal)
                {
                    if (s.Contains("POK_POKER"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.Poker = int.Parse(s_retVal);


                foreach (string s in retVal)
                {
                    if (s.Contains("POK_STRAIGHTSIMPLE"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.Straight = int.Parse(s_retVal);


                foreach (string s in retVal)
                {
                    if (s.Contains("POK_STRAIGHTFLUSH"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.StraightFlush = int.Parse(s_retVal);


                foreach (string s in retVal)
                {
                    if (s.Contains("POK_TRIS"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.ThreeOfAKind = int.Parse(s_retVal);


                foreach (string s in retVal)
                {
                    if (s.Contains("POK_TWOPAIR"))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        s_retVal = tmpRetV[1];
                        break;
                    }
                }
                currentCompleteSlotMachineData.payTablePokerData.TwoPair = int.Parse(s_retVal);
            }
            else
            {
                string s_retVal = string.Empty;

                // Reads rows 0 to 19, each with five counts and a sprite name.
                // "PAYTABLE_VAL_1_Got1" does not match row 11's line, because the '_' must follow
                // the index directly. As in the poker branch, a missing key reuses the previous
                // value.
                for (int i = 0; i < 20; i++)
                {
                    foreach (string s in retVal)
                    {
                        if (s.Contains("PAYTABLE_VAL_" + i.ToString() + "_Got1"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            s_retVal = tmpRetV[1];
                            break;
                        }
                    }
                    currentCompleteSlotMachineData.payTableData[i].got_1 = int.Parse(s_retVal);

                    foreach (string s in retVal)
                    {
                        if (s.Contains("PAYTABLE_VAL_" + i.ToString() + "_Got2"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            s_retVal = tmpRetV[1];
                            break;
                        }
                    }
                    currentCompleteSlotMachineData.payTableData[i].got_2 = int.Parse(s_retVal);


                    foreach (string s in retVal)
                    {
                        if (s.Contains("PAYTABLE_VAL_" + i.ToString() + "_Got3"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            s_retVal = tmpRetV[1];
                            break;
                        }
                    }
                    currentCompleteSlotMachineData.payTableData[i].got_3 = int.Parse(s_retVal);


                    foreach (string s in retVal)
                    {
                        if (s.Contains("PAYTABLE_VAL_" + i.ToString() + "_Got4"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            s_retVal = tmpRetV[1];
                            break;
                        }
                    }
                    currentCompleteSlotMachineData.payTableData[i].got_4 = int.Parse(s_retVal);


                    foreach (string s in retVal)
                    {
                        if (s.Contains("PAYTABLE_VAL_" + i.ToString() + "_Got5"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            s_retVal = tmpRetV[1];
                            break;
                        }
                    }
                    currentCompleteSlotMachineData.payTableData[i].got_5 = int.Parse(s_retVal);

                    foreach (string s in retVal)
                    {
                        if (s.Contains("PAYTABLE_VAL_" + i.ToString() + "_SpriteName"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            s_retVal = tmpRetV[1];
                            break;
                        }
                    }

                    currentCompleteSlotMachineData.payTableData[i].spriteName = s_retVal;

                    Debug.Log("************************* s_retVal : " + s_retVal);

                    // Loaded from Resources by the saved texture name. A name with no Sprite at
                    // that path gives null, and loadPayTable then leaves that row's image as it
                    // was.
                    currentCompleteSlotMachineData.payTableData[i]._sprite = Resources.Load<Sprite>(s_retVal);
                }
            }

            // Covers the rotors named by the file, each with as many positions as its sprite array
            // holds, which is 20 after cleanCurrentGameDataScriptableList.
            for (int i = 0; i < tmpRotSlotNum; i++)
            {
                for (int k = 0; k < currentGameDataScriptableList[i].spritesList.Length; k++)
                {


                    foreach (string s in retVal)
                    {
                        // The trailing '_' keeps position 1 from matching positions 10 to 19:
                        // "ROTOR_DATA_0_1_" is not contained in "ROTOR_DATA_0_10_".
                        if (s.Contains("ROTOR_DATA_" + i.ToString() + "_" + k.ToString() + "_"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');
                            // A "NULL" value leaves the position as it was. When several files
                            // share a name, an earlier file's sprite survives there.
                            if (tmpRetV[1] != "NULL")
                            {
                                currentGameDataScriptableList[i].spritesList[k] = (Sprite)Resources.Load(tmpRetV[1], typeof(Sprite));
                            }

                            break;
                        }
                    }
                }


                for (int k = 0; k < currentGameDataScriptableList[i].spritesList.Length; k++)
                {

                    foreach (string s in retVal)
                    {
						// The same trailing '_' rule applies as for sprite keys. The text after
						// '=' is what Vector2.ToString wrote at save time.
						if (s.Contains("IMG_SIZE_" + i + "_" + k + "_"))
                        {

                            string tmpRetS = s.Replace("#", string.Empty);
                            string[] tmpRetV = tmpRetS.Split('=');

							 
                            currentGameDataScriptableList[i].imagesSize[k] = BBStaticCommon.Vector2FromString(tmpRetV[1]);
                            break;
                        }
                    }
                }


                foreach (string s in retVal)
                {
                    if (s.Contains("PERSONAL_IMG_BELOW_" + i.ToString()))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        // This check skips only the "NULL" line. A name other than personalImage_1
                        // to _8 matches no case and leaves the field unchanged.
                        if (tmpRetV[1] == "NULL") continue;

                        switch (tmpRetV[1])
                        {
                            case "personalImage_1":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[0];
                                break;
                            case "personalImage_2":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[1];
                                break;
                            case "personalImage_3":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[2];
                                break;
                            case "personalImage_4":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[3];
                                break;
                            case "personalImage_5":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[4];
                                break;
                            case "personalImage_6":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[5];
                                break;
                            case "personalImage_7":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[6];
                                break;
                            case "personalImage_8":
                                currentGameDataScriptableList[i].personalImageBelow = personalImagesList[7];
                                break;
                        }
                    }
                }
                foreach (string s in retVal)
                {
                    if (s.Contains("PERSONAL_IMG_ABOVE_" + i.ToString()))
                    {

                        string tmpRetS = s.Replace("#", string.Empty);
                        string[] tmpRetV = tmpRetS.Split('=');
                        if (tmpRetV[1] == "NULL") continue;

                        switch (tmpRetV[1])
                        {
                            case "personalImage_1":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[0];
                                break;
                            case "personalImage_2":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[1];
                                break;
                            case "personalImage_3":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[2];
                                break;
                            case "personalImage_4":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[3];
                                break;
                            case "personalImage_5":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[4];
                                break;
                            case "personalImage_6":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[5];
                                break;
                            case "personalImage_7":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[6];
                                break;
                            case "personalImage_8":
                                currentGameDataScriptableList[i].personalImageAbove = personalImagesList[7];
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the shared data into the pay table UI, locks surplus columns and shows how many
        /// slider values are non-zero. For poker only the eight poker sliders are set and the count
        /// stays 0. The label then turns red with the warning until the caller overwrites it.
        /// </summary>
        void loadPayTable()
        {
            GameObject paytableRoot = GameObject.Find("ContentPayTableDataRoot");

            int usedPayTableCounter = 0;

            if (currentCompleteSlotMachineData.isPokerSlotGame)
            {
                Slider s_Pok_Flush = GameObject.Find("SliderPayPokerFlush").GetComponent<Slider>();
                s_Pok_Flush.value = currentCompleteSlotMachineData.payTablePokerData.Flush;

                Slider s_Pok_FullHouse = GameObject.Find("SliderPayPokerFullHouse").GetComponent<Slider>();
                s_Pok_FullHouse.value = currentCompleteSlotMachineData.payTablePokerData.FullHouse;

                Slider s_Pok_OnePair = GameObject.Find("SliderPayPokerOnePair").GetComponent<Slider>();
                s_Pok_OnePair.value = currentCompleteSlotMachineData.payTablePokerData.OnePair;

                Slider s_Pok_Poker = GameObject.Find("SliderPayPokerPoker").GetComponent<Slider>();
                s_Pok_Poker.value = currentCompleteSlotMachineData.payTablePokerData.Poker;

                Slider s_Pok_Straight = GameObject.Find("SliderPayPokerStraight").GetComponent<Slider>();
                s_Pok_Straight.value = currentCompleteSlotMachineData.payTablePokerData.Straight;

                Slider s_Pok_StraightFlush = GameObject.Find("SliderPayPokerStraightFlush").GetComponent<Slider>();
                s_Pok_StraightFlush.value = currentCompleteSlotMachineData.payTablePokerData.StraightFlush;

                Slider s_Pok_ThreeOfAKind = GameObject.Find("SliderPayPokerThreeOfAKind").GetComponent<Slider>();
                s_Pok_ThreeOfAKind.value = currentCompleteSlotMachineData.payTablePokerData.ThreeOfAKind;

                Slider s_Pok_TwoPair = GameObject.Find("SliderPayPokerTwoPair").GetComponent<Slider>();
                s_Pok_TwoPair.value = currentCompleteSlotMachineData.payTablePokerData.TwoPair;
            }
            else
            {
                // Counts each non-zero cell after Slider.value clamps it to the slider's range.
                // Three rows with got_3, got_4 and got_5 set give 9.
                for (int i = 0; i < 20; i++)
                {
                    Transform trPaytable = paytableRoot.transform.Find("CreatePayTableDataItem (" + i.ToString() + ")");
                    for (int k = 1; k < 6; k++)
                    {
                        Slider s = trPaytable.Find("SliderPayValueGot (" + k.ToString() + ")").
                            GetComponent<Slider>();

                        switch (k)
                        {
                            case 1:
                                s.value = currentCompleteSlotMachineData.payTableData[i].got_1;
                                if (s.value > 0)
                                    usedPayTableCounter++;
                                break;
                            case 2:
                                s.value = currentCompleteSlotMachineData.payTableData[i].got_2;
                                if (s.value > 0)
                                    usedPayTableCounter++;
                                break;
                            case 3:
                                s.value = currentCompleteSlotMachineData.payTableData[i].got_3;
                                if (s.value > 0)
                                    usedPayTableCounter++;
                                break;
                            case 4:
                                s.value = currentCompleteSlotMachineData.payTableData[i].got_4;
                                if (s.value > 0)
                                    usedPayTableCounter++;
                                break;
                            case 5:
                                s.value = currentCompleteSlotMachineData.payTableData[i].got_5;
                                if (s.value > 0)
                                    usedPayTableCounter++;
                                break;
                        }
                    }

                    // A row without a sprite keeps whatever image and name it already showed.
                    if (currentCompleteSlotMachineData.payTableData[i]._sprite != null)
                    {
                        trPaytable.Find("ImagePayRelated").GetComponent<Image>().sprite = currentCompleteSlotMachineData.payTableData[i]._sprite;
                        trPaytable.Find("TextSpriteName").GetComponent<Text>().text = currentCompleteSlotMachineData.payTableData[i].spriteName;
                    }


                    trPaytable.Find("TextSlotIndex").GetComponent<Text>().text = i.ToString();
                }
            }

            // Columns are locked after their values are set, so loaded values in surplus columns
            // stay visible but cannot be changed.
            setPayTableSliders();

            Text msg = GameObject.Find("TextPayTableSavedNumber").GetComponent<Text>();
            msg.text = usedPayTableCounter.ToString();

            if (usedPayTableCounter > 0)
            {
                GameObject.Find("TextPayTableSavedNumber").GetComponent<Text>().color = Color.green;
                TextMessageOnGameSettings.text = string.Empty;
            }
            else
            {
                GameObject.Find("TextPayTableSavedNumber").GetComponent<Text>().color = Color.red;
                TextMessageOnGameSettings.text = "Warning, No Pay Data Found...";
            }
        }

        /// <summary>
        /// Saves only when every active rotor position holds a placed image. It rebuilds the rotor
        /// data and pay table from the scene's images, sliders and toggles, writes a new file and
        /// reloads the scene so the list shows that file.
        /// </summary>
        private void executeSaveSlot()
        {
            //          check is all images are assigned
            bool canSave = checkCanSave();
            if (canSave)
            {

            }
            else
            {
                TextMessageOnGameSettings.text = "ERROR : Some Rotors Image Result Empty...";
                return;
            }

            // Clearing first means only images now on the rotors reach the file. Personal images
            // are kept.
            cleanCurrentGameDataScriptableList();

            // Generic rows are zeroed here and refilled from the sliders below. Values set through
            // setPayTableValues therefore reach the file only through the sliders that
            // loadPayTable updated.
            if (currentCompleteSlotMachineData.isPokerSlotGame == false)
            {
                for (int i = 0; i < 20; i++)
                {
                    currentCompleteSlotMachineData.payTableData[i].got_1 = 0;
                    currentCompleteSlotMachineData.payTableData[i].got_2 = 0;
                    currentCompleteSlotMachineData.payTableData[i].got_3 = 0;
                    currentCompleteSlotMachineData.payTableData[i].got_4 = 0;
                    currentCompleteSlotMachineData.payTableData[i].got_5 = 0;
                    currentCompleteSlotMachineData.payTableData[i].spriteName = string.Empty;
                    currentCompleteSlotMachineData.payTableData[i]._sprite = null;
                }
            }
			// Keeps each sprite once, in order of first appearance, scanning from rotor 0 upward
			// and through each rotor's images in hierarchy order.
			List<Sprite> distinctSprites = new List<Sprite> ();

			for (int k = 0; k < currentNumberOfRotors; k++) {
				Transform rotorTrans = GameObject.Find ("PaneltableGameContainerSlot_" + k.ToString()).transform;
				BBDragHandler[] currImages = rotorTrans.GetComponentsInChildren<BBDragHandler>();

				foreach (BBDragHandler im in currImages) {
					// Expects the name "propImage(pos_rotor)" given at placement, so
					// "propImage(7_2)" means position 7 of rotor 2. The rotor index comes from the
					// name, not from k.
					string[] splittedString = BBStaticCommon.getValueBetweenChar ('(', ')', im.gameObject.name).Split('_');

					int s_idx = int.Parse (splittedString [1]);

					int s_pos = int.Parse (splittedString [0]);

					Sprite currSprite = im.gameObject.GetComponent<Image> ().sprite;

					currentGameDataScriptableList [s_idx].spritesList [s_pos] =  im.gameObject.GetComponent<Image> ().sprite;

					if (distinctSprites.Contains (currSprite) == false) {
						distinctSprites.Add (currSprite);
					}
				}
				// One size applies to every position of every rotor. The fields hold dot-decimal
				// text whatever the device's culture.
				float last_X = float.Parse (GameObject.Find ("InputFieldImageSize_X").GetComponent<InputField> ().text, CultureInfo.InvariantCulture);
				float last_Y = float.Parse (GameObject.Find ("InputFieldImageSize_Y").GetComponent<InputField> ().text, CultureInfo.InvariantCulture);


				// Sizes below 0.5 fall back to 1.5, so an input of 0.2 saves as 1.5. Non-numeric
				// input makes float.Parse throw before anything is written.
				if (last_X < 0.5f)
					last_X = 1.5f;

				if (last_Y < 0.5f)
					last_Y = 1.5f;
				
				// Every position of rotor k gets the same size.
				for (int y = 0; y < 20; y++) {
					currentGameDataScriptableList [k].imagesSize [y] = 
						new Vector2 (last_X, 
							last_Y);
				}
			}

						// Row k takes its counts from its five sliders and its sprite from the
						// k-th distinct sprite. If sprites A, B and C were found in that order,
						// rows 0 to 2 get A, B and C and rows 3 to 19 stay without a sprite. A
						// 21st or later distinct sprite gets no row.
						if (currentCompleteSlotMachineData.isPokerSlotGame == false) {
							//torno al paytable
							GameObject paytableRoot = GameObject.Find ("ContentPayTableDataRoot");
				
							for (int k = 0; k < 20; k++) {
								Transform trPaytable = paytableRoot.transform.Find ("CreatePayTableDataItem (" + k.ToString () + ")");
								for (int i = 1; i < 6; i++) {
									Slider s = trPaytable.Find ("SliderPayValueGot (" + i.ToString () + ")").
				                            GetComponent<Slider> ();
				
									switch (i) {
									case 1:
										// The (int) cast truncates toward zero, so a slider at 2.7
										// stores 2. The poker values below are cast the same way.
										currentCompleteSlotMachineData.payTableData [k].got_1 = (int)s.value;
										break;
									case 2:
										currentCompleteSlotMachineData.payTableData [k].got_2 = (int)s.value;
										break;
									case 3:
										currentCompleteSlotMachineData.payTableData [k].got_3 = (int)s.value;
										break;
									case 4:
										currentCompleteSlotMachineData.payTableData [k].got_4 = (int)s.value;
										break;
									case 5:
										currentCompleteSlotMachineData.payTableData [k].got_5 = (int)s.value;
										break;
									}
								}
				
								if (k < distinctSprites.Count) {
					currentCompleteSlotMachineData.payTableData [k]._sprite = distinctSprites [k];
					// The texture name is what the loader later passes to Resources.Load.
					currentCompleteSlotMachineData.payTableData [k].spriteName = distinctSprites [k].texture.name;
					}
							}
						}
						//pay table poker
						if (currentCompleteSlotMachineData.isPokerSlotGame) {
							// Only a flag that is already true is re-read from the toggle, so the
							// flag can turn false here but not true. The poker sliders are then
							// read only if it is still true.
							currentCompleteSlotMachineData.isPokerSlotGame = GameObject.Find ("ToggleIsSlotPokerGame").GetComponent<Toggle> ().isOn;
						}
						if (currentCompleteSlotMachineData.isPokerSlotGame) {
							GameObject pokTablRoot = GameObject.Find ("CreatePayTablePoker");

							currentCompleteSlotMachineData.payTablePokerData.OnePair = (int)pokTablRoot.transform.Find ("SliderPayPokerOnePair").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.TwoPair = (int)pokTablRoot.transform.Find ("SliderPayPokerTwoPair").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.ThreeOfAKind = (int)pokTablRoot.transform.Find ("SliderPayPokerThreeOfAKind").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.Straight = (int)pokTablRoot.transform.Find ("SliderPayPokerStraight").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.Flush = (int)pokTablRoot.transform.Find ("SliderPayPokerFlush").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.FullHouse = (int)pokTablRoot.transform.Find ("SliderPayPokerFullHouse").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.Poker = (int)pokTablRoot.transform.Find ("SliderPayPokerPoker").GetComponent<Slider> ().value;
							currentCompleteSlotMachineData.payTablePokerData.StraightFlush = (int)pokTablRoot.transform.Find ("SliderPayPokerStraightFlush").GetComponent<Slider> ().value;
						}

            // Both toggles are read at save time, so the file records their state as shown on
            // screen.
            currentCompleteSlotMachineData.wantPayTableAboveSlots = 
                GameObject.Find("ToggleWantPayTableAboveSlot").GetComponent<Toggle>().isOn;

            currentCompleteSlotMachineData.isMobileMode =
                GameObject.Find("ToggleSetMobileMode").GetComponent<Toggle>().isOn;

			// The reload makes Start list the new file and clears this session's edits, which the
			// file now holds.
			exportDataToFile ();

			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// Writes one "#KEY=value#" line per setting, in the format populateScriptableAssets reads
		/// back.
		/// </summary>
		void exportDataToFile()
		{
			// Lines go in this order: flags and rotor count, then either eight poker values or six
			// lines per pay table row, then the pay-table-above flag and rotor colour, then for
			// each rotor 20 sprite and size pairs plus its above and below images. A three-rotor
			// generic slot with 20 rows gives 3 + 120 + 2 + 3 × 42 = 251 lines.
			List<string> allStaticData = new List<string> ();

            string tmpStatic_ = string.Empty;

            // bool.ToString writes "True" or "False", and bool.Parse in the loader accepts both.
            tmpStatic_ = "#ISPOKER=" + currentCompleteSlotMachineData.isPokerSlotGame.ToString() + "#";
            allStaticData.Add(tmpStatic_);

			tmpStatic_ = "#ROTORSNUMB=" + currentCompleteSlotMachineData.numberOfSlots.ToString () + "#";
			allStaticData.Add (tmpStatic_);

            tmpStatic_ = "#ISMOBILEMODE=" + currentCompleteSlotMachineData.isMobileMode.ToString() + "#";
            allStaticData.Add(tmpStatic_);


            if (currentCompleteSlotMachineData.isPokerSlotGame)
            {
                tmpStatic_ = "#POK_FLUSH=" + currentCompleteSlotMachineData.payTablePokerData.Flush.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_FULLHOUSE=" + currentCompleteSlotMachineData.payTablePokerData.FullHouse.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_ONEPAIR=" + currentCompleteSlotMachineData.payTablePokerData.OnePair.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_POKER=" + currentCompleteSlotMachineData.payTablePokerData.Poker.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_STRAIGHTSIMPLE=" + currentCompleteSlotMachineData.payTablePokerData.Straight.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_STRAIGHTFLUSH=" + currentCompleteSlotMachineData.payTablePokerData.StraightFlush.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_TRIS=" + currentCompleteSlotMachineData.payTablePokerData.ThreeOfAKind.ToString() + "#";
                allStaticData.Add(tmpStatic_);

                tmpStatic_ = "#POK_TWOPAIR=" + currentCompleteSlotMachineData.payTablePokerData.TwoPair.ToString() + "#";
                allStaticData.Add(tmpStatic_);


            }
            else
            {
                for (int i = 0; i < currentCompleteSlotMachineData.payTableData.Length; i++)
                {
                    tmpStatic_ = "#PAYTABLE_VAL_" + i + "_Got1=" + currentCompleteSlotMachineData.payTableData[i].got_1.ToString() + "#";
                    allStaticData.Add(tmpStatic_);

                    tmpStatic_ = "#PAYTABLE_VAL_" + i + "_Got2=" + currentCompleteSlotMachineData.payTableData[i].got_2.ToString() + "#";
                    allStaticData.Add(tmpStatic_);


                    tmpStatic_ = "#PAYTABLE_VAL_" + i + "_Got3=" + currentCompleteSlotMachineData.payTableData[i].got_3.ToString() + "#";
                    allStaticData.Add(tmpStatic_);


                    tmpStatic_ = "#PAYTABLE_VAL_" + i + "_Got4=" + currentCompleteSlotMachineData.payTableData[i].got_4.ToString() + "#";
                    allStaticData.Add(tmpStatic_);


                    tmpStatic_ = "#PAYTABLE_VAL_" + i + "_Got5=" + currentCompleteSlotMachineData.payTableData[i].got_5.ToString() + "#";
                    allStaticData.Add(tmpStatic_);

                    tmpStatic_ = "#PAYTABLE_VAL_" + i + "_SpriteName=" + currentCompleteSlotMachineData.payTableData[i].spriteName + "#";
                    allStaticData.Add(tmpStatic_);
                }
            }

            tmpStatic_ = "#WANT_PAYTABLE_ABOVE=" + currentCompleteSlotMachineData.wantPayTableAboveSlots.ToString() + "#";
            allStaticData.Add(tmpStatic_);


            // The colour comes from the swatch image, not from
            // currentCompleteSlotMachineData.rotorColor, so setRotorColor alone does not change
            // what is saved.
            string sCol = BBStaticCommon.ColorToHex(GameObject.Find("ImageRotorColor").GetComponent<Image>().color);
            tmpStatic_ = "#ROTOR_COLOR=" + sCol + "#";
            allStaticData.Add(tmpStatic_);

            // numberOfSlots bounds this loop. Positions of rotors beyond it are not written and
            // load as empty.
            for (int i = 0; i < currentCompleteSlotMachineData.numberOfSlots; i++)
            {
                for (int k = 0; k < currentGameDataScriptableList[i].spritesList.Length; k++)
                {
                    if (currentGameDataScriptableList[i].spritesList[k] != null)
                    {
                        // Only the texture name is stored. The loader resolves it with
                        // Resources.Load, and populateLoadedSlots matches it against palette
                        // textures.
                        tmpStatic_ = "#ROTOR_DATA_" + i.ToString() + "_" + k.ToString() + "_=" + currentGameDataScriptableList[i].spritesList[k].texture.name + "#";
                        allStaticData.Add(tmpStatic_);
                    }
                    else
                    {
                        // An empty position is written as NULL, which the loader skips.
                        tmpStatic_ = "#ROTOR_DATA_" + i.ToString() + "_" + k.ToString() + "_=NULL#";
                        allStaticData.Add(tmpStatic_);
                    }

					tmpStatic_ = "#IMG_SIZE_" + i.ToString() + "_" + k.ToString() + "_=" + currentGameDataScriptableList[i].imagesSize[k].ToString () + "#";
					allStaticData.Add(tmpStatic_);
                }

                if (currentGameDataScriptableList[i].personalImageAbove != null)
                {
                    // Only the texture name is stored. The loader maps personalImage_1 to _8 back
                    // to personalImagesList entries.
                    tmpStatic_ = "#PERSONAL_IMG_ABOVE_" + i.ToString() + "_=" + currentGameDataScriptableList[i].personalImageAbove.name + "#";
                }
                else
                {
                    tmpStatic_ = "#PERSONAL_IMG_ABOVE_" + i.ToString() + "_=NULL#";
                }
                allStaticData.Add(tmpStatic_);

                if (currentGameDataScriptableList[i].personalImageBelow != null)
                {
                    tmpStatic_ = "#PERSONAL_IMG_BELOW_" + i.ToString() + "_=" + currentGameDataScriptableList[i].personalImageBelow.name + "#";
                }
                else
                {
                    tmpStatic_ = "#PERSONAL_IMG_BELOW_" + i.ToString() + "_=NULL#";
                }
                allStaticData.Add(tmpStatic_);
            }

            // Each save creates a new file with a fresh identifier and never overwrites an older
            // one. The name and rotor segments are what the list and loader split on '_', so an
            // underscore in the owner or name is written as '-'.
            string fileToUse = "SlotData_"
                + PlayerPrefs.GetString("PlayerNickName").Replace('_', '-') + "_"
                + BBStaticCommon.getRandUniqueIdentifier() + "_"
                + currentCompleteSlotMachineData.completeSlotName.Replace('_', '-') + "_"
                    + currentCompleteSlotMachineData.numberOfSlots.ToString();

            // For example, nickname "a_b", name "Lucky_7" and 3 rotors give
            // "SlotData_a-b_<id>_Lucky-7_3".
            BBStaticCommon.saveStringList(allStaticData,
                fileToUse);
        }

        /// <summary>
        /// Activates each loaded rotor. For every position with a sprite, it clones the image with
        /// the same texture name from palette containers 1, 2 and 3 into that position, named
        /// "propImage(pos_rotor)" so checkCanSave and executeSaveSlot find it. It then applies
        /// personal images and copies the image size into the size fields.
        /// </summary>
        void populateLoadedSlots()
        {
            BBDragHandler[] images01 = GameObject.Find("PanelToDragSpritesContainer_1").GetComponentsInChildren<BBDragHandler>();
            BBDragHandler[] images02 = GameObject.Find("PanelToDragSpritesContainer_2").GetComponentsInChildren<BBDragHandler>();
            BBDragHandler[] images03 = GameObject.Find("PanelToDragSpritesContainer_3").GetComponentsInChildren<BBDragHandler>();
			Vector2 v2Size = Vector2.zero;

			for (int k = 0; k < currentNumberOfRotors; k++)
			{
				activateRotor (k);
				Transform trRotor = GameObject.Find("PaneltableGameContainerSlot_" + k.ToString()).transform;
				for (int i = 0; i < 20; i++)
				{
					if (currentGameDataScriptableList[k].spritesList [i] != null) {
                    // The name "SlotRotorPos (pos_rotor)" exists only after activateRotor above
                    // has renamed the position.
                    Transform slotpos = trRotor.Find("SlotRotorPos (" + i.ToString() + "_" + k.ToString() + ")");

                        Sprite s = currentGameDataScriptableList[k].spritesList[i];

                        string getImName = s.texture.name;


                        foreach (BBDragHandler bb in images01)
                        {
                            // Matching uses the texture name, the value the file stores. Because
                            // of the break, each container adds at most its first match.
                            if (bb.gameObject.GetComponent<Image>().sprite.texture.name == getImName)
                            {
                                // The clone starts at the palette image's position and rotation
                                // and is then reparented under the slot position.
                                GameObject go = Instantiate(bb.gameObject, bb.transform.position, bb.transform.rotation);
                                go.transform.SetParent(slotpos);
                                go.name = "propImage(" + i.ToString() + "_" + k.ToString() + ")";
                                break;
                            }
                        }

                        foreach (BBDragHandler bb in images02)
                        {
                            if (bb.gameObject.GetComponent<Image>().sprite.texture.name == getImName)
                            {
                                GameObject go = Instantiate(bb.gameObject, bb.transform.position, bb.transform.rotation);
                                go.transform.SetParent(slotpos);
                                go.name = "propImage(" + i.ToString() + "_" + k.ToString() + ")";
                                break;
                            }
                        }
                        foreach (BBDragHandler bb in images03)
                        {
                            if (bb.gameObject.GetComponent<Image>().sprite.texture.name == getImName)
                            {
                                GameObject go = Instantiate(bb.gameObject, bb.transform.position, bb.transform.rotation);
                                go.transform.SetParent(slotpos);
                                go.name = "propImage(" + i.ToString() + "_" + k.ToString() + ")";
                                break;
                            }
                        }
					}

					// The fields end up showing position 0 of the last rotor looped. Save gives
					// all positions one size, so any rotor shows the same value. With no rotors,
					// the fields show 0.
					v2Size = new Vector2 (currentGameDataScriptableList [k].imagesSize[0].x, currentGameDataScriptableList [k].imagesSize[0].y);
				}

                if (currentGameDataScriptableList[k].personalImageAbove != null)
                {
                    trRotor.Find("SlotRotorPosImageAbove_" + k.ToString()).GetComponent<RawImage>().texture = currentGameDataScriptableList[k].personalImageAbove;
                }
                if (currentGameDataScriptableList[k].personalImageBelow != null)
                {
                    trRotor.Find("SlotRotorPosImageBelow_" + k.ToString()).GetComponent<RawImage>().texture = currentGameDataScriptableList[k].personalImageBelow;
                }
            }

			// Written with the invariant culture to match the invariant parse in executeSaveSlot,
			// so it reads "1.4" on any device.
			GameObject.Find ("InputFieldImageSize_X").GetComponent<InputField> ().text = v2Size.x.ToString (CultureInfo.InvariantCulture);
			GameObject.Find ("InputFieldImageSize_Y").GetComponent<InputField> ().text = v2Size.y.ToString (CultureInfo.InvariantCulture);
        }

        public void onSliderValueChange(Slider slider)
        {
            // Shows the slider value in its TextSliderValue child, formatted with the current
            // culture.
            slider.transform.Find("TextSliderValue").GetComponent<Text>().text = slider.value.ToString();
        }

        /// <summary>
        /// Returns false when any saved file name contains the text anywhere, not only in its name
        /// segment. "Lucky" clashes with "SlotData_p_id_Lucky7_3" as well as with
        /// "SlotData_p_id_Lucky_3".
        /// </summary>
        bool canUseThisName(string _name)
        {
            bool tmpIsUnique = true;
            foreach (string s in generalSettingsData.createdRotorNames)
            {
                if (s.Contains(_name))
                {
                    tmpIsUnique = false;
                    break;
                }
            }

            return tmpIsUnique;
        }

        public void setRotorColor(Color col)
        {
            // Updates only the shared data field and leaves the ImageRotorColor swatch unchanged.
            currentCompleteSlotMachineData.rotorColor = col;
        }

        /// <summary>
        /// Expects names like "ButtonOnSlotContainerImageUp_2": the part before '_' picks above or
        /// below, and the part after is the rotor index. It records the target for
        /// setPersonalImage, opens the panel and moves it to x = PanelSettSingleSlotPositions[2],
        /// keeping the y and z of PanelSettSingleSlot. A name without '_' throws on nameParts[1].
        /// </summary>
        void gotButtonOnSlotContainer(GameObject _go)
        {
            string[] nameParts = _go.name.Split('_');
            string buttonName = nameParts[0];
            string slotIdx = nameParts[1];
            switch (buttonName)
            {
                case "ButtonOnSlotContainerImageUp":
                    {
                        currentPersonalImageToSetName = "Image On Slot Rotor ABOVE";

                        currentPersonalImageToSetSlotIDX = slotIdx;
                        currentPersonalImageToSetButtonGameObjectName = "SlotRotorPosImageAbove_" + slotIdx;
                        
						PanelSetPersonalImage.SetActive(true);

						
                    }
                    break;
                case "ButtonOnSlotContainerImageDown":
                    {
                        currentPersonalImageToSetName = "Image On Slot Rotor BELOW";

                        currentPersonalImageToSetSlotIDX = slotIdx;
                        currentPersonalImageToSetButtonGameObjectName = "SlotRotorPosImageBelow_" + slotIdx;
                        
						PanelSetPersonalImage.SetActive(true);


						
                    }break;
            }

			// Positioning runs for any name, including one that matched no case.
			PanelSetPersonalImage.GetComponent<RectTransform>().localPosition = 
				new Vector3 (PanelSettSingleSlotPositions [int.Parse (slotIdx)],
					PanelSettSingleSlot.GetComponent<RectTransform> ().localPosition.y, 
					PanelSettSingleSlot.GetComponent<RectTransform> ().localPosition.z);
        }

        /// <summary>
        /// Shows tex on the slot image that gotButtonOnSlotContainer recorded and stores it in that
        /// rotor's entry, so gotButtonOnSlotContainer must run first. Any label containing "ABOVE"
        /// sets personalImageAbove, and every other label sets personalImageBelow.
        /// </summary>
        public void setPersonalImage(Texture2D tex)
        {
            GameObject.Find(currentPersonalImageToSetButtonGameObjectName).GetComponent<RawImage>().texture = tex;

            if (currentPersonalImageToSetName.Contains("ABOVE"))
            {
                currentGameDataScriptableList[int.Parse(currentPersonalImageToSetSlotIDX)].personalImageAbove = tex;
            }
            else
            {
                currentGameDataScriptableList[int.Parse(currentPersonalImageToSetSlotIDX)].personalImageBelow = tex;
            }
        }

        /// <summary>
        /// Writes five counts to the row at paySlotIdentifier.x, cast to int (x = 4.0 gives row 4),
        /// with the selected texture's name and sprite, then redraws the pay table. If any of the
        /// 20 rows already holds that texture name, nothing changes, so this never adds a second
        /// row for a texture already listed.
        /// </summary>
        public void setPayTableValues(int[] retData)
        {
			int rowsWithSprite = 0;

			for (int k = 0; k < 20; k++) {
				if (currentCompleteSlotMachineData.payTableData [k].spriteName == paySlotImgIdentifier.name) {
					rowsWithSprite++;
				}
			}

			if (rowsWithSprite > 0)
				return;
			
            // retData[0] to retData[4] map to got_1 to got_5 in order.
            currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x].got_1 = retData [0];
			currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x].got_2 = retData [1];
			currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x].got_3 = retData [2];
			currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x].got_4 = retData [3];
			currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x].got_5 = retData [4];

			currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x].spriteName = 
				paySlotImgIdentifier.name;
			currentCompleteSlotMachineData.payTableData [(int)paySlotIdentifier.x]._sprite = 
				paySlotSpriteIdentifier;

			loadPayTable ();
        }

		/// <summary>
		/// Fills all 20 positions of each active rotor with a random clone from one palette
		/// container. Each clone is named "propImage(pos_rotor)" so that checkCanSave passes and
		/// save reads it.
		/// </summary>
		void addRandomImagesOnSlot()
		{
            Transform trPalette = null;
            // Dropdown value 0 gives container 2, 1 gives 3, 2 gives 1 and 3 gives 4. Any other
            // value leaves trPalette null, and the next line then throws.
            switch (DropdownAddRandomImages.GetComponent<Dropdown>().value)
            {
                case 0:
                    trPalette = GameObject.Find("PanelToDragSpritesContainer_2").transform;
                    break;
                case 1:
                    trPalette = GameObject.Find("PanelToDragSpritesContainer_3").transform;
                    break;
                case 2:
                    trPalette = GameObject.Find("PanelToDragSpritesContainer_1").transform;
                    break;
                case 3:
                    trPalette = GameObject.Find("PanelToDragSpritesContainer_4").transform;
                    break;
            }

            BBDragHandler[] t_baseImages = trPalette.GetComponentsInChildren<BBDragHandler>();
            Debug.Log("addRandomImagesOnSlot");

            for (int i = 0; i < currentNumberOfRotors; i++)
            {
                Transform trRotor = GameObject.Find("PaneltableGameContainerSlot_" + i.ToString ()).transform;
                for (int k = 0; k < 20; k++)
                {
                    Transform slotpos = trRotor.Find("SlotRotorPos (" + k.ToString() + "_" + i.ToString() + ")");

                    // The integer Random.Range excludes its upper bound, so any palette image can
                    // be drawn. An empty palette makes the index access below throw.
                    int rand_img = UnityEngine.Random.Range(0, t_baseImages.Length);

                    GameObject go = Instantiate(t_baseImages[rand_img].gameObject,
                                        t_baseImages[rand_img].transform.position, 
                                        t_baseImages[rand_img].transform.rotation);

                    go.transform.SetParent(slotpos);
                    go.name = "propImage(" + k.ToString() + "_" + i.ToString () + ")";

                }
            }
		}

        /// <summary>
        /// Clears all 20 generic rows in memory and redraws the table. Nothing reaches disk until a
        /// save.
        /// </summary>
        void resetPayTable()
        {
            for (int i = 0; i < 20; i++)
            {
                currentCompleteSlotMachineData.payTableData[i].got_1 = 0;
                currentCompleteSlotMachineData.payTableData[i].got_2 = 0;
                currentCompleteSlotMachineData.payTableData[i].got_3 = 0;
                currentCompleteSlotMachineData.payTableData[i].got_4 = 0;
                currentCompleteSlotMachineData.payTableData[i].got_5 = 0;
                currentCompleteSlotMachineData.payTableData[i].spriteName = string.Empty;
                currentCompleteSlotMachineData.payTableData[i]._sprite = null;
            }
            loadPayTable();
        }

        /// <summary>
        /// When switched on, shows the palette choice. For poker the choice is fixed at value 2,
        /// which addRandomImagesOnSlot maps to container 1.
        /// </summary>
        public void gotOnChangeToggleAddRandomImages(Toggle t)
        {
            if (t.isOn)
            {
                DropdownAddRandomImages.SetActive(true);
                if (GameObject.Find("ToggleIsSlotPokerGame").GetComponent<Toggle>().isOn)
                {
                    DropdownAddRandomImages.GetComponent<Dropdown>().value = 2;
                    DropdownAddRandomImages.GetComponent<Dropdown>().interactable = false;
                }
                else
                {
                    DropdownAddRandomImages.GetComponent<Dropdown>().value = 0;
                    DropdownAddRandomImages.GetComponent<Dropdown>().interactable = true;
                }
            }
            else
            {
                DropdownAddRandomImages.SetActive(false);
            }
        }
        //hover actions
        public void onButtonEnter(GameObject _go)
        {
            // Only the reset button shows hover text. onButtonExit clears the status line for any
            // button, including messages that other handlers set.
            switch (_go.name)
            {
                case "ButtonResetPayTable":
                    TextMessageOnGameSettings.text = "Attention! Will Delete All Pay Table Data";
                    break;
            }
        }

        public void onButtonExit(GameObject _go)
        {
            TextMessageOnGameSettings.text = string.Empty;
        }

        /// <summary>
        /// Poker fixes the rotor dropdown at value 4, meaning five rotors, locks
        /// ToggleDisableSetPayTableValue on and presets a 1.4 by 2.1 image size. Switching off
        /// returns to one rotor, unlocks both and presets 3 by 3. The flag goes straight into the
        /// shared data, and save re-checks it against the toggle.
        /// </summary>
        public void OnToggleIsSlotPokerGameChange(Toggle t)
        {
            if (t.isOn)
            {
                GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().value = 4;
                GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().interactable = false;

                GameObject.Find("ToggleDisableSetPayTableValue").GetComponent<Toggle>().isOn = true;
                GameObject.Find("ToggleDisableSetPayTableValue").GetComponent<Toggle>().interactable = false;
                 
				GameObject.Find("InputFieldImageSize_X").GetComponent<InputField>().text =  "1.4";
				GameObject.Find("InputFieldImageSize_Y").GetComponent<InputField>().text = "2.1";

                currentCompleteSlotMachineData.isPokerSlotGame = true;
            }
            else
            {
                GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().value = 0;
                GameObject.Find("DropdownNumberOfRotors").GetComponent<Dropdown>().interactable = true;

                GameObject.Find("ToggleDisableSetPayTableValue").GetComponent<Toggle>().isOn = false;
                GameObject.Find("ToggleDisableSetPayTableValue").GetComponent<Toggle>().interactable = true;

				GameObject.Find("InputFieldImageSize_X").GetComponent<InputField>().text = "3";
				GameObject.Find("InputFieldImageSize_Y").GetComponent<InputField>().text = "3";


                currentCompleteSlotMachineData.isPokerSlotGame = false;
            }
        }

        /// <summary>
        /// Returns true only when every position 0 to 19 of each active rotor has a child named
        /// "propImage(pos_rotor)". The first gap stops both loops. Positions are reached through
        /// the names activateRotor gives them, so an unactivated rotor makes Find return null and
        /// the .gameObject access throw.
        /// </summary>
        bool checkCanSave()
        {
            bool canSave = true;
            //ciclo di check degli slot container

            for (int k = 0; k < currentNumberOfRotors; k++)
            {
                for (int i = 0; i < 20; i++)
                {
                    GameObject cGO = rotorsRootList[k].transform.Find("Viewport/Content/PaneltableGameContainerSlot_" + k.ToString() + "/SlotRotorPos (" + i.ToString() + "_" + k.ToString() + ")").gameObject;
                    Transform placedImage = cGO.transform.Find("propImage(" + i.ToString() + "_" + k.ToString() + ")");
					if (placedImage != null)
                    {
                        Debug.Log("currGO : " + cGO.name + " TRUE");
                    }
                    else
                    {
                        Debug.Log("currGO : " + cGO.name + " FALSE");
                        canSave = false;
                        break;
                    }

                }

                if (canSave == false)
                    break;
            }

            Debug.Log("--------------------->>>> checkCanSave : " + canSave);

            return canSave;
        }

        /// <summary>
        /// Sets the ImageRotorColor swatch to the hex value for the pressed button; this swatch is
        /// what exportDataToFile saves. The colour panel closes even when the name matches no case.
        /// </summary>
        void gotSlotColorChoice(GameObject _go)
        {
            GameObject goToSet = GameObject.Find("ImageRotorColor");

            switch (_go.name)
            {
                case "ButtonSlotColor_blue":
                    {
                        goToSet.GetComponent<Image>().color = BBStaticCommon.HexToColor("00FFFF");
                    }
                    break;
				case "ButtonSlotColor_green":
					{
						goToSet.GetComponent<Image>().color = BBStaticCommon.HexToColor("32CD32");
					}
					break;
				case "ButtonSlotColor_orange":
					{
						goToSet.GetComponent<Image>().color = BBStaticCommon.HexToColor("FFA500");
					}
					break;
                case "ButtonSlotColor_red":
                    {
                        goToSet.GetComponent<Image>().color = BBStaticCommon.HexToColor("FF0000");
                    }
                    break;
                case "ButtonSlotColor_white":
                    {
                        goToSet.GetComponent<Image>().color = BBStaticCommon.HexToColor("FFFFFF");
                    }
                    break;
                case "ButtonSlotColor_yellow":
                    {
                        goToSet.GetComponent<Image>().color = BBStaticCommon.HexToColor("FFFF00");
                    }
                    break;
            }
            PanelColorChoice.SetActive(false);
        }

        /// <summary>
        /// Button N passes personalImagesList[N-1] to setPersonalImage. The panel closes whether or
        /// not the name matched.
        /// </summary>
        void gotButtonClickOnPersonalImage(GameObject _go)
        {
            switch (_go.name)
            {
                case "ButtonPersonalImage_1":
                    {
                        setPersonalImage(personalImagesList[0]);
                    }
                    break;
                case "ButtonPersonalImage_2":
                    {
                        setPersonalImage(personalImagesList[1]);
                    }
                    break;
                case "ButtonPersonalImage_3":
                    {
                        setPersonalImage(personalImagesList[2]);
                    }
                    break;
                case "ButtonPersonalImage_4":
                    {
                        setPersonalImage(personalImagesList[3]);
                    }
                    break;
                case "ButtonPersonalImage_5":
                    {
                        setPersonalImage(personalImagesList[4]);
                    }
                    break;
                case "ButtonPersonalImage_6":
                    {
                        setPersonalImage(personalImagesList[5]);
                    }
                    break;
                case "ButtonPersonalImage_7":
                    {
                        setPersonalImage(personalImagesList[6]);
                    }
                    break;
                case "ButtonPersonalImage_8":
                    {
                        setPersonalImage(personalImagesList[7]);
                    }
                    break;
            }
            PanelSetPersonalImage.SetActive(false);
        }
    }
}
