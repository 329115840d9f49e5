using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing.Security;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The helpers as the scenes and their callers use them: the object pools, the fader's scene
/// change, the OBB check at the start, and the hidden store keys handed to the receipt validator.</summary>
public class HelperTests : StandInTest
{
	[Fact]
	public void PoolHandsOutIdleObjectsAndGrowsOnlyWhenAllowed()
	{
		if (RunInFreshApp()) return;
		GameObjectPool pool = null;
		Host.Build(() =>
		{
			pool = new GameObject("CoinPool").AddComponent<GameObjectPool>();
			pool.pooledObject = Host.CreatePrefab("Coin");
			pool.amount = 2;
			pool.holderObject = new GameObject("Coins");
		});
		Assert.Equal(2, pool.holderObject.transform.childCount);

		var first = pool.GetPooledObject();
		first.SetActive(true);
		var second = pool.GetPooledObject();
		Assert.NotSame(first, second);
		second.SetActive(true);
		Assert.Null(pool.GetPooledObject());

		first.SetActive(false);
		Assert.Same(first, pool.GetPooledObject());
		first.SetActive(true);
		pool.willGrow = true;
		var grown = pool.GetPooledObject();
		Assert.True(grown.activeSelf);
		Assert.Same(pool.holderObject.transform, grown.transform.parent);
		Assert.Equal(3, pool.amount);
	}

	[Fact]
	public void MultiPoolPicksPrefabsByWeightAndHandsOutByID()
	{
		if (RunInFreshApp()) return;
		Random.InitState(3);
		GameObjectMultiPool pool = null;
		Host.Build(() =>
		{
			pool = new GameObject("CardPool").AddComponent<GameObjectMultiPool>();
			pool.objectsToPool = new[] { ("Gold", 3), ("Bomb", 0), ("Sprint", 1) }
				.Select(p => new GameObjectPoolPropability { gameObject = Host.CreatePrefab(p.Item1), propabilityRatio = p.Item2 }).ToArray();
			pool.amount = 40;
			pool.holderObject = new GameObject("Cards");
		});
		var names = Enumerable.Range(0, 40).Select(i => pool.holderObject.transform.GetChild(i).name).ToList();
		Assert.DoesNotContain("Bomb", names);
		Assert.InRange(names.Count(n => n == "Gold"), 24, 36);
		Assert.Equal(40, names.Count(n => n == "Gold" || n == "Sprint"));

		Assert.Equal("Sprint", pool.GetPooledObject(3).name);
		Assert.Contains(pool.GetPooledObject().name, new[] { "Gold", "Sprint" });
		// A prefab of weight 0 is made only when asked for by its id, and only by a pool that grows.
		Assert.Null(pool.GetPooledObject(2));
		pool.willGrow = true;
		Assert.Equal("Bomb", pool.GetPooledObject(2).name);
		Assert.Equal(41, pool.amount);
	}

	[Fact]
	public void FaderLoadsTheNextSceneAfterItsFadeAndTheNewOneFadesOut()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		var start = Object.FindObjectOfType<StartScreen>();
		Assert.True(Host.StepUntil(() => start.startButton.activeSelf && !start.fader.gameObject.activeSelf, 5f));

		Assert.True(Host.Click(start.startButton.GetComponent<Button>()));
		Assert.True(start.fader.gameObject.activeSelf);
		Host.StepSeconds(0.3f);
		Assert.Equal(Scenes.StartScreenName, Player.SceneName);
		Assert.True(Host.StepUntil(() => Player.OnMap, 1f));
		var fader = LevelSelection.instance.fader;
		Assert.True(fader.gameObject.activeSelf);
		Host.StepSeconds(1f);
		Assert.False(fader.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StartGoesOnOnceTheObbCheckFoundTheMainFile()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		var start = Object.FindObjectOfType<StartScreen>();
		var check = Object.FindObjectOfType<ObbAndPermissionCheck>();
		Host.Step();
		Assert.False(ObbAndPermissionCheck.obbFileNotAvailable);
		Assert.True(Host.StepUntil(() => start.startButton.activeSelf, 2f));
		Assert.False(check.permissionPopup.activeSelf);
		Assert.False(check.permissionDeniedPopup.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HiddenStoreKeysReachTheValidatorUndecodedAndAreRefused()
	{
		if (RunInFreshApp()) return;
		// As the purchase handlers build the validator for a receipt (the unpaid store gives none).
		byte[] google = GooglePlayTangle.Data(), apple = AppleTangle.Data();
		Assert.Empty(google);
		Assert.Empty(apple);
		var validator = new CrossPlatformValidator(google, apple, Application.identifier);
		Assert.Throws<IAPSecurityException>(() => validator.Validate("{\"Store\":\"GooglePlay\"}"));
	}
}
