/*
 * Step that activates or deactivates a named object and then ends. Without rootName it searches
 * the scene, waiting frame by frame only when enabling. With rootName it searches the root's
 * children, inactive ones included.
 */
using UnityEngine;
using System.Collections;

public class UIEnableStep : BaseTutorialStep
{
    public string rootName;
    public string objectName;
    public bool enable;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);

        if (string.IsNullOrEmpty(rootName))
        {
            StartCoroutine(StepCoroutine());
        }
        else
        {
            GameObject root = GameObject.Find(rootName);
            // A missing root gives an empty list, which leads to the log below, and the step still
            // ends.
            Transform[] lstTrans = root != null ? root.GetComponentsInChildren<Transform>(true) : new Transform[0];
            GameObject targetObject = null;
            // The loop does not stop at a match, so when several objects share the name the last
            // one found is used; the root itself is included.
            for (int i = 0; i < lstTrans.Length; ++i)
            {
                if (lstTrans[i].name == objectName)
                {
                    targetObject = lstTrans[i].gameObject;
                }
            }

            if (targetObject != null)
            {
                targetObject.SetActive(enable);
            }
            else
            {
                Debug.Log("????");
            }

            onEnd();
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so when disabling, an object that is missing or
    /// already inactive is left alone and the step ends at once.
    /// </summary>
    IEnumerator StepCoroutine()
    {
        GameObject targetObject = GameObject.Find(objectName);
        while (targetObject == null && enable)
        {
            yield return 0;
            targetObject = GameObject.Find(objectName);
        }

        if (targetObject != null)
        {
            targetObject.SetActive(enable);
        }

        onEnd();
    }

    /// <summary>
    /// Empty, so the bubble is not hidden when this step ends.
    /// </summary>
    public override void StepOut()
    {
    }
}
