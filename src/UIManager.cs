using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// This class is used for creating, removing and manipulating UI elements.
/// </summary>
public class UIManager : Manager
{
    /// <summary>
    /// The list of currently active panels.
    /// </summary>
    public List<GameObject> RegisteredActivePanels { get; private set; } = new List<GameObject>();

    /// <summary>
    /// The panel before the current panel.
    /// </summary>
    public Panel PreviousPanel
    {
        get
        {
            // Index Count - 2 is the panel just under the top of the stack; with fewer than two
            // panels there is no previous one.
            if (RegisteredActivePanels.Count >= 2)
            {
                return RegisteredActivePanels[RegisteredActivePanels.Count - 2].GetComponent<Panel>();
            }

            return null;
        }
    }

    /// <summary>
    /// The top-most panel in the panel chain.
    /// </summary>
    public Panel CurrentPanel
    {
        get
        {
            // The list is treated as a stack whose last entry is the top-most panel.
            if (RegisteredActivePanels.Count >= 1)
            {
                return RegisteredActivePanels[RegisteredActivePanels.Count - 1].GetComponent<Panel>();
            }

            return null;
        }
    }

    /// <summary>
    /// The canvas that every UI element is placed on.
    /// </summary>
    public GameObject Canvas { get { return canvas; } }

    /// <summary>
    /// The event system that's used for UI navigation, <see cref="UnityEngine.EventSystems.EventSystem"/>.
    /// </summary>
    public EventSystem EventSystem { get { return eventSystem; } }

    public GameObject defaultPanelPrefab;
    public GameObject confirmationPanelPrefab;
    public GameObject pausedPanelPrefab;
    public GameObject settingsPanelPrefab;
    public GameObject languageSelectionPanelPrefab;
    public GameObject survivalSummaryPanelPrefab;

    public GameObject floatingHealthBarPrefab;
    public GameObject floatingArmorBarPrefab;
    public GameObject augmentInfoPrefab;

    public GameObject FloatingHealthBarPrefab { get { return floatingHealthBarPrefab; } }
    public GameObject FloatingArmorBarPrefab { get { return floatingArmorBarPrefab; } }

    public ButtonHintPrefabs buttonHintPrefabs;

    public GameObject PausedPanelPrefab { get { return pausedPanelPrefab; } }
    public Panel PausedPanel { get; private set; }

    public SettingsPanel SettingsPanel { get; private set; }

    private GameObject canvas;
    private EventSystem eventSystem;

    /// <summary>
    /// Set when a panel is made and cleared at the end of Update, so a Cancel press in the same
    /// frame that opened a panel cannot close it straight away.
    /// </summary>
    private bool justMadePanel;

    private void Awake()
    {

    }

    private void Update()
    {
        // Cancel removes only the top panel, and only if that panel allows it.
        if (InputInfo.GetButtonDown("Cancel"))
        {
            if (CurrentPanel != null)
            {
                if (!justMadePanel && CurrentPanel.canBeRemovedWithCancelButton)
                {
                    RemovePanel(CurrentPanel);
                }
            }
        }

        // Remembers the selection on the top panel so focus can go back to it once a panel above
        // it is removed.
        if (eventSystem.currentSelectedGameObject != null && CurrentPanel != null)
        {
            CurrentPanel.CurrentlySelected = eventSystem.currentSelectedGameObject.GetComponent<Selectable>();
        }
        else
        {
            // With nothing selected, any UI axis input hands focus to the top panel's first
            // selectable, so a gamepad can always get back into the menu.
            if (Input.GetAxis("Horizontal_UI") != 0 || Input.GetAxis("Vertical_UI") != 0)
            {
                if (CurrentPanel != null && CurrentPanel.firstSelected != null)
                {
                    eventSystem.SetSelectedGameObject(CurrentPanel.firstSelected.gameObject);
                }
            }
        }

        justMadePanel = false;
    }

    /// <summary>
    /// Clears the panel list.
    /// </summary>
    /// <param name="scene"></param>
    protected override void OnLevelFinishedUnloading(Scene scene)
    {
        // Panels from the unloaded scene are gone, so their entries are dropped before the next
        // scene registers its own.
        RegisteredActivePanels.Clear();
    }

    /// <summary>
    /// After the scene is loaded, register all currently ACTIVE panels in the scene and store reference to the canvas and event system.
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="mode"></param>
    protected override void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Only active objects are found, so panels that start inactive in the scene are not
        // registered.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Panel");

        foreach (GameObject p in objs)
        {
            RegisteredActivePanels.Add(p);
        }

        canvas = GameObject.Find("Canvas");
        // Both lookups go by object name, so the scene must hold objects named exactly "Canvas"
        // and "EventSystem".
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }

    /// <summary>
    /// Duplicate a UI prefab and paint it directly onto the canvas.
    /// </summary>
    /// <param name="prefab">The prefab of the panel in question.</param>
    /// <param name="position">Where on the canvas should the panel be placed.</param>
    /// <returns></returns>
    public GameObject PaintOnCanvas(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject panel;

        // A custom position is placed in world space under the canvas; at the prefab's own
        // position the panel is parented with worldPositionStays false, so it keeps its local
        // layout.
        if (position != prefab.transform.position)
        {
            panel = Instantiate(prefab, position, rotation, canvas.transform);
        }
        else
        {
            panel = Instantiate(prefab, position, rotation);
            panel.transform.SetParent(canvas.transform, false);
        }

        // Strips the "(Clone)" suffix so the object's name matches the prefab name that GetPanel
        // searches for.
        panel.name = panel.name.Replace("(Clone)", string.Empty);

        return panel;
    }

    #region CREATING UI ELEMENTS
    public void MakeConfirmationPanel(string info, UnityAction yesAction)
    {
        var cPanel = MakePanel(confirmationPanelPrefab).GetComponent<ConfirmationPanel>();
        cPanel.Initialize(info, yesAction);
    }

    /// <summary>
    /// Create a panel based on a name passed in.<para/>
    /// Accepted values:<para/>
    /// "default"<para/>
    /// "paused"<para/>
    /// "settings"<para/>
    /// "survival summary"<para/>
    /// "language selection"<para/>
    /// </summary>
    /// <param name="panelName">The name of the panel (case insensitive).</param>
    /// <returns></returns>
    public GameObject MakePanel(string panelName)
    {
        // Matching is case insensitive; an unknown name returns null and creates nothing.
        switch (panelName.ToLower())
        {
            default:
                return null;

            case "default":
                return MakePanel(defaultPanelPrefab);

            case "paused":
                // Keeps a reference so other code can reach the paused panel directly.
                PausedPanel = MakePanel(pausedPanelPrefab).GetComponent<Panel>();
                return PausedPanel.gameObject;

            case "settings":
                SettingsPanel = MakePanel(settingsPanelPrefab).GetComponent<SettingsPanel>();
                return SettingsPanel.gameObject;

            case "survival summary":
                return MakePanel(survivalSummaryPanelPrefab);

            case "language selection":
                return MakePanel(languageSelectionPanelPrefab);
        }
    }

    /// <summary>
    /// Spawn a generic panel. 
    /// </summary>
    /// <param name="panelPrefab">The prefab to spawn.</param>
    /// <returns></returns>
    private GameObject MakePanel(GameObject panelPrefab)
    {
        justMadePanel = true;

        // New panels are added last, so they become CurrentPanel.
        GameObject panel = Instantiate(panelPrefab, canvas.transform);
        panel.name = panel.name.Replace("(Clone)", string.Empty);
        RegisteredActivePanels.Add(panel);

        return panel;
    }
    #endregion

    #region PANEL HANDLING
    /// <summary>
    /// Open a panel that's registered in the UI manager.
    /// </summary>
    /// <param name="panelName">The name of the panel to open.</param>
    public void OpenPanel(string panelName)
    {
        Panel p = GetPanel(panelName);

        if (p == null)
        {
            return;
        }

        p.Open();
    }

    /// <summary>
    /// Close a panel that's registered in the UI manager. This is the friendlier version of Panel.Close().
    /// </summary>
    /// <param name="panelName">The name of the panel to close.</param>
    public void ClosePanel(string panelName)
    {
        Panel p = GetPanel(panelName);

        if (p == null)
        {
            return;
        }

        p.Close();
    }

    public void EnablePanel(string panelName)
    {
        Panel p = GetPanel(panelName);

        if (p == null)
        {
            return;
        }

        p.Enable();
    }

    public void DisablePanel(string panelName)
    {
        Panel p = GetPanel(panelName);

        if (p == null)
        {
            return;
        }
        
        p.Disable();
    }

    /// <summary>
    /// Removing by name also sends focus back to whatever was last selected on the panel that is
    /// now on top.
    /// </summary>
    public void RemovePanel(string panelName)
    {
        Panel p = GetPanel(panelName);

        if (p != null)
        {
            RegisteredActivePanels.Remove(p.gameObject);
            p.Remove();
        }

        if (CurrentPanel != null && CurrentPanel.CurrentlySelected != null)
        {
            eventSystem.SetSelectedGameObject(CurrentPanel.CurrentlySelected.gameObject);
        }
    }

    private void RemovePanel(Panel panelReference)
    {
        RegisteredActivePanels.Remove(panelReference.gameObject);
        panelReference.Remove();

        if (CurrentPanel != null && CurrentPanel.CurrentlySelected != null)
        {
            eventSystem.SetSelectedGameObject(CurrentPanel.CurrentlySelected.gameObject);
        }
    }

    public Panel GetPanel(string panelName)
    {
        if (RegisteredActivePanels != null && RegisteredActivePanels.Count > 0)
        {
            // The null-conditional skips entries whose objects were destroyed; with duplicate
            // names the oldest registered panel is returned.
            GameObject panel = RegisteredActivePanels.Find(x => x?.name == panelName);
            return panel?.GetComponent<Panel>();
        }

        return null;
    }
    #endregion

    public enum FontType { Primary, Secondary, Title };

    [System.Serializable]
    public class ButtonHintPrefabs
    {
        public ButtonGrouper submit;
        public ButtonGrouper cancel;
        public ButtonGrouper shoot;
        public ButtonGrouper changeWeapon;

        [System.Serializable]
        public class ButtonGrouper
        {
            public Sprite mouseAndKeyboard;
            public Sprite gamepad;
        }
    }
}
