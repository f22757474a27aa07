/*
 * Sets a TextMeshPro label's text from a localized text key and applies the matching per-language
 * style. It does this on Awake and again on every LanguageChangedEvent, and the subscription is
 * disposed along with the component.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using uFrame.Kernel;
using UniRx;
using Welravia;
using System.Runtime.CompilerServices;

public class TextLocalizer : uFrameComponent 
{
    public string localizedTextKey = null;
    public TextLocalStyle[] textLocalStyles;

    private TextMeshProUGUI _tmproUI = null;

    void Awake()
    {
        _tmproUI = transform.GetComponent<TextMeshProUGUI>();
        
        LocalizeUI(Localization.Language);

        OnEvent<LanguageChangedEvent>().Subscribe(a => 
        {
            LocalizeUI(a.Language);
        }).DisposeWith(this);
    }

    /// <summary>
    /// The text lookup reads Localization.Language, but the style is chosen by the language
    /// argument. With an empty key, the text is left as it is.
    /// </summary>
    private void LocalizeUI(string language)
    {
        if(string.IsNullOrEmpty(localizedTextKey) == false)
        {
            _tmproUI.text = ResourceManager.GetLocalizedText(localizedTextKey);
        }

        TextLocalStyle textLocalStyle = GetTextLocalStyle(language);
        if(textLocalStyle != null)
        {
            ResourceManager.SetTextStyleFromLocalization(_tmproUI, textLocalStyle);
        }
    }
    
    /// <summary>
    /// Returns the first style whose language enum name equals the code, such as "kr", or null, in
    /// which case no style is applied.
    /// </summary>
    private TextLocalStyle GetTextLocalStyle(string language)
    {
        for(int i = 0 ; i < textLocalStyles.Length ; i++)
        {
            if(string.Equals(textLocalStyles[i].language.ToString(), language))
            {
                return textLocalStyles[i];
            }
        }

        return null;
    }
}
