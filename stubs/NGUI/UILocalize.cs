// Stand-in for NGUI's UILocalize: shows the localized text of its key on the label beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    public string value
    {
        set
        {
            key = value;
            UILabel label = GetComponent<UILabel>();
            if (label != null)
            {
                label.text = Localization.Get(value);
            }
        }
    }

    private void OnEnable()
    {
        Apply();
    }

    private void Start()
    {
        Apply();
    }

    private void Apply()
    {
        if (!string.IsNullOrEmpty(key))
        {
            value = key;
        }
    }
}
