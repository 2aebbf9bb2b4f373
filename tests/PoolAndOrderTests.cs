/*
 * Covers the object pool and the sorted fleet order, with parallel test runs turned off for the
 * whole assembly because these tests share static state. The pool test makes an inactive prefab
 * carrying a SphereCollider and a Blastzone, then checks that an instance given back is handed out
 * again for the same prefab with its Blastzone reset. The order test checks playerIndexOrder
 * against ship designations and names.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PoolAndOrderTests
{
	static GameObject Prefab( string name )
	{
		GameObject prefab = new GameObject(name);
		prefab.AddComponent<SphereCollider>();
		prefab.AddComponent<Blastzone>();
		prefab.SetActive(false);
		return prefab;
	}

	[Fact]
	public void InstanceGivenBackIsReusedForItsPrefabAndStartsAgain()
	{
		Host host = Scenes.Build();
		GameObject prefab = Prefab("blast");
		GameObject first = ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity);
		host.Frame();
		Blastzone blast = first.GetComponent<Blastzone>();
		blast.collisionvolume.radius = 2f;
		blast.expand = true;
		// Giving the instance back deactivates it, and the next request for the same prefab
		// returns that object at the new position; one frame later the radius is back to 0.01 and
		// expand is false.
		ObjectPoolManager.DestroyPooled(first);
		Assert.False(first.activeSelf);
		GameObject again = ObjectPoolManager.CreatePooled(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity);
		Assert.Same(first, again);
		Assert.True(again.activeSelf);
		Assert.Equal(2f, again.transform.position.y);
		host.Frame();
		Assert.Equal(0.01f, blast.collisionvolume.radius);
		Assert.False(blast.expand);
		// A different prefab gets its own object, and so does a second request while the pooled
		// one is in use.
		Assert.NotSame(first, ObjectPoolManager.CreatePooled(Prefab("other"), Vector3.zero, Quaternion.identity));
		Assert.NotSame(first, ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void ShipIndexOrderPutsCapitalShipsFirstAlphabeticallyAndEmptySlotsLast()
	{
		Host host = Scenes.NewCampaign("Camp1");
		DynamicCampaign dc = host.dc;
		string[] names = new string[20];
		for ( int i = 0; i < 20; i++ ) {
			int slot = dc.playerIndexOrder[i];
			names[i] = dc.playerDatabaseShipData[dc.playerShipClasses[slot]].shipDesignation + " " + dc.playerDatabaseShipData[dc.playerShipClasses[slot]].instancesInClass[dc.playerShipInstances[slot]];
		}
		Assert.Equal(new[]{ "BB Arden", "BB Belden", "BB Falden", "BC Marden" }, names[0..4]);
		// Indexes 20 and 39, past the 20 starting ships, are expected to hold -1.
		Assert.Equal(-1, dc.playerIndexOrder[20]);
		Assert.Equal(-1, dc.playerIndexOrder[39]);
	}
}
