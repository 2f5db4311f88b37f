/*
 * Looks up per-car tuning values by car index in static tables and adds upgrade levels read from
 * PlayerData, so each Upgrade getter returns the base value plus level × 0.1. Grip is indexed by
 * the wheel set PlayerData reports for a car, not by the car itself, and WheelPrices lines up with
 * Grips by wheel index. The instance properties apply the static lookups to the component's own ID
 * and return base values without upgrades.
 */
using UnityEngine;

public class CarStats : MonoBehaviour
{
    #region Static Data
    protected static float[] Weights = {	15000f, 17000f, 20000f, 30000f, 40000f};
    
    protected static float[] EnginePowers = 	{  0.2f ,  0.25f ,  0.3f ,  0.4f ,  0.5f ,  0.6f };
    
    protected static float EnginePowerUpgradeFactor = 0.1f;
    
    protected static float[] Brakes = 	{  0.15f ,  0.25f ,  0.3f  ,  0.45f ,  0.6f ,  0.55f  };
    
    protected static float BrakeUpgradeFactor = 0.1f;
    
    protected static float[] Suspensions = { 	0.25f ,  0.3f ,  0.35f ,  0.6f ,  0.45f ,  0.55f  };
    
    protected static float SuspensionUpgradeFactor = 0.1f;
    
    protected static float[] Resistances = {  0.5f  ,  0.3f ,  0.4f  , 0.6f ,  0.5f ,  0.4f  };
    
    protected static float ResistanceUpgradeFactor = 0.1f;
    
    protected static float[] Grips = { 0.23f ,  0.25f ,  0.28f ,    0.52f ,  0.5f ,  0.56f,    0.85f ,  0.84f ,  0.88f  };
	
    public static int[] WheelPrices = { 0,  1200 ,  1300 ,  3600 ,  3500 ,  3700,   5200 ,  5100 ,  5400  };
	
    #region Accesors
    public static float GetWeight(int ID)
    {
        return Weights[ID];
    }
    
    public static float GetEnginePower(int ID)
    {
        return EnginePowers[ID];
    }
    
    public static float GetEnginePowerUpgrade(int ID)
    {
        // For example, car 2 with 3 engine upgrades gives 0.3 + 3 × 0.1 = 0.6.
        return GetEnginePower(ID) + (PlayerData.GetEngineUpgrades(ID)* EnginePowerUpgradeFactor);
    }
    
    public static float GetBrake(int ID)
    {
        return Brakes[ID];
    }
	
    public static float GetWheelPrice(int ID)
    {
        return WheelPrices[ID];
    }
    
    public static float GetBrakeUpgrade(int ID)
    {
        return GetBrake(ID) + (PlayerData.GetBrakeUpgrades(ID)* BrakeUpgradeFactor);
    }

    public static float GetSuspension(int ID)
    {
        return Suspensions[ID];
    }
    
    public static float GetSuspensionUpgrade(int ID)
    {
        return GetSuspension(ID) + (PlayerData.GetSuspensionUpgrades(ID)* SuspensionUpgradeFactor);
    }
    
    public static float GetResistance(int ID)
    {
        return Resistances[ID];
    }
    
    public static float GetResistanceUpgrade(int ID)
    {
        return GetResistance(ID) + (PlayerData.GetResistanceUpgrades(ID) * CarStats.ResistanceUpgradeFactor);
    }
    
    public static float GetGrip(int ID)
    {
        // PlayerData.GetWheels gives the fitted wheel index, which selects the entry in Grips,
        // while GetWheelGrip takes a wheel index directly.
        return Grips[PlayerData.GetWheels(ID)];
    }
	
    public static float GetWheelGrip(int ID)
    {
        return Grips[ID];
    }
    
    public static float GetGripUpgrade(int ID)
    {
        return 0;
    }
	
    #region Public Property
    public float Weight
    {
        get { return GetWeight(ID); }
    }
    
    public float EnginePower
    {
        get { return GetEnginePower(ID); }
    }

    public float Resistance
    {
        get { return GetResistance(ID); }
    }
    
    
    public float Brake
    {
        get { return GetBrake(ID); }
    }
    
    
    public float Suspension
    {
        get { return GetSuspension(ID); }
    }
    #endregion
    #endregion
    #endregion
    
    /// <summary>
    /// Car index used by the instance properties to read the static tables.
    /// </summary>
    public int ID;
    
	public MeshFilter[] Wheels;
	
    public int Price;
    
    /// <summary>
    /// Purchase price per car index, separate from the instance Price field.
    /// </summary>
    public static int[] Prices = {0,  75000,  150000 ,  225000 ,  350000 ,  450000 };
}
