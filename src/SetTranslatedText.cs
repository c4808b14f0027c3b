using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text of its id in the current language on the Text beside it, and shows it again
/// when the language changes. Callers that change the id call DynamicSetText, which sets the
/// text at once so they can read it back and add to it.
/// </summary>
public class SetTranslatedText : MonoBehaviour
{
    public string id;

    private Text text;
    /// <summary>
    /// Titles are shown in capitals; kept so a language change shows them the same way.
    /// </summary>
    private bool toUpper;
    private bool hasText;
    private SupportedLanguages textLanguage;
    /// <summary>The translated text last set.</summary>
    private string shown;

    private void Awake()
    {
        // Subscribed for the object's whole life, so texts in hidden panels follow a language
        // change too. It is unsubscribed in OnDestroy.
        Localisation.instance.OnUpdateLocalisation += ChangeLanguage;
        // A text already set by DynamicSetText before Awake is kept, unless the language has
        // changed since.
        if (!hasText || textLanguage != Localisation.instance.currentLanguage)
        {
            SetText();
        }
    }

    /// <summary>
    /// Sets the text of the current id now; true shows it in capitals (titles and names).
    /// </summary>
    public void DynamicSetText(bool toUpper = false)
    {
        this.toUpper = toUpper;
        SetText();
    }

    /// <summary>
    /// Swaps only the translated part, so what a caller added to it (a count, a year) stays.
    /// </summary>
    private void ChangeLanguage()
    {
        string added = hasText ? text.text : null;
        string before = shown;
        SetText();
        if (added != null && before.Length > 0 && added.Contains(before))
        {
            text.text = added.Replace(before, shown);
        }
    }

    private void SetText()
    {
        // A label given no id has nothing to show yet.
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        if (text == null)
        {
            text = GetComponent<Text>();
        }

        string translated = Localisation.instance.GetText(id);
        shown = toUpper ? translated.ToUpper() : translated;
        text.text = shown;
        hasText = true;
        textLanguage = Localisation.instance.currentLanguage;
    }

    private void OnDestroy()
    {
        Localisation.instance.OnUpdateLocalisation -= ChangeLanguage;
    }
}
