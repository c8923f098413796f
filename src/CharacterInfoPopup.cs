/*
 * Popup wrapper that passes its first init argument to CharacterInfoManager.Init. On Render it
 * redraws the manager and the property button, then tells the optional description handler which
 * index was shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class CharacterInfoPopup : BasePopup
{

    public delegate void OnHandler(int index);

    public CharacterInfoManager infoManager;

    List<int> pilotIndexList;
    public List<int> PilotIndexList { get { return pilotIndexList; } set { pilotIndexList = value; } }

    OnHandler onHandler = null;

    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params System.Object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);
        // The first extra argument must be an int; it becomes the property button's index.
        infoManager.Init((int)arg[0]);
    }

    public void DelegateDescription(OnHandler handler)
    {
        onHandler = handler;
    }

    public void Render(int index)
    {
        UnityEngine.Debug.Log("这里221");
        infoManager.Render(index);
        infoManager.propertyButton.Render(index);
        if (onHandler != null)
        {           
            onHandler(index);
        }
    }

    public override void OnCancel()
    {
        base.OnCancel();
        
        infoManager.ReleaseProjectile();
    }
}
