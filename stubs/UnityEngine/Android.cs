// Stand-in for Unity's Android bridge. The only class reached is
// com.unity3d.player.UnityPlayer, whose "currentActivity" is a plain stand-in activity: ShopControl
// answers 1, Pay is recorded and never paid (no call back), Quit quits the player, every other
// call only logs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public virtual T GetStatic<T>(string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new Activity();
            throw new InvalidOperationException("No Java field " + className + "." + field);
        }
        public virtual void Call(string method, params object[] args) { Call<object>(method, args); }
        public virtual T Call<T>(string method, params object[] args)
        {
            Debug.Log("Java call " + className + "." + method + "(" + string.Join(", ", args) + ")");
            return default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The stand-in activity (the stand-in's own).</summary>
    public class Activity : AndroidJavaObject
    {
        /// <summary>Every Pay call: product id and price, never answered.</summary>
        public static readonly List<object[]> payments = new List<object[]>();
        public Activity() : base("currentActivity") { }
        public override T Call<T>(string method, params object[] args)
        {
            switch (method)
            {
                case "ShopControl":
                    return (T)(object)1;
                case "Pay":
                    payments.Add(args);
                    Debug.Log("Pay " + string.Join(", ", args) + ": billing is not available, nothing is paid");
                    return default(T);
                case "Quit":
                    Debug.Log("Activity Quit");
                    Application.Quit();
                    return default(T);
            }
            return base.Call<T>(method, args);
        }
    }
}
