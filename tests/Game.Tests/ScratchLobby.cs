using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchLobby
{
	readonly ITestOutputHelper output;
	public ScratchLobby(ITestOutputHelper output) { this.output = output; }

	static void Click(Component target, string method)
	{
		tk2dUIItem button = new GameObject(method).AddComponent<tk2dUIItem>();
		button.sendMessageTarget = target.gameObject;
		button.SendMessageOnClickMethodName = method;
		button.SimulateClick();
	}

	void Log(int n) { foreach (string l in EngineHost.LogLines.Skip(n)) output.WriteLine(l); }

	[Fact]
	public void Scratch()
	{
		Game.Install();
		DataManager dm = Game.StartBehindTitle();
		dm.GetAccountData.tutorialComplete.Value = 9;
		dm.GetAccountData.finishTutorialGame = true;
		dm.GetAccountData.SaveDateTime();
		dm.GetAccountData.SaveMainCharacterSlot(1);
		dm.GetAccountData.clearStageIndex.Value = 2;
		int n = EngineHost.LogLines.Count;
		try {
			EngineHost.Find<TitleScene>().OnStageBtn();
			EngineHost.Step(5);
			MainMenuScene lobby = MainMenuScene.Instance;
			output.WriteLine("step " + dm.GetStepData.inMainMenuStep);
			Click(lobby.upperViewManager, "OnStart");
			EngineHost.Step(2);
			output.WriteLine("step " + dm.GetStepData.inMainMenuStep);
			Click(EngineHost.Find<LowerCenterView>(), "OnStageSelectBtnClick");
			EngineHost.Step(2);
			output.WriteLine("step " + dm.GetStepData.inMainMenuStep + " popup " + PopupManager.Instance.IsOpenPopup("Default"));
			Click(lobby.upperViewManager, "OnBack");
			EngineHost.Step(2);
			output.WriteLine("step " + dm.GetStepData.inMainMenuStep);
			Click(lobby.upperViewManager, "OnSpriteShowControl");
			EngineHost.RunSeconds(3);
			StageStep ss = lobby.stageStepManager.stageStep;
			output.WriteLine("steps " + ss.StepControlList.Count + " sel " + ss.toggleButton.SelectedIndex);
			ss.toggleButton.SelectedIndex = 0;
			Click(lobby.stageStepManager, "OnStageStep");
			EngineHost.RunSeconds(1);
			output.WriteLine("stage " + dm.GetInGameData.stageSelectIndex);
			Click(lobby.stageStepManager.lineEffect, "OnLineEffectEnd");
			EngineHost.RunSeconds(1);
			output.WriteLine("itemshop " + PopupManager.Instance.IsOpenPopup("ItemShop"));
			ItemControl shop = EngineHost.Find<ItemControl>();
			for (int i = 0; i < 3; i++) { shop.toggleGroup.SelectedIndex = i; Click(shop, "OnSkillButtonDown"); Click(shop, "OnSkillButtonUp"); }
			output.WriteLine("jewel " + dm.GetAccountData.jewel.Value + " text " + lobby.upperViewManager.property.myJewel.text);
			Click(shop, "OnGameStart");
			Click(EngineHost.Find<StageInfoPopup>(), "OnOk");
			EngineHost.Step(3);
			output.WriteLine("jewel " + dm.GetAccountData.jewel.Value + " items " + (dm.GetInGameData.buyItemList == null ? "null" : string.Join(",", dm.GetInGameData.buyItemList)) + " info " + PopupManager.Instance.IsOpenPopup("StageInfoPopup") + " shopItem " + dm.GetAccountData.itemData.shopItem[0].Value + " skills " + string.Join(",", shop.skill.Select(x => x.activeSelf)) + " scene " + (EngineHost.Find<GameSceneManager>() != null) + " stage " + dm.GetInGameData.stageSelectIndex);

		} catch (Exception e) { output.WriteLine("THROW " + e); }
		Log(n);
	}
}
