using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One wine's panel in the harvest menu: the barrels the harvest gave and the flaws it carries.
/// </summary>
public class HarvestInfo : MonoBehaviour
{
    [SerializeField] private Text numBarrels;
    [SerializeField] private GameObject overexposed;
    [SerializeField] private GameObject fungalRot;
    [SerializeField] private GameObject pesticideTaste;

    public void Init(Wine wine)
    {
        numBarrels.text = wine.numBarrels.ToString();
        overexposed.SetActive(wine.isOverexposed);
        fungalRot.SetActive(wine.hasFungalRot);
        pesticideTaste.SetActive(wine.canTastePesticide);
    }
}
