/*
 * Scene UI access point published as a static instance in Start. It shows tip text, holds the
 * power bar that other scripts change, and toggles the thanks panel, tracking its state in
 * isAlert.
 */
using UnityEngine;

public class RunningUIManager : MonoBehaviour 
{
    // 属性
    public UILabel Label;
    public UISlider PowerBar;
    public GameObject UIThanks;
    public UIButton exitBtn;
    private bool m_isAlert = false;
    public static RunningUIManager instance;

 
    void Start() 
    {
        // Other scripts reach this object through instance, which stays null until Start runs.
        instance = this;
        // EventDelegate finds exitClick by name, so renaming the method breaks the button.
        exitBtn.onClick.Add(new EventDelegate(this, "exitClick"));
    }

    private void exitClick()
    {
        Application.Quit();
    }


    public void SetTipContent(string content)
    {
        Label.text = content;
    }


    public bool isAlert
    {
        get { return m_isAlert;  }
    }



    public void AlertThanks()
    {
        m_isAlert = true;
        UIThanks.SetActive(true);
    }


    public void CloseAlert()
    {
        m_isAlert = false;
        UIThanks.SetActive(false);
    }

}
