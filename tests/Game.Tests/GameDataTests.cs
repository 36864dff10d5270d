using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The boot's data steps: start text from Resources, game text and data tables from the patched local files.
	public class GameDataTests
	{
		[Fact]
		public void BootLoadsShippedDataAndRefusesABrokenFile()
		{
			var packed = Server.DataPacker.PackAll(Repo.Data);
			string local = fcLocalFileManager.GetLocalPath();

			// A broken data file makes the load report failure, as the boot expects.
			File.WriteAllBytes(local + "GameData_Client.bytes", new byte[] { 1, 0, 0, 0, 9, 9 });
			Assert.False(fcSingleton<fcDataManager>.Instance.LoadData());

			// The start text comes from Resources; a key of the game text must not be in it yet.
			fcSingleton<fcGameText>.Instance.ClearTable();
			Assert.True(fcSingleton<fcGameText>.Instance.LoadStartTextTable());
			Assert.Equal("OK", fcSingleton<fcGameText>.Instance.GetText("GT_OK"));

			// What the data patch saves is what the loaders read.
			foreach (var name in new[] { "GameData_Client", "GameText_ENG" })
				fcSingleton<fcLocalFileManager>.Instance.Save(name + ".bytes", Server.DataPacker.Compress(packed[name]), true);
			Assert.True(fcSingleton<fcGameText>.Instance.AppendTextTable());
			Assert.True(fcSingleton<fcDataManager>.Instance.LoadData());
			Assert.True(fcSingleton<fcDataManager>.Instance.LoadGameDataText());

			Assert.Equal(35, fcSingleton<fcDataManager>.Instance.GetDataHandRank(fcE_HAND_RANK_TYPE.Flush).p_attack);
			Assert.Equal(1000L, fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoMission>(3001, fcE_DATAINFO_TYPE.Mission).p_enter_gold);
			Assert.NotNull(fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoShop>(201, fcE_DATAINFO_TYPE.Shop));
			Assert.Equal("Flush", fcSingleton<fcGameText>.Instance.GetText("GT_HandRank_Flush"));
		}
	}
}
