/*
 * Names an assembly, class, method and argument list, and when Invoke runs, creates that class in
 * the current AppDomain, calls the named public method with the arguments in order, and stores any
 * non-null return value in Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYMETRO.Plugins
{
    [Serializable]
    class InvocationRequest: MarshalByRefObject
    {
        private string assemblyname;
        private string classname;
        private string methodname;
        private List<object> parameters;
        private object result;

        public string AssemblyName { get => assemblyname; set => assemblyname = value; }
        public string ClassName { get => classname; set => classname = value; }
        public string MethodName { get => methodname; set => methodname = value; }
        public List<object> Parameters { get => parameters; set => parameters = value; }
        public object Result { get => result; set => result = value; }

        public InvocationRequest()
        {

        }
        public void Invoke()
        {
            object instance = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assemblyname, classname);
            Type classType = instance.GetType();
            // Lookup is by name only, so an overloaded method throws AmbiguousMatchException.
            System.Reflection.MethodInfo methodInfo =  classType.GetMethod(methodname);
            // Parameters must be non-null and match the method's signature in count and order.
            object result = methodInfo.Invoke(instance, parameters.ToArray());
            // A null return leaves Result at its earlier value.
            if(result != null)
            {
                this.Result = result;
            }

        }

    }
}
