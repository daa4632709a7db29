/*
 * Creates an instance and hides it behind an interface-only Castle proxy. Every call on the proxy
 * goes to an InterceptorImp, which receives the instance, the method name and the arguments and
 * supplies the return value.
 */
using Castle.DynamicProxy;
using LANVAFEN.Service.Common.Interface;
using System;
using System.Linq;

namespace LANVAFEN.Service.Common.Interface
{
    /// <summary>
    /// 代理拦截接口
    /// </summary>
    public interface InterceptorImp
    {
        object Invoke(object @object, string method, object[] parameters);
    }
}

namespace LANVAFEN.Service.Common.Proxy
{
    /// <summary>
    /// 创建类型的实例，并返回实现其接口的代理；每次调用都交给拦截器
    /// </summary>
    public static class Proxy
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public static object NewProxyInstance(Type type, InterceptorImp interceptor)
        {
            // The type needs a public parameterless constructor and at least one interface;
            // otherwise interfaces[0] throws.
            var target = Activator.CreateInstance(type);
            var interfaces = type.GetInterfaces();
            return Generator.CreateInterfaceProxyWithoutTarget(interfaces[0], interfaces.Skip(1).ToArray(), new Forward(target, interceptor));
        }

        private class Forward : IInterceptor
        {
            private readonly object _target;
            private readonly InterceptorImp _interceptor;

            public Forward(object target, InterceptorImp interceptor)
            {
                _target = target;
                _interceptor = interceptor;
            }

            public void Intercept(IInvocation invocation)
            {
                // Only the method name is passed, so overloads look alike to the interceptor. The
                // instance is never called unless the interceptor calls it.
                invocation.ReturnValue = _interceptor.Invoke(_target, invocation.Method.Name, invocation.Arguments);
            }
        }
    }
}
