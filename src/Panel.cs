/*
 * Base behaviour for UI panels. A Solo panel, on Awake, closes every other open object tagged
 * 'Panel' and remembers them; its Close and OnDestroy reopen that list, and Open closes it again.
 * Remove raises OnRemovedWithCancel if Cancel was pressed that frame, drops the object from the UI
 * manager's registry and destroys it. Enable and Disable switch the interactability of all child
 * buttons, sliders and toggles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel : MonoBehaviour
{
    public delegate void RemovedWithCancelAction();
    public event RemovedWithCancelAction OnRemovedWithCancel;

    public enum PanelType
    {
        [Tooltip("An overlay doesn't modify any other panels.")]
        Overlay,
        [Tooltip("A solo panel will close all other panels when it's made or opened, and reopen all affected panels when it's removed or closed.")]
        Solo
    }

    [Tooltip("How the panel reacts with other panels.")]
    public PanelType type;

    [Tooltip("Pressing the Cancel button should close the currently active panel, but if this panel shouldn't be able to be closed that way, check this box.")]
    public bool canBeRemovedWithCancelButton;

    [Tooltip("If there are selectables on the panel, drop the selectable that will be the entry point for controller navigation of the UI. Otherwise, ignore this.")]
    public Selectable firstSelected;

    public RectTransform RectTransform
    {
        get { return transform as RectTransform; }
    }
    public bool IsOpen { get { return gameObject.activeInHierarchy; } }
    public bool IsOverlay { get { return type == PanelType.Overlay; } }
    public bool IsSolo { get { return type == PanelType.Solo; } }
    public Selectable CurrentlySelected { get; internal set; }

    protected virtual void Awake()
    {
        // Allocated for every panel, so Overlay panels hold an empty list and their Open and Close
        // touch no other panel.
        affectedPanels = new List<Panel>();
        if (IsSolo)
        {
            foreach (var panelObject in GameObject.FindGameObjectsWithTag("Panel"))
            {
                if (panelObject != gameObject)
                {
                    Panel panelScript;
                    // Every tagged object must carry a Panel component.
                    if ((panelScript = panelObject.GetComponent<Panel>()).IsOpen)
                    {
                        affectedPanels.Add(panelScript);
                        // Close on that panel also reopens any panels it had closed itself.
                        affectedPanels[affectedPanels.Count - 1].Close();
                    }
                }
            }
        }
    }
    protected virtual void Start()
    {
        if (firstSelected != null)
        {
            Manager.UI.EventSystem.SetSelectedGameObject(firstSelected.gameObject);
        }
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        OpenAffectedPanels();
    }
    public virtual void Open()
    {
        gameObject.SetActive(true);
        CloseAffectedPanels();
    }
    public virtual void Remove()
    {
        // GetButtonDown is true only on the frame of the press, so listeners fire only when this
        // removal comes from that Cancel press.
        if (Manager.InputInfo.GetButtonDown("Cancel")) OnRemovedWithCancel?.Invoke();

        // List.Find returns null when the object is absent, so removal only runs for registered
        // panels.
        if (Manager.UI.RegisteredActivePanels.Find(x => x == gameObject) != null)
            Manager.UI.RegisteredActivePanels.Remove(gameObject);

        Destroy(gameObject);
    }

    public virtual void Enable()
    {
        var buttons = GetComponentsInChildren<Button>();
        var sliders = GetComponentsInChildren<Slider>();
        var toggles = GetComponentsInChildren<Toggle>();
        foreach (var button in buttons)
        {
            button.interactable = true;
        }
        foreach (var slider in sliders)
        {
            slider.interactable = true;
        }
        foreach (var toggle in toggles)
        {
            toggle.interactable = true;
        }
    }
    public virtual void Disable()
    {
        var buttons = GetComponentsInChildren<Button>();
        var sliders = GetComponentsInChildren<Slider>();
        var toggles = GetComponentsInChildren<Toggle>();
        foreach (var button in buttons)
        {
            button.interactable = false;
        }
        foreach (var slider in sliders)
        {
            slider.interactable = false;
        }
        foreach (var toggle in toggles)
        {
            toggle.interactable = false;
        }
    }

    protected virtual void OnDestroy()
    {
        // Stops this panel's coroutines, such as HUDPanel's augment polling, before the object
        // goes.
        StopAllCoroutines();

        if (IsSolo)
        {
            OpenAffectedPanels();
        }
    }

    /// <summary>
    /// These change activity without touching the affected panels, unlike Open and Close.
    /// </summary>
    private void OpenSimply()
    {
        gameObject.SetActive(true);
    }
    private void CloseSimply()
    {
        gameObject.SetActive(false);
    }

    private void OpenAffectedPanels()
    {
        // The list is null until Awake has run, and Awake runs only once the object is first
        // active.
        if (affectedPanels != null)
        {
            foreach (var panel in affectedPanels)
            {
                panel.Open();
            }
        }
    }
    private void CloseAffectedPanels()
    {
        if (affectedPanels != null)
        {
            foreach (var panel in affectedPanels)
            {
                panel.Close();
            }
        }
    }
    private List<Panel> affectedPanels;
}
