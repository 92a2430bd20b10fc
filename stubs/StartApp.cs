// Stand-in for the StartApp ad service, which can't be had here: no ads are fetched or shown.
// An ad counts as loaded once loadAd asks for its mode; showing it prints a line instead.
using System;
using System.Collections.Generic;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum AdMode { AUTOMATIC, REWARDED_VIDEO }
        public enum BannerType { AUTOMATIC }
        public enum BannerPosition { TOP }

        public interface VideoListener
        {
            void onVideoCompleted();
        }

        public interface AdListener
        {
            void onAdDisplayed();
        }

        private static readonly HashSet<AdMode> loaded = new HashSet<AdMode>();
        private static VideoListener videoListener;

        public static void init()
        {
            loaded.Clear();
            videoListener = null;
        }

        public static void setVideoListener(VideoListener listener) => videoListener = listener;

        public static void loadAd(AdMode mode = AdMode.AUTOMATIC) => loaded.Add(mode);

        public static void addBanner(BannerType type, BannerPosition position) => Console.WriteLine("StartApp: banner shown at " + position);

        public static void removeBanner(BannerPosition position) => Console.WriteLine("StartApp: banner removed from " + position);

        // A loaded rewarded video is played to its end; else a loaded automatic ad is shown.
        public static void showAd()
        {
            if (loaded.Remove(AdMode.REWARDED_VIDEO))
            {
                Console.WriteLine("StartApp: rewarded video played to its end");
                videoListener?.onVideoCompleted();
            }
            else if (loaded.Remove(AdMode.AUTOMATIC))
            {
                Console.WriteLine("StartApp: ad shown");
            }
        }

        public static void showAd(AdListener listener)
        {
            if (loaded.Remove(AdMode.AUTOMATIC))
            {
                Console.WriteLine("StartApp: ad shown");
                listener.onAdDisplayed();
            }
        }

        // This stand-in has no ad for the back key, so the game handles it.
        public static bool onBackPressed(string gameObjectName) => false;
    }
}
