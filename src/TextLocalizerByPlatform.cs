/*
 * Sets a TextMeshPro label's text from the entry for the running platform, on Awake and again on
 * each LanguageChangedEvent.
 */
using TMPro;
using PixelCrushers.DialogueSystem;
using UnityEngine;

using uFrame.Kernel;
using UniRx;
using Welravia;
using System;

/// <summary>
/// One platform's wording: a literal text, or a localized text key that is used when the literal is
/// empty.
/// </summary>
[Serializable]
public class LocalizedText
{
    public RuntimePlatform platform;
    public string localizedText;
    public string localizedTextKey;
}
public class TextLocalizerByPlatform : uFrameComponent 
{
    public LocalizedText[] localizedTexts;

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
    /// Only the first entry matching Application.platform is used, even if both its fields are
    /// empty; with no match the label keeps its text. A key is resolved through GetLocalizedText,
    /// which reads Localization.Language rather than the language argument.
    /// </summary>
    private void LocalizeUI(string language)
    {
        if(localizedTexts == null)
            return;

        for(int i = 0 ; i < localizedTexts.Length ; i++)
        {
            if (localizedTexts[i].platform == Application.platform)
            {
                if(!string.IsNullOrEmpty(localizedTexts[i].localizedText))
                {
                    _tmproUI.text = localizedTexts[i].localizedText;
                }
                else if(!string.IsNullOrEmpty(localizedTexts[i].localizedTextKey))
                {
                    _tmproUI.text = ResourceManager.GetLocalizedText(localizedTexts[i].localizedTextKey);
                }
                
                return;
            }
        }
    }
}
