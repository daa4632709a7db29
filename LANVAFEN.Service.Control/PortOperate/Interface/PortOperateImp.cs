/*
 * Base class for pump-like devices, driving a motor through the client handle chosen by OpName.
 * LiquidOperation first positions a pipe with CutPipe, then moves the motor by the given quantity.
 * GoBackOriginalPosition positions the pipe, then returns the mechanism home and polls until the
 * status confirms it. Status arrives as a char array, and fixed indices flag the end point and the
 * pipe positions.
 */
using System;
using System.Threading;
using Polly;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate.Interface;

public abstract class PortOperateImp
{
    protected readonly OptClient _client;

    protected string OpName { get; set; }

    public PortOperateImp(OptClient optClient)
    {
	_client = optClient;
    }

    /// <summary>
    ///     液体加注操作
    /// </summary>
    public virtual bool LiquidOperation(string pipeName, long quantity)
    {
	CutPipe(pipeName);
	return MotorWrite(quantity);
    }

    /// <summary>
    ///     回溯机构位置
    /// </summary>
    public virtual void GoBackOriginalPosition(string pipeName)
    {
	CutPipe(pipeName);
	GoBack();
    }

    public bool ArriveEndPoint()
    {
	var d = Read();
	if (d == null || d.Length == 0) return false;

	// A '0' at status index 2 means the end point is reached. A null or empty read counts as not
	// reached.
	return d[2].Equals('0');
    }

    protected char[] Read()
    {
	var d = new PortArgs { TypeName = OpName };
	var ret = _client.Factory(OpName).Read(d) as char[];
	return ret;
    }

    protected virtual void CutPipe(string pipeName)
    {
	var arr = Read();
	// If the status read is empty, positioning is skipped entirely.
	if (arr == null || arr.Length == 0) return;

	OptPipe(() =>
	{
	    var read = Read();
	    if (read == null || read.Length == 0)
	    {
		Thread.Sleep(1000);
		return false;
	    }

	    // "In" checks status index 5 and "Out" checks index 6 for '0'. Any other name returns
	    // false.
	    switch (pipeName)
	    {
		case "In":
		    return read[5].Equals('0');
		case "Out":
		    return read[6].Equals('0');
		default:
		    return false;
	    }
	});
    }

    protected void OptPipe(Func<bool> func)
    {
	// If the check already passes, nothing is written.
	var r = func.Invoke();
	//位置正确
	if (r) return;

	//到达上一个位置
	var m = new PortArgs { TypeName = OpName, WriteWay = WriteWay.MotorForward };
	bool flag;
	do
	{
	    flag = _client.Factory(OpName).Write(m);
	    Thread.Sleep(1000);
	} while (!flag);

	// After each false result, this calls MotorWrite(-100) and reruns func. It returns only once
	// func yields true.
	Policy
	    .HandleResult<bool>(arg => arg.Equals(false))
	    .RetryForever(_ =>
		{
		    //后退少许
		    MotorWrite(-100);
		}
	    )
	    .Execute(func);

	//上位机收到到达信号后，继续上升导管搅拌
	m.WriteWay = WriteWay.LiftingStartStir;
	do
	{
	    flag = _client.Factory(OpName).Write(m);
	    Thread.Sleep(1000);
	} while (!flag);
    }

    protected bool MotorWrite(long distance)
    {
	var m = new PortArgs { TypeName = OpName, WriteWay = WriteWay.Motor, Distance = distance };
	var ret = _client.Factory(OpName).Write(m);

	int n;
	switch (OpName)
	{
	    case "SilverSulfate":
		n = 300;
		break;
	    default:
		n = 500;
		break;
	}

	// Uses integer division. For example, 50000/20000 = 2, and 2×500 gives a 1000 ms wait. Any
	// distance under 20000, including -100, waits 0 ms.
	Thread.Sleep((int)(Math.Abs(distance) / 20000 * n));
	return ret;
    }

    private void GoBack()
    {
	var m = new PortArgs { TypeName = OpName, WriteWay = WriteWay.GoBack };
	bool flag;
	do
	{
	    flag = _client.Factory(OpName).Write(m);
	    Thread.Sleep(2000);
	} while (!flag);

	//检测原位
	do
	{
	    var d = Read();
	    if (d == null || d.Length == 0)
	    {
		Thread.Sleep(1000);
		flag = false;
		continue;
	    }

	    // Polls until status index 2 reads '0', the same check ArriveEndPoint uses.
	    flag = d[2].Equals('0');
	} while (!flag);
    }
}
