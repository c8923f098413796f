/*
 * Step that highlights a named object and waits for the player to tap it. The object is moved
 * under this step above the overlay, the shared touch input is sized to it, and a tap is passed on
 * as a simulated click that ends the step. The coroutine waits first for the object to exist and
 * then for it to be active. The three Vector3 fields offset the target, the hand image and the
 * touch input from the target's position, and StepOut puts the target back under its old parent at
 * its old position.
 */
using UnityEngine;
using System.Collections;

public class UITouchTutorialStep : BaseTutorialStep
{
    Transform prevParent;
    Vector3 prevPos;
    Vector3 SprevPos;
    public string objectName;
    GameObject targetObject;

    public bool isPopupUI;
    public Vector3 myVector3;
    public Vector3 myInput;
    public Vector3 mytargetObject;
    public bool showBlockBox = true;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        // Input and hand image are shown before the target is found, so they stay where they were
        // until the coroutine places them.
        gameTutorial.input.gameObject.SetActive(true);
        gameTutorial.touchImg.SetActive(true);
        StartCoroutine(StepInCoroutine());
    }

    IEnumerator StepInCoroutine()
    {
        targetObject = GameObject.Find(objectName);
        while (targetObject == null)
        {
            yield return 0;
            targetObject = GameObject.Find(objectName);
        }

        while (!targetObject.gameObject.activeSelf)
        {
            yield return 0;
        }

        gameTutorial.blockBox.SetActive(showBlockBox);
        prevPos = targetObject.transform.position;
        prevParent = targetObject.transform.parent;
        // The local scale is saved before reparenting and written back afterwards, because
        // changing the parent keeps the world scale and would otherwise change the local scale.
        SprevPos = targetObject.transform.localScale;
        Debug.Log("prevPos.." + prevPos);
        Vector3 pos = targetObject.transform.position;
        if (isPopupUI == false)
        {
            pos.x += PopupManager.Instance.camera.transform.position.x;
        }
        // The target takes this step's z, while the input and hand image are placed 15 lower on z.
        pos.z = transform.position.z;
        targetObject.transform.position = pos + mytargetObject;
        targetObject.transform.parent = transform;
        
        targetObject.transform.localScale = SprevPos;
        // The input's collider takes the size of the target's 3D collider bounds, or else its 2D
        // bounds.
        if (targetObject.collider != null)
        {
            ((BoxCollider2D)gameTutorial.input.collider2D).size = targetObject.collider.bounds.size;
        }
        else if (targetObject.collider2D != null)
        {
            ((BoxCollider2D)gameTutorial.input.collider2D).size = targetObject.collider2D.bounds.size;
        }

        pos.z = transform.position.z - 15;
        gameTutorial.input.transform.position = pos;
        gameTutorial.touchImg.transform.position = pos;
        gameTutorial.touchImg.transform.position = new Vector3(myVector3.x + pos.x, myVector3.y + pos.y, pos.z);
        gameTutorial.input.transform.position = myInput + pos;
        gameTutorial.input.OnClick += OnClick;
        yield return 0;
    }

    /// <summary>
    /// Needs a tk2dUIItem on the target; onEnd leads to StepOut, which removes this handler.
    /// </summary>
    public void OnClick()
    {
        tk2dUIItem uiItem = targetObject.GetComponent<tk2dUIItem>();
        uiItem.SimulateClick();

        onEnd();
    }

    public override void StepOut()
    {
        base.StepOut();
        gameTutorial.blockBox.SetActive(true);
        gameTutorial.input.OnClick -= OnClick;
        targetObject.transform.parent = prevParent;
        targetObject.transform.position = prevPos;
        gameTutorial.input.gameObject.SetActive(false);
        gameTutorial.touchImg.SetActive(false);
        gameTutorial.yindaoshou.SetActive(false);
    }
}
