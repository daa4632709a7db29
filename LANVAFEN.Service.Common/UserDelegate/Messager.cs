/*
 * Routes a value to every receiver registered under a key, in registration order, on the sender's
 * thread. Each key's list is locked per access.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace LANVAFEN.Service.Common.UserDelegate
{
    /// <summary>
    /// 消息中心：按键将值交给注册的接收者
    /// </summary>
    public static class Messager
    {
        private static readonly ConcurrentDictionary<string, List<Action<object>>> Receivers = new ConcurrentDictionary<string, List<Action<object>>>();

        public static void Register(string key, Action<object> receiver)
        {
            var list = Receivers.GetOrAdd(key, _ => new List<Action<object>>());
            lock (list) list.Add(receiver);
        }

        public static void Send(string key, object value = null)
        {
            if (!Receivers.TryGetValue(key, out var list)) return;
            Action<object>[] receivers;
            // The list is copied under the lock and run outside it, so a receiver may register
            // others. An exception skips the remaining receivers and reaches the sender.
            lock (list) receivers = list.ToArray();
            foreach (var receiver in receivers) receiver(value);
        }
    }
}
