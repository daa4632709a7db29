/*
 * Carries a status code, a message and a list of result objects.
 */
using System.Collections.Generic;

namespace LANVAFEN.Service.Model.Control
{
    /// <summary>
    /// 响应数据
    /// </summary>
    public class ResponseData
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public List<object> Data { get; set; }

        public ResponseData()
        {
            // Starts empty, so callers can add items without a null check.
            Data = new List<object>();
        }
    }
}
