using UnityEngine;
using UnityEngine.EventSystems;

namespace Melnolix
{
    /// <summary>
    /// Calls onClick with its own object when the object is clicked.
    /// </summary>
    public class UUIEventListener : MonoBehaviour, IPointerClickHandler
    {
        public delegate void VoidDelegate(GameObject go);
        public VoidDelegate onClick;

        /// <summary>
        /// Finds the listener on go, or adds one.
        /// </summary>
        public static UUIEventListener Get(GameObject go)
        {
            UUIEventListener listener = go.GetComponent<UUIEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<UUIEventListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null) onClick(gameObject);
        }
    }
}
