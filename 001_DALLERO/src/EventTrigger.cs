/*
 * Handles a trigger zone reached by a collider on the Car layer. A normal zone runs a scripted
 * charging scene, while an end zone asks GameRunning to restart. The scene coroutine sets
 * GameRunning.isaction for its duration and hands the camera to an animated car. It then plays car
 * and person animations with fixed waits, fills the power bar, and returns the camera to the
 * player's car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    public bool isEnd;                              // 是否为终点事件
    public Transform animationCar;                  // 充电汽车对象
    public Transform animationPerson;               // 人物动画对象

    private Animation ani_car;                      // 充电汽车动画控制
    private Animation ani_person;                   // 人物动画控制

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Car"))
        {
            if (!isEnd)
            {
                StartCoroutine(StartAction());
            }

            if (isEnd)
            {
                // The restart coroutine is started on GameRunning's own instance, so it belongs to
                // that object rather than to this trigger.
                GameRunning.instance.StartCoroutine(GameRunning.instance.Restart());
            }
        }
    }

    void Start() 
    {
        if (animationCar != null)
        {
            ani_car = animationCar.GetComponent<Animation>();
            // Every clip on the car plays at a quarter of its normal speed, and every clip on the
            // person at 0.75.
            foreach (AnimationState state in ani_car)
            {
                state.speed = 0.25f;
            }
        }

        if (animationPerson != null)
        {
            ani_person = animationPerson.GetComponent<Animation>();
            foreach (AnimationState state in ani_person)
            {
                state.speed = 0.75f;
            }
            ani_person.Play("default");
        }
    }

    IEnumerator StartAction()
    {
        yield return null;

        // isaction stays true until the end of the sequence; when animationCar is null it is
        // cleared again at once.
        GameRunning.isaction = true;

        if (animationCar != null)
        {
            GameRunning.instance.StartAction();
            animationCar.gameObject.SetActive(true);
            FStaticCamera.Instance.SetTarget(animationCar.gameObject);
            ani_car.Play("in");
            yield return new WaitForSeconds(10);
            ani_car.Play("stand");
            yield return new WaitForSeconds(2);

            RunningUIManager.instance.SetTipContent("您好，欢迎使用青禾市供电公司充电站，正在为您的车辆充电！");
            VoiceSpeaker.Instance.Say("setting/4.ogg");
            yield return new WaitForSeconds(5);
            
            // The person is optional, so each of its animations is guarded. ani_car needs no
            // check, because this block only runs with animationCar set, which is the case where
            // Start assigned it.
            if (ani_person != null) ani_person.Play("plus");
            yield return new WaitForSeconds(18);            

            if (ani_person != null) ani_person.Play("idle");
            // Adds 0.1 every 3 s until the bar reaches 1. For example, starting from 0.4 takes six
            // steps, about 18 s.
            while (RunningUIManager.instance.PowerBar.value < 1)
            {
                RunningUIManager.instance.PowerBar.value += 0.1f;
                yield return new WaitForSeconds(3);   
            }
            
            if (ani_person != null) ani_person.Play("minu");
            yield return new WaitForSeconds(18);            

            RunningUIManager.instance.SetTipContent("电量已充满，感谢您的使用！");
            VoiceSpeaker.Instance.Say("setting/5.ogg");
            ani_car.Play("out");
            yield return new WaitForSeconds(15);
            GameRunning.instance.EndAction();
            FStaticCamera.Instance.SetTarget(GameRunning.instance.car.gameObject);
            animationCar.gameObject.SetActive(false);
        }

        GameRunning.isaction = false;
    }
}
