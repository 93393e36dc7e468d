namespace PelviRen.Constantes
{
    /// <summary>
    /// App Center keys, one for Android and one for iOS.
    /// </summary>
    public static class ConstantesAppCenter
    {
        public const string ANDROID_KEY = "<APPCENTER_ANDROID_KEY>";
        public const string IOS_KEY = "<APPCENTER_IOS_KEY>";
    }
}
