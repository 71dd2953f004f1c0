/*
 * Builds the language list at runtime. A coroutine creates one button per language file, one per
 * frame, labels it with the file name and wires its click to ChangeLanguage. It links the buttons
 * with explicit up/down navigation ending at the back button, and a Cancel removal clicks the back
 * button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectionPanel : Panel
{
    private void OnEnable()
    {
        // The delegate targets the same onClick instance and method in both handlers, so the
        // removal in OnDisable matches this subscription.
        OnRemovedWithCancel += backButton.GetComponent<Button>().onClick.Invoke;
    }
    private void OnDisable()
    {
        OnRemovedWithCancel -= backButton.GetComponent<Button>().onClick.Invoke;
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(PopulatePanel());
    }

    IEnumerator PopulatePanel()
    {
        var languagePaths = Manager.Files.LanguageFilePaths;
        Button previousButton = null;

        for (int i = 0; i < languagePaths.Length; i++)
        {
            var lang = languagePaths[i];
            // Drops the text up to the first backslash and any '.xml', so 'Languages\\English.xml'
            // gives 'English'. With no backslash, IndexOf is -1 and the whole string stays.
            var langName = lang.Substring(lang.IndexOf('\\') + 1).Replace(".xml", string.Empty);
            var langButton = Instantiate(languageButtonPrefab, scrollViewContent.transform);
            langButton.GetComponentInChildren<Text>().text = langName;
            var buttonScript = langButton.GetComponent<Button>();
            buttonScript.onClick.AddListener(() => Manager.Game.ChangeLanguage(langName));
            var nav = buttonScript.navigation;
            nav.mode = Navigation.Mode.Explicit;

            if (previousButton != null)
            {
                // Navigation is a struct, so it is copied, edited and assigned back.
                var previousNav = previousButton.navigation;
                previousNav.selectOnDown = buttonScript;
                previousButton.navigation = previousNav;
            }
            nav.selectOnUp = previousButton;

            if (i == languagePaths.Length - 1)
            {
                nav.selectOnDown = backButton.GetComponent<Button>();
                var lastButtonNav = backButton.GetComponent<Button>().navigation;
                lastButtonNav.mode = Navigation.Mode.Explicit;
                lastButtonNav.selectOnUp = buttonScript;
                backButton.GetComponent<Button>().navigation = lastButtonNav;
            }

            buttonScript.navigation = nav;

            if (i == 0)
            {
                // This runs after base.Start, so it overrides firstSelected.
                Manager.UI.EventSystem.SetSelectedGameObject(langButton);
            }

            previousButton = buttonScript;
            yield return null;
        }
    }

    public GameObject languageButtonPrefab;
    public GameObject scrollViewContent;

    [Tooltip("A reference to the button that closes the panel.")]
    public GameObject backButton;
}
