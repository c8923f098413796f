using UnityEngine;

// [주의] 업데이트 하면 안됨 

public class BasePopup : MonoBehaviour
{
    protected static GameSound gameSound = null;

    protected System.Action onClose;
    protected System.Action onOk;

    // default.
    public virtual void OnEnable()
    {
        PopupManager.Instance.ShowPopupCount++;
    }
    private void OnDisable()
    {
        PopupManager.Instance.ShowPopupCount--;
    }
    //------------------------Function------------------------//
    public virtual void Init(System.Action onOkHandler, System.Action onCloseHandler, params object [] arg)
    {
        onClose = onCloseHandler;
        onOk = onOkHandler;
    }
    
    // 기본 사운드를 초기화 해준다.
    public virtual void SetSound()
    {
        if (gameSound == null)
        {
            gameSound = GameObject.Find("GameSound").GetComponent<GameSound>();
        }
    }
    //------------------------Callback------------------------//

    // 팝업에서 확인 버튼 눌렀을때 호출된다. - 팝업을 닫는다.
    public virtual void OnOk()
    {
        gameObject.SetActive(false);

        if (onOk != null)
            onOk();

        if (PopupManager.Instance.ShowPopupCount == 0)
        {
            PopupManager.Instance.ShowBlockBox(false);
        }
    }
    //팝업에서 확인 버튼 눌렀을때 호출된다. - 팝업을 닫지 않는다.
    public virtual void OnOkNotClose()
    {
        if (onOk != null)
            onOk();

        if (PopupManager.Instance.ShowPopupCount == 0)
        {
            PopupManager.Instance.ShowBlockBox(false);
        }
    }

    // 취소 버튼이 눌러졌을 때.
	public virtual void OnCancel()
	{
        if (gameSound == null)
        {
            this.SetSound();
        }

        gameSound.PlayOneShotAudio("Button_04");			// 버튼 효과음 재생, 

        // 닫기 콜백
        if (onClose != null)
            onClose();

		gameObject.SetActive(false);							// 팝업 제거
        PopupManager.Instance.ShowBlockBox(false);            // 블락박스 제거
    }
}
