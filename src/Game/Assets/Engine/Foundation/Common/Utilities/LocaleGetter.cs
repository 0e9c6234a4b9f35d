/*
 * Reads the current locale string from a static Java method, creating the reflective class wrapper
 * on first use. Without the Android binding, the wrapper returns null.
 */
using UnityEngine;

namespace MIVEFEN.Ads.Internal
{
    internal static class LocaleGetter
    {
        private static AndroidJavaClassCustom javaClass;
        private static bool initialized;


        private static void Init()
        {
            javaClass = new AndroidJavaClassCustom("com.syrivex.localegetter.UnityPlugin");
            initialized = true;
        }

        public static string GetLocale()
        {
            if (!initialized)
                Init();

            return javaClass.CallStatic<string>("getCurrentLocaleString");
        }
    }
}
