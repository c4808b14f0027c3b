/*
 * Gathers the saved sections into one serialisable object that BinarySaver fills and writes; each
 * field starts as its own new instance, so serialisers can write into it directly.
 */
using System;

[Serializable]
public class AllDataContainer {

    public GameManagerData gameManagerData = new GameManagerData();
    public TileManagerData tileManagerData = new TileManagerData();
    public TimeData timeData = new TimeData();
    public MoneyData moneyData = new MoneyData();
    public WeatherData weatherData = new WeatherData();
    public RipenessData ripenessData = new RipenessData();
    public OfficeButtonData officeData = new OfficeButtonData();
    public MenuData menuData = new MenuData();
    public FinanceData financeData = new FinanceData();
    public MissionsData missionsData = new MissionsData();
}
