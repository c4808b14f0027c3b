/*
 * Displays a renown integer as the text of a Text component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetChateauRenown : MonoBehaviour
{
    public SetChateauRenown()
    {
    }

    private void Awake()
    {
        this.text = base.GetComponent<Text>();
    }

    public void UpdateRenown(int chateauRenown)
    {
        this.text.text = chateauRenown.ToString();
    }

    private Text text;
}
