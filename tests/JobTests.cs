using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job (GAPS §6), through the scene as the example lays it out.
public class JobTests {
	static T Find<T> () where T : Object {
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	static void Load (int season, int show) {
		PlayerPrefs.DeleteAll();
		GameScene.Load(season, show);
	}

	[Fact]
	public void SeasonsLoadWithTheirProgressQueries () {
		Load(1, 2);
		ShowDataManager showDataManager = Find<GameDataManager>().showDataManager;
		SeasonData season = showDataManager.GetSeasonData(3);
		Assert.NotNull(season.GetShow(10));
		Assert.Equal(0, season.NumSeasonComplete());
		ShowData show = showDataManager.GetShowData(1, 2);
		Assert.Equal(ShowDataRank.Gold, show.GetRank(show.PointForGold));
		Assert.Equal(ShowDataRank.Silver, show.GetRank(show.PointForGold - 1));
	}
}
