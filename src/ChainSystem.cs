/*
 * Keeps a chain step count, seeded by Init from the account's saved skill count and raised to at
 * least 1; DecreaseChainStep and ResetChainGage write it back and save. Init must run first to
 * cache the managers and chain UI.
 */
using UnityEngine;

public class ChainSystem
{
	public int CurrentChainStep { 
		get { return currentChainStep; }
		set { currentChainStep = value; } 
	}

	private int currentChainStep;
	
	private UnitControlManager unitControlManagerInstance;
	
	private ChainUI chainUI;

	private DataManager datamanagerInstance;
	
	public ChainUI ChainUIObj 
	{
		get{ return chainUI; }
	}

	public ChainSystem()
	{
	}

	public void Init()
	{
		unitControlManagerInstance = UnitControlManager.Instance;
		datamanagerInstance = DataManager.Instance;
		
		currentChainStep = 0;
		
		if( unitControlManagerInstance != null )
		{
			chainUI = UnitControlManager.Instance.chainUI;
		}

		if( datamanagerInstance != null )
		{
			currentChainStep = (int)datamanagerInstance.GetAccountData.skillCount.Value; 
		}

		if( currentChainStep <= 0 )
		{
			currentChainStep = 1;
		}
	}

	public void IncreaseChain( int incerase ) 
	{
		// Not saved here; the new value is stored only by a later decrease or reset.
		currentChainStep += incerase;
	}
	
	public void DecreaseChainStep()
	{
		if( currentChainStep > 0 )
		{
			currentChainStep -= 1;
		}
		
		// Example: step 1 drops to 0 and turns the buy button on; at 0 it stays 0 and turns it on
		// again.
		if( currentChainStep <= 0 ) 
		{ 
			currentChainStep = 0; 
			SetSkillBuyBtn();
		}

		if( datamanagerInstance != null )
		{
			datamanagerInstance.GetAccountData.skillCount.Value = ( uint )currentChainStep;					
			datamanagerInstance.SaveToPlayerPrefabs();  // save to phone
		}	
		
	}

	public void ResetChainGage()
	{
		currentChainStep = 3;

		if( datamanagerInstance != null )
		{
			datamanagerInstance.GetAccountData.skillCount.Value = ( uint )currentChainStep;					
			datamanagerInstance.SaveToPlayerPrefabs();  // save to phone
		}	
	}

	private void SetSkillBuyBtn()
	{
		// Stays null if UnitControlManager was missing during Init.
		if( chainUI == null )
		{
			return;
		}

		chainUI.SetSkillBuyBtn( true );
	}
}
