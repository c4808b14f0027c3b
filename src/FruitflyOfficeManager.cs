/// <summary>
/// Fruit-fly treatment icon: it sets its cost, starts hidden, and clears
/// OfficeButtons.fruitFlyTreatmentActive when deactivated.
/// </summary>
public class FruitflyOfficeManager : SpriteOfficeManager
{
    protected override void Awake()
    {
        base.Awake();
        cost = OfficeButtons.FRUITFLY_TREATMENT_COST;
        gameObject.SetActive(false);
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.fruitFlyTreatmentActive = false;
        gameObject.SetActive(false);
    }
}
