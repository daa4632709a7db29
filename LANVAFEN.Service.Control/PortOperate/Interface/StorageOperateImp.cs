/*
 * Base class for switched devices. Start and Stop each send one write, OpenDianCurrent or
 * ShutDownCurrent, through the handle chosen by OpName. Each passes reserve along and returns the
 * write's result.
 */
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate.Interface;

public abstract class StorageOperateImp
{
    protected readonly OptClient Client;

    protected string OpName { get; set; }

    protected StorageOperateImp(OptClient client)
    {
	Client = client;
    }

    public virtual bool Start(object reserve = null)
    {

	var d = new PortArgs { WriteWay = WriteWay.OpenDianCurrent, TypeName = OpName, Reserve = reserve };
	return Client.Factory(OpName).Write(d);
    }

    public virtual bool Stop(object reserve = null)
    {
	var d = new PortArgs { WriteWay = WriteWay.ShutDownCurrent, TypeName = OpName, Reserve = reserve };
	return Client.Factory(OpName).Write(d);
    }
}
