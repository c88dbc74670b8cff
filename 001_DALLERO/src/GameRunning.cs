using System.Collections;
using UnityEngine;

/// <summary>
/// The running scene: the player's car, the entrance it starts from, and the charging scene's
/// hand-over of the car.
/// </summary>
public class GameRunning : MonoBehaviour
{
	public static GameRunning instance;
	public static bool isaction;

	public CARXCar car;
	public string entrance = "Start";

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		API.LoadCarProfile(car);
		API.SetControl(car);
		reset();
	}

	/// <summary>
	/// The player's car leaves the road while the station plays its scene.
	/// </summary>
	public void StartAction()
	{
		car.gameObject.SetActive(false);
	}

	public void EndAction()
	{
		car.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the thanks panel for the configured stop time, then starts the run again.
	/// </summary>
	public IEnumerator Restart()
	{
		RunningUIManager.instance.AlertThanks();
		yield return new WaitForSeconds(SceneManager.Instance.m_config.save_config_stopTime);
		RunningUIManager.instance.CloseAlert();
		reset();
	}

	public void reset()
	{
		API.ResetCar(car, entrance);
	}
}
