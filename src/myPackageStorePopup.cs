/*
 * Store popup with two tabs. Ray_Button shows the ray panel and Jue_Button the other one; each
 * swaps which button and label objects are active. Start opens on the ray tab.
 */
using UnityEngine;
using System;

public class myPackageStorePopup : BasePopup {


    public GameObject PropertyShopPopup_Ray;
    public GameObject PropertyShopPopup;

    public GameObject Ray_Btn;
    public GameObject Jue_Btn;

    public GameObject Ray_Text;
    public GameObject Jue_Text;


    //比例值，用来比较放大缩小。
    Vector3 Original = new Vector3(1.3f, 1.3f, 1.3f);
    Vector3 Change = new Vector3(1.5f, 1.5f, 1.5f);

    public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);
    }

    // Use this for initialization
    void Start () {
        // Same state as Ray_Button, so the popup opens on the ray tab.
        PropertyShopPopup_Ray.SetActive(true);
        PropertyShopPopup.SetActive(false);

        Ray_Btn.SetActive(true);
        Jue_Btn.SetActive(false);
        Ray_Text.SetActive(false);
        Jue_Text.SetActive(true);
    }
	



    //监听关闭形式
    public void myOnCancel()
    {
        base.OnCancel();
    }





    public void Ray_Button()
    {
        PropertyShopPopup_Ray.SetActive(true);
        PropertyShopPopup.SetActive(false);

        Ray_Btn.SetActive(true);
        Jue_Btn.SetActive(false);
        Ray_Text.SetActive(false);
        Jue_Text.SetActive(true);
    }
    public void Jue_Button()
    {
        // Mirror of Ray_Button: every one of the six objects flips. Both methods must be changed
        // together when objects are added.
        PropertyShopPopup_Ray.SetActive(false);
        PropertyShopPopup.SetActive(true);

        Ray_Btn.SetActive(false);
        Jue_Btn.SetActive(true);
        Ray_Text.SetActive(true);
        Jue_Text.SetActive(false);
    }




}
