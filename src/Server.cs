/*
 * Runs a local reverse proxy that forwards all request paths to the configured Valtara address.
 */
namespace Evvovik.LoggingForwarderService
{
	public class Server(IConfiguration configuration, string scheme, int port)
	{
		public CancellationTokenSource StartAsync()
		{
			var builder = WebApplication.CreateBuilder();
			builder.Services.AddHttpForwarder();
			var app = builder.Build();
			app.Urls.Add($"{scheme}://localhost:{port}");
			app.MapForwarder("/{**path}", configuration["Valtara"]);
			var cancellationTokenSource = new CancellationTokenSource();
			// Not awaited: the host keeps running until the returned source is cancelled.
			app.RunAsync(cancellationTokenSource.Token);
			return cancellationTokenSource;
		}
	}
}
