/*
 * Runs Server as a Windows service through Topshelf, with console logging set up first.
 * Configuration is loaded from the folder holding the executing assembly and passed to each Server
 * the factory builds. Starting the service stores the cancellation source from StartAsync in a
 * variable that the stop callback and the final cleanup both cancel.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using Serilog;
using Evvovik.Hosting.Configuration;
using Serilog.Events;
using Topshelf;
using Topshelf.Runtime;

namespace Evvovik.LoggingForwarderService
{
	internal class Program
	{
		private static void Main(string[] args)
		{
			CancellationTokenSource cancellationTokenSource = null;

			try
			{
				Log.Logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.LiterateConsole().CreateLogger();

				// The assembly's folder is used so that finding configuration does not depend on
				// the current working directory.
				var logDir = Path.GetDirectoryName(typeof (Program).GetTypeInfo().Assembly.Location);
				var configuration = new DefaultConfigurationProvider(logDir);

				ServiceFactory<Server> serviceFactory =
					serviceFactory => new Server(configuration.Configuration, configuration.Scheme, configuration.Port);
				var exitCode =
					HostFactory.New(x =>
					{
						Log.Logger.Information("Configuring host...");
						x.UseSerilog();
						x.RunAsLocalService();
						x.SetServiceName("ValtaraEvvovikLoggingForwarderService");
						x.SetDisplayName("Valtara Evvovik Logging Forwarder Service");
						x.SetDescription("Forwards Log entries and log files to Evvovik Valtara");
						// Topshelf registers Netman as a dependency, so Windows starts this
						// service only after Netman.
						x.DependsOn("Netman");
						x.Service<Server>(config =>
						{
							Log.Logger.Information("Configuring service...");
							config.ConstructUsing(serviceFactory);

							config.WhenStarted(service => { cancellationTokenSource = service.StartAsync(); });
							config.WhenStopped(service =>
							{
								if (cancellationTokenSource != null)
								{
									cancellationTokenSource.Cancel();
									// This fixed two-second pause gives cancelled work time to
									// wind down, but it does not wait for that work to finish.
									Thread.Sleep(2000);
								}
							});
						});
					}).Run();
				Log.Logger.Information("Topshelf exit code: {ExitCode}", exitCode);
			}
			finally
			{
				// This also runs when Run returns or throws, so after a normal stop the same
				// source is cancelled a second time.
				cancellationTokenSource?.Cancel();
			}
		}
	}
}
