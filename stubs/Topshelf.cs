// Stand-in for Topshelf: runs the service in the console until Control+C; install settings go unused.
namespace Topshelf.Runtime
{
	public delegate T ServiceFactory<T>(object settings);
}

namespace Topshelf
{
	public enum TopshelfExitCode
	{
		Ok
	}

	public class HostFactory
	{
		public Func<TopshelfExitCode> Run;

		public static HostFactory New(Action<HostFactory> configure)
		{
			var host = new HostFactory();
			configure(host);
			return host;
		}

		public void UseSerilog() { }
		public void RunAsLocalService() { }
		public void SetServiceName(string name) { }
		public void SetDisplayName(string name) { }
		public void SetDescription(string description) { }
		public void DependsOn(string name) { }

		public void Service<T>(Action<ServiceConfigurator<T>> configure)
		{
			var config = new ServiceConfigurator<T>();
			configure(config);
			Run = () =>
			{
				// Settings are always null in this stub, unlike Topshelf, which passes the host
				// settings to the factory.
				var service = config.Factory(null);
				var stop = new TaskCompletionSource();
				Console.CancelKeyPress += (sender, e) => e.Cancel = stop.TrySetResult();
				config.Started(service);
				stop.Task.Wait();
				config.Stopped(service);
				return TopshelfExitCode.Ok;
			};
		}
	}

	public class ServiceConfigurator<T>
	{
		internal Runtime.ServiceFactory<T> Factory;
		internal Action<T> Started, Stopped;

		public void ConstructUsing(Runtime.ServiceFactory<T> factory) => Factory = factory;
		public void WhenStarted(Action<T> started) => Started = started;
		public void WhenStopped(Action<T> stopped) => Stopped = stopped;
	}
}
