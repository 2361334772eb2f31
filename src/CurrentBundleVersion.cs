/*
 * Exposes fixed build identifiers.
 */
public static class CurrentBundleVersion
{
    public static readonly int bundleVersionCode = 13;
    public static readonly string buildNumber = "12";
}
