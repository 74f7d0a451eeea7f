/*
 * Loads appsettings.json from the given directory once, exposing its Scheme and Port settings.
 */
namespace Evvovik.Hosting.Configuration
{
	public class DefaultConfigurationProvider(string directory)
	{
		public IConfiguration Configuration { get; } = new ConfigurationBuilder().SetBasePath(directory).AddJsonFile("appsettings.json").Build();
		public string Scheme => Configuration["Scheme"];
		public int Port => int.Parse(Configuration["Port"]);
	}
}
