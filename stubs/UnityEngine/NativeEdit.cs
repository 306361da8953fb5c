// Stand-in for NativeEditBox, a third-party Unity plug-in (not available here) that lays the phone's own
// text box over a uGUI InputField. It keeps the text shown in the native box and which box has the
// keyboard focus; only one box holds the focus at a time.
using UnityEngine;

namespace NativeEdit
{
    public class NativeEditBox : MonoBehaviour
    {
        public string nativeText = "";
        public bool focused;

        /// <summary>Shows the text in the native box without raising the field's change event.</summary>
        public void SetTextNative(string text)
        {
            nativeText = text ?? "";
        }

        public void SetFocus(bool focus)
        {
            if (focus)
                foreach (NativeEditBox other in FindObjectsOfType<NativeEditBox>())
                    if (other != this) other.focused = false;
            focused = focus;
        }
    }
}
