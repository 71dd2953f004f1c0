/*
 * A Text whose authored content may be a localization key. In play mode, Start saves that content
 * and, when it begins with '$', shows the localized string, repeating the lookup on each language
 * change while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : Text
{
    protected override void OnEnable()
    {
        base.OnEnable();

        if (Application.isPlaying)
        {
            Manager.Game.OnLanguageChanged += SetText;
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        if (Application.isPlaying)
        {
            Manager.Game.OnLanguageChanged -= SetText;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        if (Application.isPlaying)
        {
            // Kept so that later lookups use the key, not the already replaced text.
            startingText = this.text;
            SetText();
        }
    }

    private void SetText()
    {
        if (!string.IsNullOrEmpty(startingText) && startingText[0] == '$')
        {
            text = Manager.Files.GetLocalizedString(startingText);
        }
    }

    public UIManager.FontType fontType;
    private string startingText;
}
