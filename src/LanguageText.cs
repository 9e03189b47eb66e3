/*
 * Localizes a Text each time it is enabled: the text comes from languageId for the current
 * language, and an entry in listFontSize matching that language overrides the font size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LanguageText : MonoBase
{
    public int languageId;
    private Text lblText;
    public List<FontSize> listFontSize = new List<FontSize>();
    private Text LblText {

        get
        {
            if (lblText == null)
            {
                lblText = GetComponent<Text>();
            }
            return lblText;
        }
    }
    protected override void OnEnable()
    {
        // An id of 0 or less leaves the text as authored in the scene.
        if (languageId > 0 && LblText != null)
        {
            LblText.text = GameTool.ToLangeuage(languageId);
            // The first matching entry wins; with no entry the font size is left unchanged.
            var data=listFontSize.Find(x=>x.LanguageType== LanguageManager.NowLanguage);
            if (data != null) 
            {
                LblText.fontSize = data.fontSize;
            }
        }
    }
}
[Serializable]
public class FontSize
{
    public LanguageType LanguageType;
    public int fontSize;
}
