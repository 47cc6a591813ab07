using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ZenmeVan
{
    /// <summary>
    /// Sits on a button. A click sends functionName to the target with the button's GameObject,
    /// unless this component is disabled or the button is not interactable.
    /// </summary>
    public class BBUIButtonMessageForUUI : MonoBehaviour, IPointerClickHandler
    {
        public GameObject target;
        public string functionName = "gotButtonClick";

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled || !GetComponent<Button>().interactable)
            {
                return;
            }
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
