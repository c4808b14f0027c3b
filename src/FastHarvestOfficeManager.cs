/*
 * Hides the fast-harvest office button until a harvest-time notification arrives, then asks the
 * base class to activate it, with availability read from the notification's canHarvest flag.
 */
using UnityEngine;

public class FastHarvestOfficeManager : SpriteOfficeManager {
	protected override void Awake() {
		base.Awake();

		ChateauNotification.OnHarvestTime+=SetHarvestAvailable;

		cost = OfficeButtons.FAST_HARVEST_COST;

		gameObject.SetActive(false);
	}
		
	void OnDestroy() {
		// The event is static, so without this it would keep calling this destroyed object.
		ChateauNotification.OnHarvestTime-=SetHarvestAvailable;
	}

	void SetHarvestAvailable(bool canHarvest) {
		ManuallyActivateButton();
	}

	public override bool GetManualActivationBool () {
		return ChateauNotification.instance.canHarvest;
	}

	public override void DeactivateObject () {
		gameObject.SetActive(false);
	}
}
