using UnityEngine;


    public class DefineHelper
    {
        #if UNITY_EDITOR
        public static bool IsDeploy { get { return false; } }
        public static bool IsEditor { get { return true; } }
        public static bool IsAndroidDevice { get { return false; } }
        public static bool IsIOSDevice { get { return false; } }
        #elif UNITY_ANDROID
        public static bool IsDeploy { get { return true; } }
        public static bool IsEditor { get { return false; } }
        public static bool IsAndroidDevice { get { return true; } }
        public static bool IsIOSDevice { get { return false; } }
        #elif UNITY_IPHONE
        public static bool IsDeploy { get { return true; } }
        public static bool IsEditor { get { return false; } }
        public static bool IsAndroidDevice { get { return false; } }
        public static bool IsIOSDevice { get { return true; } }
        #else
		public static bool IsDeploy { get { return true; } }
		public static bool IsEditor { get { return false; } }
		public static bool IsAndroidDevice { get { return true; } }
		public static bool IsIOSDevice { get { return false; } }
		#endif
	}
