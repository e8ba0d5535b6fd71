/*
 * Keeps a process-wide, name-keyed registry of application contexts, with one optional default,
 * and guards every read and write with a single lock.
 */
using System;
using System.Collections.Generic;

namespace JalvaTec.Core.Application
{
    public class ApplicationContextManager
    {
        private static IDictionary<string, ApplicationContext> _contexts;
        private static Object _lock;

        private static ApplicationContext _default;


        static ApplicationContextManager()
        {
            _lock = new Object();
            _contexts = new Dictionary<string, ApplicationContext>();
            
        }
       

        public static ApplicationContext DefaultCtx
        {
            get { lock (_lock) { return _default; } }

        }


        public static ApplicationContext CreateContext(string name, ApplicationContextData contextData)
        {
            return CreateContext(name, contextData, false);
        }

        /// <summary>
        /// The context is fully built before the lock is taken. A name that is already registered
        /// makes Dictionary.Add throw after construction, and the default is then left unchanged.
        /// The default stays null until some call passes true, and each later such call replaces
        /// it.
        /// </summary>
        public static ApplicationContext CreateContext(string name, ApplicationContextData contextData, bool defaultCtx)
        {
            ApplicationContext ctx = new ApplicationContext(contextData);

            ctx.Name = name;

            lock (_lock)
            {
                _contexts.Add(name, ctx);

                if (defaultCtx)
                    _default = ctx;
            }


            return ctx;
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException; HasContext can check first.
        /// </summary>
        public static ApplicationContext GetContext(string name)
        {
            lock (_lock)
            {
                return _contexts[name];
            }
        }


        public static Boolean HasContext(string name)
        {
            lock (_lock)
            {
                return _contexts.ContainsKey(name);
            }
        }
    }
}
