// Stand-in for UnityEngine.UI (Button, Image) and UnityEngine.EventSystems (EventSystem, and the
// Select entry of an EventTrigger): Enter/Space clicks the selected Button, arrows and W/A/S/D move
// the selection to the nearest active Button that way, as Unity's automatic navigation does.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Button has only onClick, with no interactable flag. It is clicked only by Enter or Space
    /// from EventSystem.Update rather than through an input module or pointer. Image carries
    /// nothing but a material.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Material material = new Material();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject;

        void OnEnable() => current = this;
        void Start() { if (firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject); }
        void OnDisable() { if (current == this) current = null; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            currentSelectedGameObject = selected;
            if (selected != null) selected.GetComponent<EventTrigger>()?.onSelect.Invoke();
        }

        void Update()
        {
            var selected = currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy) return;
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
                selected.GetComponent<UI.Button>()?.onClick.Invoke();
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) Navigate(Vector3.up);
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) Navigate(Vector3.down);
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) Navigate(Vector3.left);
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) Navigate(Vector3.right);
        }

        void Navigate(Vector3 direction)
        {
            var from = currentSelectedGameObject.transform.position;
            var next = Engine.Live().Select(g => g.GetComponent<UI.Button>()).Where(b => b != null && b.isActiveAndEnabled)
                .Select(b => b.gameObject).Where(g => Vector3.Dot(g.transform.position - from, direction) > 0.01f)
                .OrderBy(g => Vector3.Distance(g.transform.position, from)).FirstOrDefault();
            if (next != null) SetSelectedGameObject(next);
        }
    }

    /// <summary>Only the Select entry: onSelect runs when the EventSystem selects this object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent onSelect = new UnityEvent();
    }
}
