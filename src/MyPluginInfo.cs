/*
 * Constant identity strings for the plugin: its GUID, display name and version.
 */
namespace Freedom_Planet_2_Red_Star_Rings
{
	public static class MyPluginInfo
	{
		public const string PLUGIN_GUID = "Freedom_Planet_2_Red_Star_Rings";
		public const string PLUGIN_NAME = "My first plugin";
		public const string PLUGIN_VERSION = "1.0.0";
	}
}
