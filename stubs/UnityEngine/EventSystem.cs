// Stand-in for the Unity engine (no renderer): UIBehaviour and EventSystem (selection, UI raycasts, and the input module's clicks, Vertical_UI navigation, Horizontal_UI slider moves and Submit).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Base of the UI components; its messages are overridable, as Unity has them.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        // Screen pixels.
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        [NonSerialized] GameObject selected;
        [NonSerialized] Selectable pressed;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        protected override void OnEnable() => current = this;

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        // The active Graphics with raycastTarget whose rect (centred on the world position,
        // sizeDelta big) holds the point, top-most (latest in hierarchy order) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 p = eventData.position;
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray())
            {
                foreach (GameObject g in root.Tree(true))
                {
                    // Unity tests each graphic against its RectTransform's real rect, with pivot,
                    // anchors and scale, through the canvas's GraphicRaycaster. This stub uses
                    // only the world position and sizeDelta, as if the pivot sat in the centre.
                    if (g.GetComponent<Graphic>() is Graphic gr && gr.isActiveAndEnabled && gr.raycastTarget && g.transform is RectTransform r
                        && Mathf.Abs(p.x - r.position.x) <= r.sizeDelta.x / 2 && Mathf.Abs(p.y - r.position.y) <= r.sizeDelta.y / 2)
                    {
                        raycastResults.Insert(0, new RaycastResult { gameObject = g });
                    }
                }
            }
        }

        // The Selectable on the top-most element under the point, or on its nearest parent.
        Selectable SelectableAt(Vector3 position)
        {
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, hits);
            for (Transform t = hits.Count > 0 ? hits[0].gameObject.transform : null; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent<Selectable>() is Selectable s)
                {
                    return s;
                }
            }
            return null;
        }

        static void Press(Selectable s)
        {
            try
            {
                // Only Button and Toggle react to a press here, so a Slider under the pointer
                // takes no click or drag, though Unity moves it to the pointer.
                if (s is Button b)
                {
                    b.onClick.Invoke();
                }
                else if (s is Toggle t)
                {
                    t.isOn = !t.isOn;
                }
            }
            catch (Exception e)
            {
                Engine.Log(e);
            }
        }

        // The input module's part of the frame.
        internal void Process()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = SelectableAt(Input.mousePosition);
                if (pressed == null || pressed.gameObject != selected)
                {
                    selected = null;
                }
                if (pressed != null && pressed.IsInteractable() && pressed.navigation.mode != Navigation.Mode.None)
                {
                    selected = pressed.gameObject;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                Selectable s = pressed;
                pressed = null;
                if (s != null && s == SelectableAt(Input.mousePosition) && s.IsInteractable())
                {
                    Press(s);
                }
            }
            Selectable current = selected != null ? selected.GetComponent<Selectable>() : null;
            // Only Explicit navigation moves the selection, and only on a fresh press; Unity also
            // navigates the Automatic and directional modes by position and repeats a held axis
            // after a delay.
            if (Input.axisNames.Contains("Vertical_UI") && current != null && current.navigation.mode == Navigation.Mode.Explicit)
            {
                float v = Input.GetAxisRaw("Vertical_UI");
                Selectable target = v > 0 ? current.navigation.selectOnUp : current.navigation.selectOnDown;
                if (Input.LastAxis("Vertical_UI") == 0 && v != 0 && target != null && target.gameObject.activeInHierarchy && target.IsInteractable())
                {
                    selected = target.gameObject;
                }
            }
            current = selected != null ? selected.GetComponent<Selectable>() : null;
            // A selected slider moves a tenth of its range a press.
            if (Input.axisNames.Contains("Horizontal_UI") && current is Slider slider && slider.IsInteractable())
            {
                float h = Input.GetAxisRaw("Horizontal_UI");
                if (Input.LastAxis("Horizontal_UI") == 0 && h != 0)
                {
                    slider.value += Mathf.Sign(h) * (slider.maxValue - slider.minValue) / 10;
                }
            }
            if (Input.buttonNames.Contains("Submit") && Input.GetButtonDown("Submit") && current != null && current.IsInteractable())
            {
                Press(current);
            }
        }
    }
}
