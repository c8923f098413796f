/*
 * Writes the account level into a text mesh and shows experience progress within the current level
 * by switching on a matching share of the guage segment objects.
 */
using UnityEngine;

public class Account : MonoBehaviour {
	
	public tk2dTextMesh levelText;
	public GameObject[] guage;
	
	public void Init(){
		LevelUpdate ();
		ExpUpdate ();
	}
	
	private void LevelUpdate(){
		levelText.text = DataManager.Instance.GetAccountData.level.Value.ToString();
	}
	
	private void ExpUpdate(){
		int currentLevel = (int)DataManager.Instance.GetAccountData.level.Value;
		int maxexp = DataManager.Instance.GetMaxExp (currentLevel);
		int currentMaxexp = DataManager.Instance.GetMaxExp (currentLevel - 1);		
		int currentExp = (int)DataManager.Instance.GetAccountData.exp.Value - currentMaxexp;
		
		// At level 1 the method returns early, so the segments keep whatever state they already
		// had.
		if (currentLevel == 1) {
			return;
		}
		
		// With GetMaxExp giving 100 for the previous level and 300 for this one and exp at 200,
		// percent is 100/200 = 0.5, so Lerp over 10 segments lights 5. Lerp clamps, so overshoot
		// lights all segments.
		float percent = (float)currentExp / (float)(maxexp - currentMaxexp);
		int maxCount = (int)Mathf.Lerp (0, guage.Length, percent);
		

		for(int i =0; i< guage.Length; i++){
		

			if(i < maxCount){
				guage[i].SetActive(true);
			}else{
				guage[i].SetActive(false);
			}
		}
	}
}
