/*
 * Abstract banner ad whose public state properties forward to the subclass's Impl methods. Create
 * is the factory that picks the subclass by network name.
 */
using System;
using PriveLio.Diagnostics;

namespace PriveLio.Promotion
{
    public abstract class Banner
    {
        protected AdManagerCallbackListener admanagerCallback = new AdManagerCallbackListener();

        public bool IsLoadable { get { return IsLoadableImpl(); } }
        public bool IsLoaded { get { return IsLoadedImpl(); } }
        public bool IsVisible { get { return IsVisibleImpl(); } }

        /// <summary>
        /// Only "admob" is recognized; any other network is logged and yields null, so callers must
        /// check the result. The implementation constructor takes bannerOnBottom before primaryKey.
        /// </summary>
        public static Banner Create(string adNetwork, string primaryKey, bool bannerOnBottom)
        {
            switch (adNetwork)
            {
                case "admob":
                    return new AdMobBannerImpl(adNetwork, bannerOnBottom, primaryKey);
            }
            Debugger.Log("Banner.Create : no banner for network " + adNetwork);
            return null;
        }

        public abstract bool IsVisibleImpl();
        public abstract bool IsLoadableImpl();
        public abstract bool IsLoadedImpl();
        public abstract int GetBannerHeightInPixel();
        public abstract void Reload();
        public abstract void Initialize();
        public abstract void Load(Action<bool> callback = null);
        public abstract void Show();
        public abstract void Hide();
        public abstract void Destroy();
    }
}
