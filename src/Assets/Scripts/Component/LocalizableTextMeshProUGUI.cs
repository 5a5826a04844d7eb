/*
 * Text component that, in play mode, replaces its authored text through the UI table the first
 * time it is enabled, and sends script-assigned text through the general table.
 */
using UnityEngine;

public class LocalizableTextMeshProUGUI : TMPro.TextMeshProUGUI
{
    public bool useLocalizationUI = true;

    bool __wasTranslated = false;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (!Application.isPlaying)
            return;

        if (useLocalizationUI && !__wasTranslated)
        {
            Translate();
            __wasTranslated = true;
        }
    }

    void Translate()
    {
        text = LocalizationByUI.GetUITable(text);
    }

    public string LocalizationText
    {
        get
        {
            return text;
        }

        set
        {
            text = LocalizationGeneral.GetGeneralTable(value);
        }
    }
}
