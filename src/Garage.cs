/*
 * Shows one vehicle from Cars at a time, chosen by CurrentCar, which Start reads from saved player
 * data and NextCar and PreviousCar step through with wraparound. Every change goes through
 * ShowCurrentCar, which recolors the shared material, shows only the chosen car and swaps its
 * wheel meshes.
 */
using UnityEngine;

public class Garage : MonoBehaviour
{
    public CarStats[] Cars;
    public int CurrentCar;
    public Material CarMaterial;
    public Mesh[] WheelMeshes;
    void Start()
    {
        CurrentCar = PlayerData.GetSelectedBus();
        ShowCurrentCar();
    }

    public void ShowCurrentCar()
    {
        // The three colors go onto one material, so every car drawn with it takes the current
        // car's saved colors.
        CarMaterial.SetColor("_CarColor", PlayerData.GetBusPrimaryColor(CurrentCar));
        CarMaterial.SetColor("_CarColor2", PlayerData.GetBusSecondaryColor(CurrentCar));
        CarMaterial.SetColor("_CarColor3", PlayerData.GetBusThirdColor(CurrentCar));

        foreach (var car in Cars)
        {
            if (car.gameObject.activeSelf)
                car.gameObject.SetActive(false);
        }
        Cars[CurrentCar].gameObject.SetActive(true);

        if (NewMainMenu.Instance != null)
            NewMainMenu.Instance.UpdateGarageButtons();

        foreach(var wheel in Cars[CurrentCar].Wheels)
        {
            wheel.sharedMesh = WheelMeshes[PlayerData.GetWheels(CurrentCar)];
        }
    }

    public int GetPrice()
    {
        return Cars[CurrentCar].Price;
    }

    public void NextCar()
    {
        CurrentCar++;
        // Wraps past the end: with 3 cars, index 2 becomes 0, and PreviousCar turns 0 into 2.
        if (CurrentCar >= Cars.Length)
            CurrentCar = 0;
        ShowCurrentCar();
    }

    public void PreviousCar()
    {
        CurrentCar--;
        if (CurrentCar < 0)
            CurrentCar = Cars.Length-1;
        ShowCurrentCar();
    }
}
