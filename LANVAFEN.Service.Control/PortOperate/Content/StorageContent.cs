/*
 * Maps ten fixed device names to one StorageOperateImp each, all built on the same OptClient, and
 * returns them through Factory.
 */
using System;
using System.Collections.Concurrent;
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate.Content;

public class StorageContent
{
    private readonly ConcurrentDictionary<string, StorageOperateImp> _storages;

    public StorageContent(OptClient client)
    {
	_storages = new ConcurrentDictionary<string, StorageOperateImp>();
	_storages.TryAdd("Timer", new TimerOperate(client));
	_storages.TryAdd("DripNozzle", new DripNozzleOperate(client));
	_storages.TryAdd("SilverSulfatePipe", new SilverSulfatePipeOperate(client));
	_storages.TryAdd("Mercury", new MercuryOperate(client));
	_storages.TryAdd("Water", new WaterOperate(client));
	_storages.TryAdd("Indicator", new IndicatorOperate(client));
	_storages.TryAdd("SampleFan", new SampleFanOperate(client));
	_storages.TryAdd("DissolveFan", new DissolveFanOperate(client));
	_storages.TryAdd("LiquidStir", new LiquidStirOperate(client));
	_storages.TryAdd("TitrationStir", new TitrationStirOperate(client));
    }

    /// <summary>
    /// Every call for a given name returns the same stored instance. The parameter is named
    /// pumpName, but lookup uses the storage names above.
    /// </summary>
    public StorageOperateImp Factory(string pumpName)
    {
	if (_storages.TryGetValue(pumpName, out var content)) return content;

	// An unknown name throws ArgumentNullException, with that name as the parameter name.
	throw new ArgumentNullException(pumpName);
    }
}
