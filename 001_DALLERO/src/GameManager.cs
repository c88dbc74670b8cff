/*
 * Keeps one persistent object that sets up FInput and saved data, polls input each frame, and
 * frees the input on quit.
 */
using UnityEngine;

using DALLERO.Input;
using DALLERO.Toollib;

//游戏管理类（实例化一次）
public class GameManager : MonoBehaviour {

	void Awake(){
		DontDestroyOnLoad(gameObject);

		InitializeInput();
	}
	
	void InitializeInput() {
		// Install must run before Calibrate and Update use FInput.Instance.
		FInput.Install();

		API.CheckPath();
		API.LoadData();
		API.LoadInput();
		FInput.Instance.Calibrate();
	}
	
	void Update () {
		FInput.Instance.UpdateStatus();
		if (FInput.Instance.GetKeyDown("No_CutScreen"))
			StartCoroutine(API.CutScreen());
	}
	
	void OnApplicationQuit() {
		FInput.Free();
	}
}
