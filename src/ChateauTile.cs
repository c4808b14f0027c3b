/*
 * Chateau tile: it leaves the base tile's enable, disable and colour hooks empty, sets zero
 * planting attributes and zero monthly upkeep, and swaps between three building models on upgrade.
 */
using UnityEngine;

public class ChateauTile : Tile
{
    public static ChateauTile instance;
    [SerializeField] GameObject levelOneChateau;
    [SerializeField] GameObject levelTwoChateau;
    [SerializeField] GameObject levelThreeChateau;

    protected override void Start() {
        instance = this;
        base.Start();
    }

    protected override void OnEnable() { }
    protected override void OnDisable() { }

    protected override void SetPrePlantAttributes() {
        prePlantInfo.SetPositiveAttributes(0, 0, 0);
    }

    protected override void SetColourInfo() { }

    public override float GetMonthsMaintenanceCost() {
        return 0;
    }

    /// <summary>
    /// Levels 2 and 3 hide the lower models, show the new one and raise the notification icon to
    /// fit the taller building; any other level changes nothing.
    /// </summary>
    public void UpgradeChateau(int level) {
        if (level == 2) {
            levelOneChateau.SetActive(false);
            levelTwoChateau.SetActive(true);
            float notificationHeight = 55.66f;
            ChateauNotification.instance.UpdateNotificationPosition(notificationHeight);
        } else if (level == 3) {
            levelOneChateau.SetActive(false);
            levelTwoChateau.SetActive(false);
            levelThreeChateau.SetActive(true);
            float notificationHeight = 58.95f;
            ChateauNotification.instance.UpdateNotificationPosition(notificationHeight);
        }
    }
}
