/*
 * Reacts to a Car-layer collider. The first entry drains 0.1 from the power bar unless it is at
 * 0.3 or below, so 0.35 drops to 0.25 and then stays. When isTip is set, every entry also shows a
 * low-power tip and plays its clip.
 */
using UnityEngine;

public class FTrigger : MonoBehaviour 
{
    public bool isTriggered;                // 是否触发
    public bool isTip;                      // 是否提示

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Car"))
        {
            if (!isTriggered)
            {
                isTriggered = true;
                if (RunningUIManager.instance.PowerBar.value > 0.3f)
                {
                    RunningUIManager.instance.PowerBar.value -= 0.1f;
                }
            }

            if (isTip)
            {
                RunningUIManager.instance.SetTipContent("车辆电量不足，请尽快到加电站充电！");
                VoiceSpeaker.Instance.Say("setting/6.ogg");
            }
        }
    }
}
