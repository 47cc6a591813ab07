using UnityEngine;

namespace GallaDexUtility
{
    /// <summary>
    /// Slides the panel it sits on out of view by hideOffset; the next call brings it back.
    /// </summary>
    public class BBUIDragAndHide : MonoBehaviour
    {
        public Vector3 hideOffset = new Vector3(-1000f, 0f, 0f);
        bool hidden;

        public void gotButtonController()
        {
            RectTransform rt = GetComponent<RectTransform>();
            rt.localPosition = hidden ? rt.localPosition - hideOffset : rt.localPosition + hideOffset;
            hidden = !hidden;
        }
    }
}
