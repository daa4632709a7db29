/*
 * Opens or closes the claw on the route steps Mani_Loosen and Mani_Grab. When grab feedback is
 * enabled in config, it also checks the claw's Judge reading. The static
 * MotorZOperate.AxisZdownOrUp flag, set by the Z-axis step that ran before, picks the path. When
 * the flag is true the grab only checks feedback; when it is false the grab closes the claw and
 * retries through Polly. A failed grab opens the claw and sends getCupError with the task through
 * Messager.
 */
using Polly;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.Route;
using LANVAFEN.Service.Model.Control;
using System;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class ManiOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string OpName = "Mani";
        #endregion


        #region  02  公共方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {

            var res = false;

            var portArgs = new PortArgs
            {
                TypeName = OpName,
            };

            //下降开爪
            switch (data.Task.RouteStep)
            {
                case "Mani_Loosen":
                    portArgs.WriteWay = WriteWay._0手动;
                    res = data.Client.Factory(OpName).Write(portArgs);
                    break;

                case "Mani_Grab":

                    // With the flag true and feedback on, the step returns the Judge reading
                    // directly. This path skips the close write and the trailing 10 ms sleep.
                    if (MotorZOperate.AxisZdownOrUp && DataCentre.GetConfig.ManiGrabFeedBack)
                    {
                        portArgs.ReadWay = "Judge";
                        var maniGrabFeedback = Convert.ToBoolean(data.Client.Factory(OpName).Read(portArgs));

                        //如果反馈为false，则松开机械爪并通知抓取失败
                        if (!maniGrabFeedback)
                        {
                            portArgs.WriteWay = WriteWay._0手动;
                            res = data.Client.Factory(OpName).Write(portArgs);
                            Messager.Send("getCupError", data.Task);
                        }
                        return maniGrabFeedback;
                    }

                    // Closing is WriteWay._1自动 and opening is WriteWay._0手动.
                    portArgs.WriteWay = WriteWay._1自动;
                    res = data.Client.Factory(OpName).Write(portArgs);

                    // Polly retries while Execute returns false, up to 3 retries, for 4 Judge
                    // reads in all. Before each retry, onRetry reopens and recloses the claw and
                    // stores the retry number in judgeValue. Only on the last attempt, when
                    // judgeValue is 3, does a false reading open the claw and send getCupError.
                    // For example, readings false, false, true return true after two re-grabs. res
                    // ends as the last Judge reading, so the write results inside the callbacks do
                    // not decide the return value.
                    if (!MotorZOperate.AxisZdownOrUp && DataCentre.GetConfig.ManiGrabFeedBack)
                    {
                        var judgeValue = 0;
                        Polly.Policy
                            .HandleResult<bool>(Arg => Arg.Equals(false))
                            .Retry(3, (resultArg, retryCount) =>
                            {
                                judgeValue = retryCount;
                                portArgs.WriteWay = WriteWay._0手动;
                                res = data.Client.Factory(OpName).Write(portArgs);
                                portArgs.WriteWay = WriteWay._1自动;
                                res = res && data.Client.Factory(OpName).Write(portArgs);
                            })
                            .Execute(() =>
                            {
                                portArgs.ReadWay = "Judge";
                                var judge = Convert.ToBoolean(data.Client.Factory(OpName).Read(portArgs));
                                //返回true则继续往下执行，返回false则开爪，需要从新抓

                                if (judgeValue.Equals(3) && !judge)
                                {
                                    portArgs.WriteWay = WriteWay._0手动;
                                    res = data.Client.Factory(OpName).Write(portArgs);

                                    Messager.Send("getCupError", data.Task);
                                }
                                res = judge;
                                return judge;
                            });

                    }

                    // Without feedback checking, the result is the success of the close write.
                    break;
                default:
                    res = false;
                    break;
            }
            // Every path except the early feedback return, including an unknown step returning
            // false, pauses 10 ms before returning.
            System.Threading.Thread.Sleep(10);
            return res;
        }
        #endregion


    }
}
