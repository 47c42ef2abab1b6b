// Stand-in for Unity's AndroidJNI bridge and the game's Android activity
// com/eltania/flow/FlowTapActivity (banner and full-screen ads, rate dialog, sharing, more games),
// which are not here: every call the scripts make to the activity is printed, nothing is shown,
// and a boolean call answers false. As on a device, the references that FindClass and
// GetStaticObjectField hand out are local: they go at the end of the frame, and a later call
// with one fails, as JNI aborts on a stale reference; NewGlobalRef keeps one until DeleteGlobalRef.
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
        static readonly Dictionary<IntPtr, string> names = new Dictionary<IntPtr, string>();
        static readonly List<IntPtr> locals = new List<IntPtr>();
        static int count;

        static IntPtr Handle(string name)
        {
            IntPtr handle = new IntPtr(++count);
            names[handle] = name;
            return handle;
        }

        static IntPtr LocalRef(string name)
        {
            IntPtr handle = Handle(name);
            locals.Add(handle);
            return handle;
        }

        static string Name(IntPtr handle)
        {
            string name;
            if (!names.TryGetValue(handle, out name))
                throw new InvalidOperationException("JNI ERROR: accessed stale reference " + handle);
            return name;
        }

        // The end of a frame, when the player returns to Java: the frame's local references go.
        internal static void EndFrame()
        {
            foreach (IntPtr handle in locals)
                names.Remove(handle);
            locals.Clear();
        }

        public static int AttachCurrentThread()
        {
            return 0;
        }

        public static IntPtr FindClass(string name)
        {
            return LocalRef(name);
        }

        public static IntPtr NewGlobalRef(IntPtr obj)
        {
            return Handle(Name(obj));
        }

        public static void DeleteGlobalRef(IntPtr obj)
        {
            names.Remove(obj);
        }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
        {
            return Handle(Name(clazz) + "." + name);
        }

        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
        {
            return LocalRef(Name(fieldID));
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            Name(clazz); // a stale class fails here, as on a device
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
            // Only the first argument is printed, read as an int, whatever the signature says; a
            // real call passes all arguments to the Java method.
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
