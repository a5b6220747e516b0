/*
 * Owns the nine player data stores and drives their lifecycle. OnInit first constructs every store
 * and then initialises each one in a fixed order; OnUpdate and OnRelease forward to them in that
 * same order.
 */
using UnityEngine;

public class DataManager : IManager
{
	public SignData signData;
	public CapitalData capitalData;
	public PlayerData playerData;
	public StageData stageData;
	public TaskData taskData;
	public BagData bagData;
	public StoreData storeData;
	public RoleData roleData;
	public SupplyData supplyData;

	public override void OnInit()
	{
		signData = new SignData();
		capitalData = new CapitalData();
		playerData = new PlayerData();
		stageData = new StageData();
		taskData = new TaskData();
		bagData = new BagData();
		storeData = new StoreData();
		roleData = new RoleData();
		supplyData = new SupplyData();

		// Every store is constructed before any OnInit runs. If one store's init reads a sibling
		// through the facade's dataMng, that sibling already exists.
		signData.OnInit();
		capitalData.OnInit();
		playerData.OnInit();
		stageData.OnInit();
		taskData.OnInit();
		bagData.OnInit();
		storeData.OnInit();
		roleData.OnInit();
		supplyData.OnInit();
	}

	public override void OnUpdate()
	{
		signData.OnUpdate();
		capitalData.OnUpdate();
		playerData.OnUpdate();
		stageData.OnUpdate();
		taskData.OnUpdate();
		bagData.OnUpdate();
		storeData.OnUpdate();
		roleData.OnUpdate();
		supplyData.OnUpdate();
	}

	public override void OnRelease()
	{
		signData.OnRelease();
		capitalData.OnRelease();
		playerData.OnRelease();
		stageData.OnRelease();
		taskData.OnRelease();
		bagData.OnRelease();
		storeData.OnRelease();
		roleData.OnRelease();
		supplyData.OnRelease();
	}
}
