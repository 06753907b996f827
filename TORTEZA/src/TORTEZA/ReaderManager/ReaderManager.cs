using System;
using System.Reflection;

namespace TORTEZA.ReaderManager
{
    /// <summary>
    /// Loads a reader plug-in assembly and creates its reader through the plug-in's factory class.
    /// </summary>
    public class ReaderManager
    {
        /// <summary>
        /// Loads the assembly at p_strPath, creates the factory class named p_strFactoryClass and
        /// returns what its CreateInstance method makes of p_objArgs. A missing assembly, factory
        /// class or method throws to the caller.
        /// </summary>
        public object GetReader(string p_strPath, string p_strFactoryClass, object[] p_objArgs)
        {
            Assembly objAssembly = Assembly.LoadFrom(p_strPath);
            Type objFactoryType = objAssembly.GetType(p_strFactoryClass, true, true);
            object objFactory = Activator.CreateInstance(objFactoryType);
            foreach (MethodInfo objMethod in objFactoryType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (objMethod.Name == "CreateInstance" && objMethod.GetParameters().Length == p_objArgs.Length)
                {
                    return objMethod.Invoke(objFactory, p_objArgs);
                }
            }
            throw new MissingMethodException(p_strFactoryClass, "CreateInstance");
        }
    }
}
