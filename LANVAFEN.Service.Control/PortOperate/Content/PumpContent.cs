/*
 * Maps five fixed pump names to one PortOperateImp each, all built on the same OptClient, and
 * hands them out by name.
 */
using System;
using System.Collections.Concurrent;
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate.Content;

public class PumpContent
{
    private readonly ConcurrentDictionary<string, PortOperateImp> _pumpContents;

    public PumpContent(OptClient client)
    {
	_pumpContents = new ConcurrentDictionary<string, PortOperateImp>();
	_pumpContents.TryAdd("PotassiumDichromate_Low", new PotassiumDichromateLowOperate(client));
	_pumpContents.TryAdd("PotassiumDichromate_High", new PotassiumDichromateHighOperate(client));
	_pumpContents.TryAdd("FAS_Low", new FasLowOperate(client));
	_pumpContents.TryAdd("FAS_High", new FasHighOperate(client));
	_pumpContents.TryAdd("SilverSulfate", new SilverSulfateOperate(client));
    }

    /// <summary>
    /// Every call for a given name returns the same instance, so all callers share it.
    /// </summary>
    public PortOperateImp Factory(string pumpName)
    {
	if (_pumpContents.TryGetValue(pumpName, out var content)) return content;

	// An unknown name throws ArgumentNullException, with the requested name as the parameter name.
	throw new ArgumentNullException(pumpName);
    }
}
