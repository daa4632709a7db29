/*
 * Success is 0, so an unset ECode reads as Success; Fail, Error and Cache are 1 to 3.
 */
using System;
using System.ComponentModel;

namespace LANVAFEN.Service.Model.EventArgs
{
    public enum ECode
    {
        [Description("成功")]
        Success = 0,
        [Description("失败")]
        Fail,
        [Description("异常")]
        Error,
        [Description("取消")]
        Cache,
    }
}
