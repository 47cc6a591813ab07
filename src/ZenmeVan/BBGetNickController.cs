using UnityEngine;
using UnityEngine.UI;

namespace ZenmeVan
{
    /// <summary>
    /// The nickname prompt of the main menu. Confirm stores the typed name as PlayerNickName,
    /// shows it and closes the prompt; an empty name is not stored.
    /// </summary>
    public class BBGetNickController : MonoBehaviour
    {
        public InputField InputFieldNickName;
        public Text TextPlayerNickName;

        void gotButtonClick(GameObject _go)
        {
            switch (_go.name)
            {
                case "ButtonConfirmNickName":
                    if (InputFieldNickName.text.Length == 0)
                    {
                        return;
                    }
                    PlayerPrefs.SetString("PlayerNickName", InputFieldNickName.text);
                    TextPlayerNickName.text = InputFieldNickName.text;
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}
