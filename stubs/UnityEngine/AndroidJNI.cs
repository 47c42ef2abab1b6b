// Stand-in for Unity's AndroidJNI bridge and the game's Android activity
// com/eltania/flow/FlowTapActivity (banner and full-screen ads, rate dialog, sharing, more games),
// which are not here: every call the scripts make to the activity is printed, nothing is shown,
// and a boolean call answers false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct jvalue
    {
        public int i;
    }

    public static class AndroidJNI
    {
        const string Activity = "com/unity3d/player/UnityPlayer.currentActivity";
        const string ActivityClass = "com/eltania/flow/FlowTapActivity";
        static readonly List<string> names = new List<string>();

        static IntPtr Handle(string name)
        {
            if (!names.Contains(name))
                names.Add(name);
            return new IntPtr(names.IndexOf(name) + 1);
        }

        static string Name(IntPtr handle)
        {
            int index = handle.ToInt32() - 1;
            return index >= 0 && index < names.Count ? names[index] : "";
        }

        public static int AttachCurrentThread()
        {
            return 0;
        }

        public static IntPtr FindClass(string name)
        {
            return Handle(name);
        }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
        {
            return Handle(Name(clazz) + "." + name);
        }

        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
        {
            return fieldID;
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            return Handle(name + sig);
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            return Name(obj) == Activity && Name(clazz) == ActivityClass;
        }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            string method = Name(methodID);
            int open = method.IndexOf('(');
            string arg = method[open + 1] == ')' ? "" : args[0].i.ToString();
            Console.WriteLine("android " + method.Substring(0, open) + "(" + arg + ")");
        }

        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            CallVoidMethod(obj, methodID, args);
            return false;
        }
    }
}
