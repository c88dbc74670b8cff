/*
 * Shows a route tip and plays its clip when a Car-layer collider enters, with the tip chosen by
 * flag 0 to 3; any other value does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipTrigger : MonoBehaviour 
{

    public int flag;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Car"))
        {
            if (flag == 0)
            {
                RunningUIManager.instance.SetTipContent("前方路口，请直行！");
                VoiceSpeaker.Instance.Say("setting/2.ogg");
            }

            if (flag == 1)
            {
                RunningUIManager.instance.SetTipContent("前方，请向右行驶！");
                VoiceSpeaker.Instance.Say("setting/9.ogg");
            }

            if (flag == 2)
            {
                RunningUIManager.instance.SetTipContent("前方，请左拐进入青禾电力充电站！");
                VoiceSpeaker.Instance.Say("setting/10.ogg");
            }

            if (flag == 3)
            {
                RunningUIManager.instance.SetTipContent("路线行驶错误，请重新体验！");
                VoiceSpeaker.Instance.Say("setting/3.ogg");
                // Only flag 3 also schedules a game reset through GameRunning after a 3 s delay,
                // run on this trigger object.
                StartCoroutine(resetCar());
            }
        }
    }

    IEnumerator resetCar()
    {
        yield return new WaitForSeconds(3f);
        GameRunning.instance.reset();
    }
}
