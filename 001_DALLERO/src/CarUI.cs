using UnityEngine;

/// <summary>
/// The car shown in the car settings; API.SaveCarProfile() saves it.
/// </summary>
public class CarUI : MonoBehaviour
{
	public static CarUI Instance;

	public CARXCar car;

	void Awake()
	{
		Instance = this;
	}
}
