/*
 * Calls static Java methods through UnityEngine.AndroidJavaClass without referencing that type at
 * compile time. The first construction looks the type up by name in the UnityEngine assembly and
 * caches it and its CallStatic overloads in static fields. Each instance then wraps one
 * AndroidJavaClass created for the given class name. Both CallStatic methods forward through
 * reflection. If the type cannot be found, the wrapped object and the cached methods stay null, so
 * calls do nothing or return the default value.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace MIVEFEN.Ads.Internal
{
    internal class AndroidJavaClassCustom
    {
        /// <summary>
        /// Shared by every instance and resolved on the first construction that finds it null.
        /// </summary>
        private static Type type;
        private static MethodInfo callStaticVoidMethod;
        private static MethodInfo callStaticGenericMethod;

        private object obj;


        public AndroidJavaClassCustom(string className)
        {
            if (type == null)
                SetType();

            // When the type is absent obj stays null, but the method fields are null too, so
            // CallStatic returns before using obj.
            if (type != null)
                obj = Activator.CreateInstance(type, className);
            else
                Logger.LogWarning(LogTag, "Binding not loaded");
        }


        private static string LogTag
        {
            get
            {
                return "[AndroidJavaClassCustom] ";
            }
        }


        private void SetType()
        {
            Assembly assembly = typeof(Application).Assembly;
            if (assembly != null)
            {
                type = assembly.GetType("UnityEngine.AndroidJavaClass");
                if (type != null)
                {
                    // Sorts the CallStatic overloads. The generic definition is the
                    // value-returning one. A non-generic overload is kept as the void variant; if
                    // there are several, the last one found wins.
                    MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance);
                    foreach (var method in methods)
                    {
                        if (method.Name == "CallStatic")
                        {
                            if (method.IsGenericMethodDefinition)
                                callStaticGenericMethod = method;
                            else
                                callStaticVoidMethod = method;
                        }
                    }
                }
                else
                    Logger.LogError(LogTag, "Cannot find AndroidJavaClass");
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (callStaticVoidMethod == null)
                return;

            // args is passed as a single element so it fills the target's params object[]
            // parameter instead of being spread.
            callStaticVoidMethod.Invoke(obj, new object[] { methodName, args });
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (callStaticGenericMethod == null)
                return default(ReturnType);

            // Closes the generic definition over the requested return type, so CallStatic<string>
            // invokes AndroidJavaClass.CallStatic<string>.
            MethodInfo nonGeneric = callStaticGenericMethod.MakeGenericMethod(typeof(ReturnType));
            if (nonGeneric == null)
                return default(ReturnType);

            return (ReturnType)nonGeneric.Invoke(obj, new object[] { methodName, args });
        }
    }
}
