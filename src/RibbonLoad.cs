/*
 * Sets this object's Image sprite once at Start, choosing the Polish or English ribbon from the
 * language code of the culture SmartLocalization has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class RibbonLoad : MonoBehaviour
{

    [SerializeField]
    private Sprite ribbonPL;
    [SerializeField]
    private Sprite ribbonEN;

    // Use this for initialization
    void Start()
    {
        Image uiImage = GetComponent<Image>();

        // Only the exact codes "en" and "pl" match; any other code, such as a regional variant,
        // falls to the default branch, which logs and uses the English sprite.
        switch (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode)
        {
            case "en":
                {
                    uiImage.sprite = ribbonEN;
                    break;
                }
            case "pl":
                {
                    uiImage.sprite = ribbonPL;
                    break;
                }
            default:
                {
                    Debug.Log("Ribbon localized image not found - loading EN version.");
                    uiImage.sprite = ribbonEN;
                    break;
                }
        }
    }
}
