/*
 * Defines the saved configuration and runs the startup sequence. FGameConfig holds a stop-time
 * value and the per-action input bindings as strings. GameWelcome plays a welcome clip and waits.
 * It then loads build scene 1 when SoftKeyPWD grants the named right, or otherwise plays another
 * clip and quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FGameConfig : DALLERO.Toollib.FSave
{
    public int save_config_stopTime;

    // Bindings read by API.LoadInput; "None" binds nothing.
    public string save_input_control = "None";
    public string save_input_JoystickSteerleft = "None";
    public string save_input_JoystickSteerright = "None";
    public string save_input_JoystickClutch = "None";
    public string save_input_JoystickBrake = "None";
    public string save_input_JoystickAccelerator = "None";
    public string save_input_JoystickHandbrake = "None";
    public string save_input_NoGearAP = "None";
    public string save_input_NoGearAR = "None";
    public string save_input_NoGearAD = "None";
    public string save_input_NoGearAN = "None";
    public string save_input_NoGearHR = "None";
    public string save_input_NoGearH1 = "None";
    public string save_input_NoGearH2 = "None";
    public string save_input_NoGearH3 = "None";
    public string save_input_NoGearH4 = "None";
    public string save_input_NoGearH5 = "None";
    public string save_input_NoGearEF = "None";
    public string save_input_NoGearEN = "None";
    public string save_input_NoGearEB = "None";
    public string save_input_NoGearE1 = "None";
    public string save_input_NoGearE2 = "None";
    public string save_input_NoGearE3 = "None";
    public string save_input_NoKeystart = "None";
    public string save_input_NoKeyon = "None";
    public string save_input_NoKeyoff = "None";
    public string save_input_NoForwardLightLeft = "None";
    public string save_input_NoForwardLightRight = "None";
    public string save_input_NoDoubleflush = "None";
    public string save_input_NoNearlight = "None";
    public string save_input_NoFarlight = "None";
    public string save_input_NoBrush1 = "None";
    public string save_input_NoBrush2 = "None";
    public string save_input_NoBrush3 = "None";
    public string save_input_NoSeatbelt = "None";
    public string save_input_NoDoor = "None";
    public string save_input_NoSpeaker = "None";
    public string save_input_NoCutScreen = "None";
}

public class GameWelcome : MonoBehaviour 
{
    void Start()
    {
        // The object outlives the scene switch, so the coroutine can resume after the load
        // finishes and then remove it with Destroy.
        DontDestroyOnLoad(gameObject);
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        VoiceSpeaker.Instance.Say("setting/0.ogg");
        // A fixed 8 s pause after the welcome clip starts, before the right is checked.
        yield return new WaitForSeconds(8);

        if (SoftKeyPWD.Instance().HasRight("电动车"))
        {
            AsyncOperation ao = Application.LoadLevelAsync(1);
            // Priority only orders this load against other async operations. Yielding the
            // operation resumes the coroutine once the new scene has loaded.
            ao.priority = 5;
            yield return ao;
            Destroy(gameObject);
        }
        else
        {
            VoiceSpeaker.Instance.Say("setting/8.ogg");
            // Waits 3 s so the clip can play before Application.Quit closes the player; in the
            // editor Quit does nothing, and the scene stays.
            yield return new WaitForSeconds(3);
            Debug.Log("亲您未插加密狗！");
            Application.Quit();
        }
    }
}
