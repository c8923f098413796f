/*
 * Scene-wide singleton that controls the loading overlay and the camera object. Awake registers
 * the instance and hides itself. ShowLoading resets the percent, and SetLoadingPercent adds to it,
 * so calls must come in that order.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake. Before that, Instance returns null.
	/// </summary>
	private static CameraManager instance;
	public static CameraManager Instance{
		get{
			return instance;
		}
	}

	public GameObject	loading;
	public GameObject loadingBar;
    public GameObject camera;
    public tk2dTextMesh loadingPercentText;
	public tk2dTextMesh headPhoneText;

	float currentLoadingPercent = 0;
	
	void Awake()
	{
		instance = this;
		
		gameObject.SetActive(false);
		
		if(loading != null)
			loading.SetActive(false);
	}

	#region CameraRelated
	/// <summary>
	/// Hiding the camera is ignored while the loading overlay is active. Showing it always works.
	/// </summary>
	public void ShowCamera(bool show)
	{
        if (loading.activeSelf && !show)
        {
            return;
        }

        camera.SetActive(show);
	}
    #endregion

    #region LoadingRelated
    /// <summary>
    /// The percent is reset to 0 every time, whether the overlay is being shown or hidden. With
    /// cameraOff false the camera keeps its current state.
    /// </summary>
    public void ShowLoading(bool show, bool cameraOff = true)
	{
		if(loading != null)
		{
			loading.SetActive(show);
			
			currentLoadingPercent = 0;
			SetLoadingPercent(currentLoadingPercent);

			headPhoneText.text = DataManager.Instance.GetString("ST_SOUND_INFO__0000001");
		}
		
		gameObject.SetActive(show);
		
		if(cameraOff)
			camera.SetActive(show);
	}

	/// <summary>
	/// The argument is added to the current value, which is capped at 100. The bar's x scale runs
	/// from 0 to 30; for example, 50% gives 15. A zero value is drawn at scale 1 so the bar stays
	/// visible.
	/// </summary>
	public void SetLoadingPercent(float percent)
	{
		currentLoadingPercent += percent;
		
		if(currentLoadingPercent > 100)
			currentLoadingPercent = 100;
		
		loadingPercentText.text = ((int)currentLoadingPercent).ToString() + "%";
		
		if(loadingBar != null)
		{
			Vector3 scale = loadingBar.transform.localScale;
			scale.x = (currentLoadingPercent * 30) / 100f;
			if(scale.x <= 0) scale.x = 1;
			
			loadingBar.transform.localScale = scale;
		}
	}
    #endregion
}
