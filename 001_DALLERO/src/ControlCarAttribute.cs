/*
 * Drives a car model's cockpit and exterior visuals from a CARXCar on the same object. Start
 * caches the CARXCar and looks up child transforms by fixed hierarchy paths. LateUpdate then
 * copies the car's state onto them every frame: it rotates the steering wheel and the speed and
 * rpm needles, toggles light flares and dashboard indicators, and blinks the turn signals on a
 * shared clock. While the engine is not running it only holds the starter input at 1 and leaves
 * every visual as it was.
 */
using UnityEngine;

public class ControlCarAttribute : MonoBehaviour
{
    #region 成员变量
    [HideInInspector]
    public CARXCar car;
    private Transform Steer;
    private Transform nearLight;
    private Transform farLight;
    private Transform speedPointer;
    private Transform rpmPointer;
    private Transform leftTurnFlare;
    private Transform rightTurnFlare;
    private Transform leftIndicator;
    private Transform rightIndicator;
    private Transform handbrakeIndicator;
    private Transform farIndicator;
    private Transform seatbeltIndicator; 
    #endregion

    #region 生命周期函数
    private void Start()
    {
        // The CARXCar must sit on this same GameObject, because ShowCarAttribute reads it every
        // frame.
        car = gameObject.GetComponent<CARXCar>();
        FindGameObject();
    }

    private void LateUpdate()
    {
        ShowCarAttribute();
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// Each path must exist under this object; otherwise Find returns null and the matching line in
    /// ShowCarAttribute throws.
    /// </summary>
    private void FindGameObject()
    {
        Steer = transform.Find("Inside/Steer");
        nearLight = transform.Find("Outside/Flares/SmallLightFlares");
        farLight = transform.Find("Outside/Flares/HeadLightFlares");
        speedPointer = transform.Find("Inside/Indicator_Dashboards/Speed_Pointer");
        rpmPointer = transform.Find("Inside/Indicator_Dashboards/RPM_Pointer");
        leftIndicator = transform.Find("Inside/Indicator_Dashboards/Indicator_ForwardLeft");
        rightIndicator = transform.Find("Inside/Indicator_Dashboards/Indicator_ForwardRight");
        leftTurnFlare = transform.Find("Outside/Flares/TurnLightFlares/T_Left");
        rightTurnFlare = transform.Find("Outside/Flares/TurnLightFlares/T_Right");
        handbrakeIndicator = transform.Find("Inside/Indicator_Dashboards/Indicator_HandBrake");
        farIndicator = transform.Find("Inside/Indicator_Dashboards/Indicator_HeadLight");
        seatbeltIndicator = transform.Find("Inside/Indicator_Dashboards/Indicator_Seatbelt");
    }

    private void ShowCarAttribute()
    {
        // Blink clock: t counts 0.3 s steps since start, so the flashers show on even steps and
        // hide on odd ones. For example, Time.time 0.45 gives t 1 and the lamps are off.
        int t = (int)(Time.time / 0.3f);
        bool isflicker = t % 2 == 0;

        // Setting starter to 1 on every frame while the engine is off keeps cranking it until
        // isEngineWorks turns true.
        if (car.isEngineWorks == false)
            car.starter = 1f;
        if (car.isEngineWorks == true)
        {
            // The wheel turns up to 540 degrees each way, e.g. 0.5 gives 270; values outside -1..1
            // leave it at its last angle.
            if (car.GetSteer() >= -1f && car.GetSteer() <= 1f)
                Steer.localEulerAngles = new Vector3(Steer.localEulerAngles.x, Steer.localEulerAngles.y, car.GetSteer() * 540f);
            nearLight.gameObject.SetActive(car.m_Nearlight);
            farLight.gameObject.SetActive(car.m_Farlight);
            farIndicator.gameObject.SetActive(car.m_Farlight);
            // The needle turns one degree per km/h, negated, so 60 km/h gives -60.
            speedPointer.localEulerAngles = new Vector3(speedPointer.localEulerAngles.x, speedPointer.localEulerAngles.y, -car.speedKMH);
            // 30 degrees per 1000 rpm, so 6000 rpm turns the needle 180 degrees.
            rpmPointer.localEulerAngles = new Vector3(rpmPointer.localEulerAngles.x, rpmPointer.localEulerAngles.y, car.rpm * 0.03f);
            // m_DoubleFlush lights both sides, and each lamp shares its condition with its
            // dashboard arrow, so the two blink together.
            leftIndicator.gameObject.SetActive((isflicker) && (car.m_ForwardLightLeft || car.m_DoubleFlush));
            leftTurnFlare.gameObject.SetActive((isflicker) && (car.m_ForwardLightLeft || car.m_DoubleFlush));
            rightIndicator.gameObject.SetActive((isflicker) && (car.m_ForwardLightRight || car.m_DoubleFlush));
            rightTurnFlare.gameObject.SetActive((isflicker) && (car.m_ForwardLightRight || car.m_DoubleFlush));
            handbrakeIndicator.gameObject.SetActive(car.handbrake > 0f);
            seatbeltIndicator.gameObject.SetActive(car.m_Seatbelt);
        }
    }
    #endregion
}
