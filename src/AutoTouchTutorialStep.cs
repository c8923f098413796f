/*
 * Tutorial step that waits for a named scene object and moves it under this step's transform,
 * above the tutorial overlay. It then sizes the shared touch input to the object and clicks the
 * object for the player. The coroutine looks the object up every frame until GameObject.Find
 * returns it, so the step stalls while the object is absent or inactive. StepOut undoes the move
 * with the parent and position saved here and removes the click handler.
 */
using UnityEngine;
using System.Collections;

public class AutoTouchTutorialStep : BaseTutorialStep
{
    Transform prevParent;
    Vector3 prevPos;
    public string objectName;    
    GameObject targetObject;
    public bool isPopupUI;
    public bool showBlockBox = true;    

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        StartCoroutine(StepCoroutine());
    }

    IEnumerator StepCoroutine()
    {
        targetObject = GameObject.Find(objectName);
        while (targetObject == null)
        {
            yield return 0;
            targetObject = GameObject.Find(objectName);
        }

        gameTutorial.input.gameObject.SetActive(true);        
        gameTutorial.blockBox.SetActive(showBlockBox);        

        if (targetObject == null || targetObject.transform == null)
        {
            Debug.LogError(objectName  + " - if (targetObject == null)" );
        }

        prevPos = targetObject.transform.position;        
        prevParent = targetObject.transform.parent;        
        Vector3 pos = targetObject.transform.position;        

        // For objects that are not popup UI, the x position is shifted by the popup camera's x
        // position.
        if (isPopupUI == false)
        {            
            pos.x += PopupManager.Instance.camera.transform.position.x;            
            
        }
        // The target is placed 30 above this step's z and the touch input 10 below it, so the
        // input is 40 lower on z than the target.
        pos.z = transform.position.z + 30;        
        targetObject.transform.position = pos;        
        targetObject.transform.parent = transform;        
        // The input's BoxCollider2D takes the size of the target's 3D collider bounds, or else its
        // 2D collider bounds; with neither, the size is left as it was.
        if (targetObject.collider != null)
        {            
            ((BoxCollider2D)gameTutorial.input.collider2D).size = targetObject.collider.bounds.size;            
        }
        else if (targetObject.collider2D != null)
        {            
            ((BoxCollider2D)gameTutorial.input.collider2D).size = targetObject.collider2D.bounds.size;        
        }        
        pos.z = transform.position.z - 10;        
        gameTutorial.input.transform.position = pos;
        gameTutorial.touchImg.transform.position = pos;
        gameTutorial.input.OnClick += OnClick;

        // The target is clicked at once instead of waiting for a tap; onEnd inside OnClick
        // advances the tutorial, which calls StepOut.
        OnClick();
        yield return 0;
    }

    /// <summary>
    /// Passes the tap on to the target's tk2dUIItem and ends the step, so the target must carry
    /// that component.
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
    }
}
