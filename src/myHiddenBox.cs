/*
 * Tutorial step that runs the base step entry and then disables the box collider of the scene
 * object named UITouchSlide, if that object is found.
 */
using UnityEngine;
using System;

public class myHiddenBox : BaseTutorialStep {

    GameObject mUITouchSlide;
    public override void StepIn(Action endDelegate)
    {
        base.StepIn(endDelegate);
        Hide();
    }


    public void Hide()
    {
        Debug.Log("这里2");
        GameObject UITouchSlide = GameObject.Find("UITouchSlide");
        mUITouchSlide = UITouchSlide;
        if (mUITouchSlide != null)
        {
            mUITouchSlide.GetComponent<BoxCollider>().enabled = false;
            Debug.Log("成功隐藏");
        }
    }





}
