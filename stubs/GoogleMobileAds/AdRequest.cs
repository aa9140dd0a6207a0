// Stand-in for Google Mobile Ads' request and event types (GoogleMobileAds.Api): AdRequest with its
// Builder, AdSize, AdPosition and the event arguments of the ads.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        AdRequest() { }

        /// The stand-in serves every request alike, so the builder keeps none of its settings.
        public class Builder
        {
            public Builder AddKeyword(string keyword) { return this; }

            public Builder AddTestDevice(string deviceId) { return this; }

            public Builder SetGender(Gender gender) { return this; }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        AdSize() { }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        Center
    }

    public class Reward : EventArgs
    {
        internal Reward(string type, double amount)
        {
            Type = type;
            Amount = amount;
        }

        public string Type { get; }

        public double Amount { get; }
    }

    /// Never raised by the stand-in: every request loads.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        AdFailedToLoadEventArgs() { }

        public string Message { get; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
        CustomNativeEventArgs() { }
    }
}
