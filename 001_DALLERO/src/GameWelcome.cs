using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FGameConfig : DALLERO.Toollib.FSave
{
    public int save_config_stopTime;
}

public class GameWelcome : MonoBehaviour 
{
    void Start()
    {
        // Kept alive across the level load so this coroutine can finish and then destroy its own
        // object.
        DontDestroyOnLoad(gameObject);
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        VoiceSpeaker.Instance.Say("setting/0.ogg");
        // Gives the welcome voice 8 s before the licence check.
        yield return new WaitForSeconds(8);

        // The licence key must grant this right, or the app plays a notice and quits.
        if (SoftKeyPWD.Instance().HasRight("电动车"))
        {
            AsyncOperation ao = Application.LoadLevelAsync(1);
            // Higher priority for the async load of scene index 1 relative to other background
            // loads.
            ao.priority = 5;
            yield return ao;
            Destroy(gameObject);
        }
        else
        {
            VoiceSpeaker.Instance.Say("setting/8.ogg");
            yield return new WaitForSeconds(3);
            Debug.Log("亲您未插加密狗！");
            // Application.Quit does nothing in the editor, so play mode continues there.
            Application.Quit();
        }
    }
}
