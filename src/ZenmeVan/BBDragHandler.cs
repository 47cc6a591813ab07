/*
 * Lets a symbol image be dragged from a palette onto named slot cells of a rotor editor.
 * OnBeginDrag leaves a fresh copy in the palette when needed, lifts the symbol to the root and
 * stops it catching raycasts, and OnDrag keeps it under the mouse. OnEndDrag then uses the object
 * under the pointer to decide whether to delete the symbol, open the pay settings panel or attach
 * the symbol to a slot. Slot cells are recognised by a '(' in their name, and their bracketed text
 * holds two numbers split by '_'.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ZenmeVan
{
    public class BBDragHandler : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Shared by every instance, so only one drag is tracked at a time; it is null outside a
        /// drag.
        /// </summary>
        public static GameObject itemBeingDragged;
        /// <summary>
        /// Captured in Start, before any drag reparents the object; palette copies are placed back
        /// under this parent.
        /// </summary>
        Transform originalParent;

        BBCreateRotorsController createRotorsController;
        public bool renewImage = true;
        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            // Needs an active object tagged GameController that carries BBCreateRotorsController,
            // or GetComponent is called on null and Start throws.
            createRotorsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<BBCreateRotorsController>();
            originalParent = transform.parent;
        }

        #region IEndDragHandler implementation

        public void OnEndDrag(PointerEventData eventData)
        {
            itemBeingDragged = null;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            // Released where no UI element is under the pointer, the symbol is removed as on trash.
            if (eventData.pointerEnter == null)
            {
                Destroy(gameObject);
                return;
            }
            Debug.Log("OnEndDrag--------eventData.pointerEnter.name------>>> : " + eventData.pointerEnter.name + " gameObjectName : " + gameObject.name);
            if (eventData.pointerEnter.name.Contains("trash") || eventData.pointerEnter.name.Contains("Text"))
            {
                Destroy(gameObject);
                return;
            }
            // The pay settings panel opens only for non-poker slots, only while pay table
            // editing is enabled, and only over a slot.
            if (!GameObject.Find("ToggleIsSlotPokerGame").GetComponent<Toggle>().isOn && !createRotorsController.ToggleDisableSetPayTableValue.isOn && eventData.pointerEnter.name.IndexOf('(') != -1)
            {
                // A target named "Slot(0_3)" yields "0_3" and the vector (0, 3); its y value, 3
                // here, then indexes PanelSettSingleSlotPositions to choose the panel's x
                // position.
                string tmpString = BBStaticCommon.getValueBetweenChar('(', ')', eventData.pointerEnter.name);
                string[] splitted = tmpString.Split('_');
                createRotorsController.paySlotIdentifier = new Vector2(float.Parse(splitted[0]), float.Parse(splitted[1]));

                Image paySlotImg = gameObject.GetComponent<Image>();

                createRotorsController.paySlotSpriteIdentifier = paySlotImg.sprite;
                createRotorsController.paySlotImgIdentifier = paySlotImg.sprite.texture;

                createRotorsController.CurrentImageSelectedOnSetMultiplier.sprite = paySlotImg.sprite;
                createRotorsController.PanelSettSingleSlot.SetActive(true);
                // Only the panel's local x changes; its y and z are kept.
                createRotorsController.PanelSettSingleSlot.GetComponent<RectTransform>().localPosition = new Vector3(createRotorsController.PanelSettSingleSlotPositions[(int)createRotorsController.paySlotIdentifier.y], createRotorsController.PanelSettSingleSlot.GetComponent<RectTransform>().localPosition.y, createRotorsController.PanelSettSingleSlot.GetComponent<RectTransform>().localPosition.z);
            }
            // Only targets with '(' in their name are slots. The symbol is reparented under the
            // slot and gets the slot's bracket text in place of any earlier one, e.g. "Cherry" or
            // "Cherry(1_3)" on "Slot(0_3)" becomes "Cherry(0_3)".
            if (eventData.pointerEnter.name.IndexOf('(') != -1)
            {
                
                transform.SetParent(eventData.pointerEnter.transform);

                transform.gameObject.name = transform.gameObject.name.Split('(')[0] + "(" + BBStaticCommon.getValueBetweenChar('(', ')', eventData.pointerEnter.name) + ")";                
            }
        }
        #endregion

        #region IDragHandler implementation

        public void OnDrag(PointerEventData eventData)
        {
            // Uses Input.mousePosition in screen pixels rather than the event data, so the symbol
            // follows the mouse directly.
            transform.position = Input.mousePosition;
        }
        #endregion

        #region IBeginDragHandler implementation

        public void OnBeginDrag(PointerEventData eventData)
        {
            Debug.Log("........ OnBeginDrag......eventData.pointerDrag........ : " + eventData.pointerDrag.name);
            Debug.Log("........ OnBeginDrag......eventData.pointerEnter........ : " + eventData.pointerEnter.name);
            Debug.Log("........ OnBeginDrag......Parent ........ : " + transform.parent.name);

            // A parent name containing "SlotRotor" means the symbol already sits on a rotor, so it
            // moves without leaving a copy; when it is taken from the palette, a copy replaces it
            // if renewImage is true.
            if (!transform.parent.name.Contains("SlotRotor") && renewImage)
            {
                // The clone also carries this component with the same renewImage value, and it is
                // renamed "propImage", rescaled to 1 and made raycastable so it can be dragged
                // next.
                GameObject copyObj = Instantiate(transform.gameObject, transform.position, transform.rotation);

                copyObj.transform.SetParent(originalParent);
                copyObj.name = "propImage";
                copyObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                copyObj.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }


            itemBeingDragged = gameObject;
            itemBeingDragged.transform.SetParent(transform.root);
            // With raycasts off, the pointer sees through the dragged symbol, so at OnEndDrag
            // pointerEnter is the object beneath the symbol rather than the symbol itself.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        #endregion
    }
}//end namespace
